/*
 * Checks, one rule at a time, the branches the jobs rest on, using the same Session setup. Covered
 * are button and dial command mapping, parsing of shortcut text and shortcut files, and the
 * DictionaryEqual helper. Further tests cover what each layer page or folder lists for each layer
 * kind, how malformed editor messages are handled, and the editor starting after load. The Layers
 * class at the end builds the active-layer JSON the editor would send, so the layer tests state
 * kinds and details instead of raw strings. Most tests assert both on what went to the editor and
 * on the output log.
 */
using Newtonsoft.Json;

using Xunit;

using Zalbevan.PhotoshopUxpPlugin;

namespace PhotoshopUxpPlugin.Tests;

/// <summary>
/// The rules, branches and error paths the jobs rest on.
/// </summary>
public class RuleTests
{
    /// <summary>
    /// The parameter a||b splits on the bar into a, an empty string and b, all sent as arguments.
    /// LayerOpacityPlus1 sends a fixed property path with increment 1. BlendMultiply sends its own
    /// name as the argument. AdjShowTransformControls with no parameter sends False.
    /// TimelineGoToStart presses a key instead: Command with Left.
    /// </summary>
    [Fact]
    public void Buttons_EachBranchSendsItsCommandOrPressesItsKey()
    {
        using var session = new Session();
        session.ConnectReady();

        session.Plugin.RunCommand("AdjSetRow", "a||b");
        session.Expect("hideRowOrColSetCommand", "a", "", "b");
        session.Plugin.RunCommand("LayerOpacityPlus1", null);
        var opacity = session.Expect("expandProperties", "selectedLayersGroupContents", "selectedLayersGroupContents", "selectedLayersMaskGroup", "opacity");
        Assert.Equal(new[] { 1.0 }, opacity.IncrementValues);
        session.Plugin.RunCommand("BlendMultiply", null);
        session.Expect("minusXCommand", "BlendMultiply");
        session.Plugin.RunCommand("AdjShowTransformControls", null);
        session.Expect("transformerSetShowTransformControlsCommand", "False");
        session.Plugin.RunCommand("TimelineGoToStart", null);
        Assert.Equal("Command+Left", session.Application.SentKeys.Single().ToString());
    }

    /// <summary>
    /// The parameter maybe is not a Boolean, so it must throw a FormatException out of RunCommand,
    /// log the error and send nothing. A value with surrounding spaces is accepted and goes out as
    /// True.
    /// </summary>
    [Fact]
    public void Buttons_AParameterThatIsNoBooleanThrowsAndSendsNothing()
    {
        using var session = new Session();
        session.ConnectReady();

        Assert.Throws<FormatException>(() => session.Plugin.RunCommand("AdjSynchronizeAnimation", "maybe"));
        Assert.Contains("[error] Zalbevan failed to run command", session.Output);
        session.ExpectNothingSent();
        session.Plugin.RunCommand("AdjSynchronizeAnimation", " true ");
        session.Expect("animationsSetSynchronizedColorsCommand", "True");
    }

    /// <summary>
    /// The same dial picks its command by parameter: Adj50Opacity with Adj sends shiftMinusCommand,
    /// and with layer sends altMinusCommand. Either way the diff is the increment.
    /// </summary>
    [Fact]
    public void Dials_EachBranchSendsItsCommandOrPressesItsKey()
    {
        using var session = new Session();
        session.ConnectReady();

        session.Plugin.ApplyAdjustment("Adj50Opacity", "Adj", 2);
        Assert.Equal(new[] { 2.0 }, session.Expect("shiftMinusCommand").IncrementValues);
        session.Plugin.ApplyAdjustment("Adj50Opacity", "layer", -1);
        Assert.Equal(new[] { -1.0 }, session.Expect("altMinusCommand").IncrementValues);
        // Two signed 16-bit axes in quarter steps, the low half first: x = -4, y = 2.
        session.Plugin.ApplyAdjustment("AdjOpacity", "AdjAll", 0x0002FFFC);
        // Each axis divided by four gives -1 and 0.5, which follow a leading 0.
        Assert.Equal(new[] { 0, -1, 0.5 }, session.Expect("shiftCommand").IncrementValues);
        // AdjToleranceFill turned by 3 still sends an increment of 1, and it forwards its
        // parameter.
        session.Plugin.ApplyAdjustment("AdjToleranceFill", "p", 3);
        Assert.Equal(new[] { 1.0 }, session.Expect("AdjToleranceFill", "p").IncrementValues);
        // On a dial, AdjShowTransformControls sends True for a positive diff and False for a
        // negative one. The pen size dials press bracket keys rather than sending a command.
        session.Plugin.ApplyAdjustment("AdjShowTransformControls", null, 1);
        session.Expect("transformerSetShowTransformControlsCommand", "True");
        session.Plugin.ApplyAdjustment("AdjShowTransformControls", null, -1);
        session.Expect("transformerSetShowTransformControlsCommand", "False");
        session.Plugin.ApplyAdjustment("AdjPenSmaller", null, -1);
        session.Plugin.ApplyAdjustment("AdjPenLarger", null, 1);
        Assert.Equal(new[] { "LeftBracket", "RightBracket" }, session.Application.SentKeys.Select(k => k.ToString()));
    }

    /// <summary>
    /// Cmd maps to Win and the letter is upper-cased. Modifiers print in flag order, Shift (1)
    /// before Ctrl (4), joined by plus signs, so Ctrl+Shift+c prints as Shift+Ctrl+C. Lower-case
    /// ctrl is rejected, None is refused as a modifier, and empty text gives null.
    /// </summary>
    [Fact]
    public void ShortcutText_ModifiersNamedKeysAndRejectedModifiers()
    {
        Assert.Equal("Shift+Ctrl+C", "Ctrl+Shift+c".GetPhotoshopKeyboardKey().ToString());
        Assert.Equal("Alt+F5", "Alt+F5".GetPhotoshopKeyboardKey().ToString());
        Assert.Equal("Win+X", "Cmd+x".GetPhotoshopKeyboardKey().ToString());
        Assert.Null("ctrl+c".GetPhotoshopKeyboardKey());
        Assert.Null("None+c".GetPhotoshopKeyboardKey());
        Assert.Null("".GetPhotoshopKeyboardKey());
    }

    /// <summary>
    /// The Hyper modifier is unknown, so Play is still listed but pressing it sends no key. The
    /// quoted display name keeps its comma, and the line without commas is skipped. That leaves two
    /// entries, with only Alt+F5 pressed.
    /// </summary>
    [Fact]
    public void ShortcutFiles_AnUnknownModifierGivesNoShortcutAndAMalformedLineIsSkipped()
    {
        Directory.CreateDirectory(Session.SettingsDirectory);
        File.WriteAllLines(Path.Combine(Session.SettingsDirectory, "assign1.txt"), new[]
        {
            "commands,Timeline,TimelinePlayPauseToggleCommand,Play,Hyper+p",
            "commands,Rows,BigRows,\"Big, Rows\",Alt+F5",
            "not a shortcut"
        });
        using var session = new Session();

        Assert.Equal(new[] { "Play", "Big, Rows" }, session.Plugin.GetActionParameterValues("AvailableCommands").Select(p => p.DisplayName));
        session.Plugin.RunCommand("RunShortcut", "TimelinePlayPauseToggleCommand");
        session.Plugin.RunCommand("AdjRowSize", "BigRows");
        Assert.Equal("Alt+F5", session.Application.SentKeys.Single().ToString());
    }

    /// <summary>
    /// Two null dictionaries count as equal, and null against a dictionary as unequal. Otherwise
    /// the same keys must carry equal values, whatever their order. A missing key, a changed value
    /// or a different key makes them differ.
    /// </summary>
    [Fact]
    public void DictionaryEqual_ComparesKeysAndValuesWhateverTheOrder()
    {
        var first = new Dictionary<String, String> { ["x"] = "1", ["y"] = "2" };

        Assert.True(PsHelpers.DictionaryEqual<String, String>(null, null));
        Assert.False(first.DictionaryEqual(null));
        Assert.True(first.DictionaryEqual(new Dictionary<String, String> { ["y"] = "2", ["x"] = "1" }));
        Assert.False(first.DictionaryEqual(new Dictionary<String, String> { ["x"] = "1" }));
        Assert.False(first.DictionaryEqual(new Dictionary<String, String> { ["x"] = "1", ["y"] = "3" }));
        Assert.False(first.DictionaryEqual(new Dictionary<String, String> { ["x"] = "1", ["z"] = "2" }));
    }

    [Fact]
    public void LayerCommandsPage_MapsEachLayerKind()
    {
        using var session = new Session();
        session.ConnectReady();
        // Names sends the layer and reads the command page's display names back.
        List<String> Names(String layer)
        {
            session.SendLayer(layer);
            return session.DisplayNames<LayerDynamicCommands>("command");
        }

        // With Curves details, the page lists a channel selector and then point entries by
        // channel. RGB: edit CP2 addresses the composite channel (index 0) and its second point
        // (index 1), sent as 0,1.
        Assert.Equal(new[] { "Set Selected Channel", "RGB: set point", "RGB: remove point", "Green: set point", "RGB: edit CP2" },
            Names(Layers.Adjustment("Curves", Layers.Curves(("composite", 3), ("green", 2)))));
        session.Press<LayerDynamicCommands>("command", "RGB: edit CP2");
        session.Expect("set/curves/editPoint/#", "0,1");
        // Curves without details fall back to the single Adjust CP entry.
        Assert.Equal(new[] { "Adjust CP" }, Names(Layers.Adjustment("Curves")));
        session.Press<LayerDynamicCommands>("command", "Adjust CP");
        session.Expect("adjustCurvePoint", "");
        // A custom-stops gradient with two colors and one transparency stop lists seven commands,
        // and a solid one offers the transparency stop opacity entry.
        Assert.Equal(7, Names(Layers.Adjustment("Gradient Map", Layers.Gradient(2, 1, "customStops"))).Count);
        Assert.Contains("Set Transparency Stop 1 opacity", Names(Layers.Adjustment("Gradient Map", Layers.Gradient(2, 1, "solid"))));
        // Smart-object filter entries come first, here with the second filter given listed first.
        // The two layer commands follow.
        Assert.Equal(new[] { "Sharpen", "Blur", "Toggle visibility", "Toggle Locks" }, Names(Layers.SmartObject(("blur", "Blur…"), ("sharpen", "Sharpen…"))));
        Assert.Equal(new[] { "(un)Toggle Bounding Box" }, Names(Layers.Group(artboard: true)));
        Assert.Equal(new[] { "(un)Toggle Vectors", "Toggle Clipping Mask", "(un)Toggle Vector Mask" }, Names(Layers.Group(artboard: false)));
        // Sending an equal layer again must not announce the page's actions as changed, so the
        // count of that log line stays the same.
        var changes = session.Output.Split("actions changed: Layer Commands").Length;
        session.SendLayer(Layers.Group(artboard: false));
        Assert.Equal(changes, session.Output.Split("actions changed: Layer Commands").Length);
    }

    [Fact]
    public void LayerAdjustmentsPage_MapsEachLayerKind()
    {
        using var session = new Session();
        session.ConnectReady();
        List<String> Names(String layer)
        {
            session.SendLayer(layer);
            return session.DisplayNames<LayerDynamicAdjustments>("adjustment");
        }

        // Two composite points and one green point give six adjustments. Shift X at Point 2 turns
        // the composite channel's point at index 1 along X, sent as Curves;0;1;X with the diff -1.
        Assert.Equal(6, Names(Layers.Adjustment("Curves", Layers.Curves(("composite", 2), ("green", 1)))).Count);
        session.Turn<LayerDynamicAdjustments>("adjustment", "Shift X at Point 2", -1);
        Assert.Equal(new[] { -1.0 }, session.Expect("Curves;0;1;X", "").IncrementValues);
        Assert.Contains("Noise Gradient: Roughness", Names(Layers.Adjustment("Gradient Map", Layers.Gradient(2, 2, "colorNoise"))));
        // Two colors and two transparency stops in custom-stops form give fifteen adjustments,
        // midpoint entries among them.
        var stops = Names(Layers.Adjustment("Gradient Map", Layers.Gradient(2, 2, "customStops")));
        Assert.Equal(15, stops.Count);
        Assert.Contains("Gradient Opacity: Midpoint 1", stops);
        // The smart object's Levels filter comes first, then Layer: Opacity. The Blur filter is
        // not among the first two.
        Assert.Equal(new[] { "Levels", "Layer: Opacity" }, Names(Layers.SmartObject(("Levels", "Levels:"), ("Blur", "Blur:"))).Take(2));
        Assert.Contains("Art Board: Shift Right", Names(Layers.Group(artboard: true)));
        // For a group with a vector mask, the list opens with Offset Right and ends with Delete.
        var vectorMask = Names(Layers.Group(artboard: false));
        Assert.Equal(new[] { "Vector Mask: Offset Right", "Vector Mask: Delete" }, new[] { vectorMask[0], vectorMask[^1] });
    }

    [Fact]
    public void LayerPropertiesFolder_MapsEachLayerKind()
    {
        using var session = new Session();
        session.ConnectReady();
        // Names reads the folder's display names for one kind: button, encoder rotate or encoder
        // press.
        List<String> Names(String kind) => session.DisplayNames<LayerPropertiesDynamicFolder>(kind);

        session.SendLayer(Layers.Adjustment("Curves", Layers.Curves(("composite", 3), ("red", 2))));
        Assert.Equal(new[] { "Next Curve", "RGB Curve Reset", "RGB Remove Curve", "Red Curve Reset", "RGB Curve 2 (Select)" }, Names("button"));
        Assert.Equal(10, Names("encoder rotate").Count);
        // The two numbers are channel index then point index. The select entry addresses composite
        // point index 1 as 0:1, and Red Point 1 Input addresses the red channel, the second given,
        // at point 0 as 1:0, with the diff 4 as increment.
        session.Press<LayerPropertiesDynamicFolder>("button", "RGB Curve 2 (Select)");
        session.Expect("selectCurvePoint", "0:1");
        session.Turn<LayerPropertiesDynamicFolder>("encoder rotate", "Red Point 1 Input", 4);
        Assert.Equal(new[] { 4.0 }, session.Expect("curveInput", "1:0").IncrementValues);
        // A custom-stops gradient with one color and one transparency stop gives seven buttons and
        // seven encoder turns.
        session.SendLayer(Layers.Adjustment("Gradient map", Layers.Gradient(1, 1, "customStops")));
        Assert.Equal((7, 7), (Names("button").Count, Names("encoder rotate").Count));
        session.SendLayer(Layers.SmartObject(("gaussianBlur", "Gaussian Blur:"), ("emboss", "Emboss:")));
        // The buttons list Emboss before Gaussian Blur, while the encoder list starts with
        // Gaussian Blur, the first filter given.
        Assert.Equal(new[] { "Emboss", "Gaussian Blur", "Hide Layer", "Show Layer" }, Names("button"));
        Assert.Equal("Gaussian Blur", Names("encoder rotate")[0]);
        // An artboard group offers only Select Artboard. A group with a vector mask gets three
        // buttons and eleven encoder turns.
        session.SendLayer(Layers.Group(artboard: true));
        Assert.Equal(new[] { "Select Artboard" }, Names("button"));
        session.SendLayer(Layers.Group(artboard: false));
        Assert.Equal(new[] { "Select Vector Mask", "Toggle Vector Mask", "Vector Mask Enabled" }, Names("button"));
        Assert.Equal(11, Names("encoder rotate").Count);
    }

    /// <summary>
    /// Entries are split on commas. The entry bad has no bar, so it is logged and skipped. The
    /// empty trailing entry registers no bare invoke action, and the good entries around both are
    /// still added.
    /// </summary>
    [Fact]
    public void RootActions_AMalformedEntryIsLoggedAndSkipped()
    {
        using var session = new Session();
        session.ConnectReady();

        session.Send("loadLayers", "Crop|Copy,bad,Trim|Paste,");
        session.Sync();

        Assert.Contains("[warning] Action couldn't be read from PhotoshopUxpPlugin.json: bad", session.Output);
        var names = session.Plugin.Actions.Select(a => a.Name).ToList();
        Assert.Contains("invokeCrop", names);
        Assert.Contains("invokeTrim", names);
        Assert.DoesNotContain("invokebad", names);
        Assert.DoesNotContain("invoke", names);
    }

    /// <summary>
    /// The value text levels is shown translated as Adjustment. The value deep is no number, so it
    /// is cached as NaN with its text and a log line, and nothing is requested. An entry without a
    /// value is not cached, so asking for it sends getAdjustment.
    /// </summary>
    [Fact]
    public void Values_TranslatedNotANumberAndNoValue()
    {
        using var session = new Session();
        session.ConnectReady();

        session.Send("adjustmentValue", "{\"name\":\"levels\",\"value\":\"levels\"}");
        session.Send("adjustmentValue", "{\"name\":\"Depth\",\"value\":\"deep\"}");
        session.Send("adjustmentValue", "{\"name\":\"Gone\"}");
        session.Sync();

        Assert.True(session.Plugin.GetAdjustmentValue("levels", null, out _, out var levels));
        Assert.Equal("Adjustment", levels);
        Assert.True(session.Plugin.GetAdjustmentValue("Depth", null, out var depth, out var depthText));
        Assert.Equal((Double.NaN, "deep"), (depth, depthText));
        Assert.Contains("Converting to double not possible Depth: deep", session.Output);
        session.ExpectNothingSent();
        Assert.False(session.Plugin.GetAdjustmentValue("Gone", null, out _, out _));
        session.Expect("getAdjustment", "Gone");
    }

    /// <summary>
    /// An error object holding only a name logs empty args and increments lines. An lmessage
    /// without errorObject logs nothing for its key and leaves the connection open.
    /// </summary>
    [Fact]
    public void CommandErrors_MissingPartsAreLoggedEmptyAndAMissingEntryKeepsTheSession()
    {
        using var session = new Session();
        session.ConnectReady();

        session.Send("lmessage", JsonConvert.SerializeObject(new Dictionary<String, String> { ["key"] = "k2", ["errorObject"] = "{\"name\":\"n\"}" }));
        session.Send("lmessage", "{\"key\":\"k3\"}");
        session.Sync();

        var nl = Environment.NewLine;
        Assert.Contains($"key: k2{nl}name: n{nl}args: {nl}increments: {nl}", session.Output);
        Assert.DoesNotContain("key: k3", session.Output);
        Assert.True(session.ClientOpen);
    }

    /// <summary>
    /// Without a running editor there is no port file. After StartEditor the plug-in must notice
    /// the start, write the port file and switch to Editor mode. Unload must delete the port file
    /// at once.
    /// </summary>
    [Fact]
    public void Editor_StartingAfterLoadIsConnectedAndUnloadRemovesThePort()
    {
        using var session = new Session(editorRunning: false);
        Assert.False(File.Exists(Session.PortFile));

        session.StartEditor();
        Session.Eventually(() => File.Exists(Session.PortFile) && session.Plugin.CurrentSubMode?.Name == "Editor", "the editor's start was not seen");
        session.ConnectReady();

        session.Plugin.Unload();
        Assert.False(File.Exists(Session.PortFile));
    }
}

/// <summary>
/// Active-layer messages as the editor sends them.
/// </summary>
internal static class Layers
{
    /// <summary>
    /// Details are serialized to a JSON string that sits inside the layer JSON, so they arrive
    /// encoded twice. Without details the field stays null.
    /// </summary>
    public static String Adjustment(String name, Object details = null) => Json(new LayerInfo
    {
        LayerKind = LayerKind.Adjustment,
        Adjustment = new AdjustmentInfo { Name = name, Details = details == null ? null : JsonConvert.SerializeObject(details) }
    });

    /// <summary>
    /// Each filter keeps its internal name and display name, in the order given.
    /// </summary>
    public static String SmartObject(params (String Name, String DisplayName)[] filters) => Json(new LayerInfo
    {
        LayerKind = LayerKind.SmartObject,
        SmartObjectDetails = new SmartObjectDetails { Filters = filters.Select(f => new Filter { Name = f.Name, DisplayName = f.DisplayName }).ToArray() }
    });

    /// <summary>
    /// An artboard group never gets a vector mask here and a plain group always does, so the two
    /// calls cover both group branches.
    /// </summary>
    public static String Group(Boolean artboard) => Json(new LayerInfo { LayerKind = LayerKind.Group, ArtboardEnabled = artboard, HasVectorMask = !artboard });

    /// <summary>
    /// Each channel gets as many default Curve points as asked for: ("composite", 3) gives three.
    /// </summary>
    public static CurvesAdjustmentDetails[] Curves(params (String Channel, Int32 Points)[] channels) =>
        channels.Select(c => new CurvesAdjustmentDetails { Channel = c.Channel, Curves = Enumerable.Range(0, c.Points).Select(_ => new Curve()).ToArray() }).ToArray();

    /// <summary>
    /// Only the color count, the transparency count and the gradient form are set.
    /// </summary>
    public static GradientMapAdjustmentDetails Gradient(Int32 colors, Int32 transparencies, String form) =>
        new() { ColorsCount = colors, TransparencyCount = transparencies, GradientForm = form };

    private static String Json(LayerInfo layer) => JsonConvert.SerializeObject(layer);
}
