/*
 * Drives the plug-in end to end through Session, with one xUnit fact per job. Each test opens a
 * session, usually calls ConnectReady before acting, then triggers a button, dial, page, folder,
 * settings file or editor message. It then checks what the editor was sent (Expect takes a command
 * name and then its arguments), what the host shows, or what is cached. Editor messages are fed
 * with Send, and the tests call Sync before asserting on their effect. Results that arrive later
 * are polled with Session.Eventually, which is given a condition and the message to fail with.
 */
using Newtonsoft.Json;

using Xunit;

using Zalbevan;
using Zalbevan.PhotoshopUxpPlugin;

namespace PhotoshopUxpPlugin.Tests;

/// <summary>
/// One test for each job in the jobs list, through the plug-in loaded as the host loads it.
/// </summary>
public class JobTests
{
    /// <summary>
    /// With editorRunning: false the plug-in has only loaded. The two root actions must carry the
    /// display and group names shown. Ten is the count of dynamic items whose LoadItem accepted
    /// them, since Plugin.Load keeps only those. The status stays Normal without an editor.
    /// </summary>
    [Fact]
    public void Job01_LoadRegistersRootActionsAndEveryDynamicClass()
    {
        using var session = new Session(editorRunning: false);

        var select = session.Plugin.Actions.Single(a => a.Name == "invokeSelect");
        Assert.Equal(("Select", "Select"), (select.DisplayName, select.GroupName));
        var selectAll = session.Plugin.Actions.Single(a => a.Name == "invokeSelectAll");
        Assert.Equal(("Select All", "Edit"), (selectAll.DisplayName, selectAll.GroupName));
        Assert.Equal(10, session.Plugin.DynamicItems.Count);
        Assert.Equal(PluginStatus.Normal, session.Plugin.Status);
    }

    /// <summary>
    /// The language passed as de-DE must be kept as de_DE, the form used in the
    /// Localization.&lt;language&gt;.json resource names. Before ConnectReady the status is Error,
    /// even though the port file exists and Editor is the current mode. Only a ready connection
    /// turns the status Normal.
    /// </summary>
    [Fact]
    public void Job02_ConnectWritesThePortAndGreetsTheEditor()
    {
        using var session = new Session(language: "de-DE");

        Assert.True(File.Exists(Session.PortFile));
        Assert.Equal("Editor", session.Plugin.CurrentSubMode.Name);
        Assert.Equal("de_DE", session.Plugin.Localization.CurrentLanguage);
        Assert.Equal(PluginStatus.Error, session.Plugin.Status);

        session.ConnectReady();
        Assert.Equal(PluginStatus.Normal, session.Plugin.Status);
    }

    /// <summary>
    /// Three phases. First, a socket closed right after the greeting requests must turn the status
    /// Error and log no failed debounced action. Second, a cached Exposure value must be gone after
    /// the next disconnect. Third, stopping the editor must remove the port file and bring the
    /// status back to Normal.
    /// </summary>
    [Fact]
    public void Job03_DisconnectClearsValuesAndTheEditorStoppingRemovesThePort()
    {
        using var session = new Session();
        session.Connect();
        session.Expect("fetchHostLanguage");
        session.Expect("fetchAdjustmentValues");
        Thread.Sleep(100);
        session.Close();
        Session.Eventually(() => session.Plugin.Status == PluginStatus.Error, "status did not turn Error when the socket closed");
        // The half-second wait gives any pending debounced action time to run and fail before the
        // output is checked.
        Thread.Sleep(500);
        Assert.DoesNotContain("Debounced action failed", session.Output);

        session.ConnectReady();
        session.Send("adjustmentValue", "{\"name\":\"Exposure\",\"value\":\"1\"}");
        session.Sync();
        session.Close();
        Session.Eventually(() => !session.Plugin.GetAdjustmentValue("Exposure", null, out _, out _), "cached value kept after disconnect");

        session.StopEditor();
        Session.Eventually(() => !File.Exists(Session.PortFile) && session.Plugin.Status == PluginStatus.Normal, "port kept after the editor stopped");
    }

    /// <summary>
    /// A fixed button ignores its null parameter and sends its own argument, red. selectBrushTool
    /// instead passes its parameter, soft, through as the argument.
    /// </summary>
    [Fact]
    public void Job04_ButtonsSendTheirCommands()
    {
        using var session = new Session();
        session.ConnectReady();

        session.Plugin.RunCommand("ColorSwitchToRed", null);
        session.Expect("baseSetColorCommand", "red");
        session.Plugin.RunCommand("selectBrushTool", "soft");
        session.Expect("selectBrushTool", "soft");
    }

    /// <summary>
    /// The dial's diff reaches the editor as the single increment value with its sign kept: 3
    /// arrives as 3.0 and -2 as -2.0. brushFlow also sends its parameter p as an argument.
    /// </summary>
    [Fact]
    public void Job05_DialsSendTheirDiffs()
    {
        using var session = new Session();
        session.ConnectReady();

        session.Plugin.ApplyAdjustment("AdjOpacity", "value", 3);
        Assert.Equal(new[] { 3.0 }, session.Expect("AdjOpacity").IncrementValues);
        session.Plugin.ApplyAdjustment("brushFlow", "p", -2);
        Assert.Equal(new[] { -2.0 }, session.Expect("brushFlow", "p").IncrementValues);
    }

    /// <summary>
    /// An uncached value answers false at once and sends getAdjustment for that name. The editor's
    /// adjustmentValue reply then raises AdjustmentValueChanged with the name. It also caches 12.5,
    /// keeping the text as received.
    /// </summary>
    [Fact]
    public void Job06_ValuesAreAskedForCachedAndShown()
    {
        using var session = new Session();
        session.ConnectReady();
        var changed = new List<String>();
        session.Plugin.AdjustmentValueChanged += (_, name) => changed.Add(name);

        Assert.False(session.Plugin.GetAdjustmentValue("Exposure", null, out _, out _));
        session.Expect("getAdjustment", "Exposure");
        session.Send("adjustmentValue", "{\"name\":\"Exposure\",\"value\":\"12.5\"}");
        session.Sync();

        Assert.Contains("Exposure", changed);
        Assert.True(session.Plugin.GetAdjustmentValue("Exposure", null, out var value, out var text));
        Assert.Equal((12.5, "12.5"), (value, text));
    }

    [Fact]
    public void Job07_ShortcutFilesFillTheListsAndPressTheirKeys()
    {
        using (var unread = new Session(editorRunning: false))
        {
            // No shortcut has been read yet: a shortcut button or dial presses nothing.
            unread.Plugin.RunCommand("AdjRowSize", "QuickMask");
            unread.Plugin.ApplyAdjustment("AdjRowSize", "QuickMask", 1);
            Assert.Empty(unread.Application.SentKeys);
        }

        // The file is written before the session starts, so it is read at load. Each line holds
        // list, group, name, display name and key. The list and group become the parameter's group
        // name as list: group.
        Directory.CreateDirectory(Session.SettingsDirectory);
        File.WriteAllLines(Path.Combine(Session.SettingsDirectory, "assign1.txt"), new[]
        {
            "commands,Timeline,TimelinePlayPauseToggleCommand,Play or Pause,Space",
            "adjustments,Modes,QuickMask,Quick Mask,Ctrl+q"
        });
        using var session = new Session();

        // The commands line gives the one entry in AvailableCommands, and the adjustments line
        // gives the one in AvailableAdjustments.
        var command = session.Plugin.GetActionParameterValues("AvailableCommands").Single();
        Assert.Equal(("TimelinePlayPauseToggleCommand", "Play or Pause", "commands: Timeline"), (command.Name, command.DisplayName, command.GroupName));
        Assert.Equal("adjustments: Modes", session.Plugin.GetActionParameterValues("AvailableAdjustments").Single().GroupName);
        // RunShortcut and ToggleMode look the name up in the lists read and press its key.
        // KeyboardKey.ToString prints Space with no modifier and Ctrl+Q once the letter q is
        // upper-cased.
        session.Plugin.RunCommand("RunShortcut", "TimelinePlayPauseToggleCommand");
        session.Plugin.RunCommand("ToggleMode", "QuickMask");
        Assert.Equal(new[] { "Space", "Ctrl+Q" }, session.Application.SentKeys.Select(k => k.ToString()));

        // The file is written under a temporary name and then moved in, so it appears in the
        // settings folder complete in one step. The command count must then rise to two, and
        // deleting the file must bring it back to one.
        var written = Path.GetTempFileName();
        File.WriteAllText(written, "commands,Edit,Other,Other,F5");
        File.Move(written, Path.Combine(Session.SettingsDirectory, "assign2.txt"));
        Session.Eventually(() => session.Plugin.GetActionParameterValues("AvailableCommands").Length == 2, "a new shortcut file was not read");
        File.Delete(Path.Combine(Session.SettingsDirectory, "assign2.txt"));
        Session.Eventually(() => session.Plugin.GetActionParameterValues("AvailableCommands").Length == 1, "a deleted shortcut file was still read");
    }

    /// <summary>
    /// The layer messages here are raw JSON. For layerKind 1 the page lists four commands, and
    /// pressing one sends its command with an empty argument. For layerKind 3 the page offers a
    /// label entry, whose press sends the label path with 1.
    /// </summary>
    [Fact]
    public void Job08_LayerCommandsPageListsAndSendsTheLayersCommands()
    {
        using var session = new Session();
        session.ConnectReady();

        session.SendLayer("{\"layerKind\":1}");
        Assert.Equal(new[] { "Toggle visibility", "Toggle Locks", "(un)Toggle Layer Swatch", "Set Opacity" }, session.DisplayNames<LayerDynamicCommands>("command"));
        session.Press<LayerDynamicCommands>("command", "(un)Toggle Layer Swatch");
        session.Expect("toggleLayerSwatch", "");
        session.SendLayer("{\"layerKind\":3}");
        session.Press<LayerDynamicCommands>("command", "Set label: 1");
        session.Expect("set/textStyleRange/label/#", "1");
    }

    /// <summary>
    /// With hasUserMask the page also lists mask entries. Turning Layer: Opacity by 3 sends Opacity
    /// with increment 3, while pressing the same entry sends it with increment 0.
    /// </summary>
    [Fact]
    public void Job09_LayerAdjustmentsPageTurnsAndPresses()
    {
        using var session = new Session();
        session.ConnectReady();

        session.SendLayer("{\"layerKind\":1,\"hasUserMask\":true}");
        session.Turn<LayerDynamicAdjustments>("adjustment", "Layer: Opacity", 3);
        Assert.Equal(new[] { 3.0 }, session.Expect("Opacity", "").IncrementValues);
        session.Press<LayerDynamicAdjustments>("command", "Layer: Opacity");
        Assert.Equal(new[] { 0.0 }, session.Expect("Opacity", "").IncrementValues);
        session.Press<LayerDynamicAdjustments>("command", "Mask: Toggle Mask Enabled");
        session.Expect("toggleMaskEnabled", "");
    }

    /// <summary>
    /// For layerKind 3 both encoder lists hold 14 entries. Presses send a property with a value
    /// (opacity 100), a query-like command name with an empty argument, or a relative step such as
    /// -25 for Decrease Opacity. Turning 50% Opacity sends the value 50 with the diff 2 as its
    /// increment.
    /// </summary>
    [Fact]
    public void Job10_LayerPropertiesFolderFillsAndSends()
    {
        using var session = new Session();
        session.ConnectReady();

        session.SendLayer("{\"layerKind\":3}");
        Assert.Equal(14, session.DisplayNames<LayerPropertiesDynamicFolder>("encoder rotate").Count);
        Assert.Equal(14, session.DisplayNames<LayerPropertiesDynamicFolder>("encoder press").Count);
        session.Press<LayerPropertiesDynamicFolder>("encoder press", "100% Opacity");
        session.Expect("opacity", "100");
        session.Press<LayerPropertiesDynamicFolder>("encoder press", "Hide");
        session.Expect("#kind=1&visibile=true", "");
        session.Press<LayerPropertiesDynamicFolder>("button", "Rasterize Text");
        session.Expect("#kind=6&rasterize=true", "");
        session.Press<LayerPropertiesDynamicFolder>("button", "Decrease Opacity");
        session.Expect("opacity", "-25");
        session.Turn<LayerPropertiesDynamicFolder>("encoder rotate", "50% Opacity", 2);
        Assert.Equal(new[] { 2.0 }, session.Expect("opacity", "50").IncrementValues);
    }

    /// <summary>
    /// For each tool folder, the tool-selection message must already have been sent once the
    /// session is ready, before anything is pressed. Every folder but the adjustment brush must
    /// show an image for its first action. Pressing that action sends the action's display name as
    /// the command.
    /// </summary>
    [Fact]
    public void Job11_ToolFoldersSelectTheirToolAndSendTheirActions()
    {
        using var session = new Session();
        session.ConnectReady();
        var folders = new (Type Folder, String Tool)[]
        {
            (typeof(AdjustmentBrushActionsDynamicFolder), "Select and activate adjustment brush tool"),
            (typeof(CloneStampActionsDynamicFolder), "Select and activate clone stamp tool"),
            (typeof(EraserActionsDynamicFolder), "Select and activate eraser tool"),
            (typeof(PencilActionsDynamicFolder), "Select and activate pencil tool"),
            (typeof(TypeHorizontalActionsDynamicFolder), "Select and activate Horizontal Type Tool"),
            (typeof(TypeVerticalActionsDynamicFolder), "Select and activate Vertical Type Tool")
        };

        foreach (var (folder, tool) in folders)
        {
            var item = session.Plugin.DynamicItems.Single(i => i.GetType() == folder);
            var action = item.GetHostActions().First().Name;
            session.Expect(tool);
            Assert.Equal(folder != typeof(AdjustmentBrushActionsDynamicFolder), item.GetImage(action) != null);
            item.Press(action);
            session.Expect(item.GetDisplayName(action));
        }
    }

    /// <summary>
    /// Each of the three fill actions has an image and sends Generative Fill: followed by its
    /// display name, e.g. Generative Fill: Zoom Out.
    /// </summary>
    [Fact]
    public void Job12_GenerativeFillSendsEachParameter()
    {
        using var session = new Session();
        session.ConnectReady();
        var item = session.Item<GenerativeFillCommand>();

        Assert.Equal(new[] { "Infill", "Outfill", "Zoom Out" }, session.DisplayNames<GenerativeFillCommand>("command"));
        foreach (var (_, action) in item.GetHostActions())
        {
            Assert.NotNull(item.GetImage(action));
            item.Press(action);
            session.Expect("Generative Fill: " + item.GetDisplayName(action));
        }
    }

    /// <summary>
    /// loadLayers carries comma-separated name|display pairs. Crop|Copy registers invokeCrop,
    /// displayed as Copy. Each registered action is also laid out as a button in the first mode.
    /// </summary>
    [Fact]
    public void Job13_LoadLayersRegistersAndLaysOutActions()
    {
        using var session = new Session();
        session.ConnectReady();

        session.Send("loadLayers", "Crop|Copy,Trim|Paste");
        session.Sync();

        Assert.Equal("Copy", session.Plugin.Actions.Single(a => a.Name == "invokeCrop").DisplayName);
        Assert.Contains(session.Plugin.Modes[0].LayoutItems[DeviceControlType.Button], i => i.ActionName == "invokeTrim");
    }

    /// <summary>
    /// The errorObject value is a UxpCommand serialized to a JSON string inside the lmessage JSON.
    /// The log puts key, name, args and increments each on its own line. Args are joined with a
    /// comma and a space (a, b), and the increment 2.0 prints as 2.
    /// </summary>
    [Fact]
    public void Job14_CommandErrorsAreLogged()
    {
        using var session = new Session();
        session.ConnectReady();
        var error = new UxpCommand { Name = "setLayer", Args = new[] { "a", "b" }, IncrementValues = new[] { 2.0 } };

        session.Send("lmessage", JsonConvert.SerializeObject(new Dictionary<String, String> { ["key"] = "k1", ["errorObject"] = JsonConvert.SerializeObject(error) }));
        session.Sync();

        var nl = Environment.NewLine;
        Assert.Contains($"Error invoking command: {nl}key: k1{nl}name: setLayer{nl}args: a, b{nl}increments: 2", session.Output);
    }

    /// <summary>
    /// Install must leave the package in the plug-in data folder and an installed copy named after
    /// PLUGIN_ID, the id the stub agent reads from the package's manifest. Uninstall must remove
    /// both. Only the output written after Uninstall starts is checked for an Unable message.
    /// </summary>
    [Fact]
    public void Job15_InstallAndUninstallThePackage()
    {
        var package = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "Zalbevan", "PluginData", "PhotoshopPlugin", "PhotoshopPluginLPC.ccx");
        using (var session = new Session(editorRunning: false))
        {
            Assert.True(session.Plugin.Install());
            Assert.True(File.Exists(package));
            var installed = Path.Combine(UpiaWrapper.InstalledDirectory, "PLUGIN_ID.ccx");
            Assert.True(File.Exists(installed));
            var before = session.Output.Length;
            Assert.True(session.Plugin.Uninstall());
            Assert.False(File.Exists(package));
            Assert.False(File.Exists(installed));
            Assert.DoesNotContain("Unable", session.Output.Substring(before));
        }

        // With installed: false, Install still reports true, but it writes no package and logs the
        // warning.
        using (var session = new Session(editorRunning: false, installed: false))
        {
            Assert.True(session.Plugin.Install());
            Assert.False(File.Exists(package));
            Assert.Contains("[warning] The plugin could not be installed", session.Output);
        }
    }
}
