/*
 * Turns named plugin actions into work for the image editor, sent either as a UxpCommand through
 * the communication service or as a key press through the application object. RunCommand handles
 * single presses that may carry a text parameter. ApplyAdjustment handles the same names with a
 * signed diff, which picks a direction or a flag or is forwarded as an increment. Some actions
 * depend on the editor's own shortcut list, which ReadShortcuts loads into shared arrays; until it
 * succeeds those lookups find nothing and the action is dropped. Opacity adjustments can pack two
 * 16-bit deltas into one diff, which ApplyOpacity and DecomposeInt16 unpack.
 */
namespace Zalbevan.PhotoshopUxpPlugin
{
    using System;
    using System.Linq;

    public class CommandsHandler
    {
        /// <summary>
        /// Built in the constructor from the same application object, so shortcuts are read from
        /// the editor that this handler sends keys to.
        /// </summary>
        private readonly PhotoshopShortcutReader _photoshopShortcutReader;
        private readonly CommunicationService _communicationService;
        private readonly PhotoshopApplication _photoshopApplication;
        /// <summary>
        /// Both lists start empty rather than null, so FirstOrDefault lookups made before
        /// ReadShortcuts return null and the action is skipped instead of throwing. ReadShortcuts
        /// replaces each array as a whole.
        /// </summary>
        private PluginAction[] _shortcutCommands = new PluginAction[0];
        private PluginAction[] _shortcutAdjustments = new PluginAction[0];
        /// <summary>
        /// Stays null until ReadShortcuts succeeds once, so the public property returns null before
        /// then.
        /// </summary>
        private PluginActionParameter[] _shortcutCommandParameters;

        /// <summary>
        /// Only ReadShortcuts sets this, through the private setter; each entry mirrors one loaded
        /// command shortcut, in the same order.
        /// </summary>
        public PluginActionParameter[] ShortcutCommandParameters
        {
            get => this._shortcutCommandParameters;
            private set => this._shortcutCommandParameters = value;
        }

        /// <summary>
        /// Like the command parameters, this stays null until a successful ReadShortcuts and holds
        /// one entry per loaded adjustment shortcut.
        /// </summary>
        private PluginActionParameter[] _shortcutAdjustmentParameters;

        public PluginActionParameter[] ShortcutAdjustmentParameters
        {
            get => this._shortcutAdjustmentParameters;
            private set => this._shortcutAdjustmentParameters = value;
        }

        /// <summary>
        /// No shortcuts are loaded here; ReadShortcuts must run while the editor is up before any
        /// shortcut-based action can fire.
        /// </summary>
        public CommandsHandler(CommunicationService communicationService, PhotoshopApplication photoshopApplication)
        {
            this._communicationService = communicationService;
            this._photoshopShortcutReader = new PhotoshopShortcutReader(photoshopApplication);
            this._photoshopApplication = photoshopApplication;
        }

        /// <summary>
        /// Each case ends in one of three ways. It sends a key press and returns, sends its own
        /// UxpCommand and returns, or breaks to the single send at the end. Only some cases read
        /// parameter.
        /// </summary>
        public void RunCommand(String commandName, String parameter)
        {
            // The command starts named after commandName with no Args, so a case that breaks
            // without changing the name forwards it to the editor unchanged.
            var command = new UxpCommand { Name = commandName };
            switch (commandName)
            {
                case "TimelinePlayPauseToggleCommand":
                case "TimelinePlayPauseToggleCommandXX":
                    // Looks up commandName itself in the loaded command shortcuts; a missing
                    // entry, or one without a shortcut, means nothing is sent. Only KeyboardKey1
                    // of the shortcut is forwarded.
                    var photoshopPlayCommand = this._shortcutCommands.FirstOrDefault(c => c.Name == commandName);
                    if (photoshopPlayCommand?.KeyboardShortcut == null)
                    {
                        return;
                    }

                    this._photoshopApplication.SendKeyboardShortcut(photoshopPlayCommand?.KeyboardShortcut.KeyboardKey1);
                    return;
                case "TimelineGoToStart":
                    // These fixed chords do not depend on ReadShortcuts, so they work even while
                    // the shortcut list is empty.
                    this._photoshopApplication.SendKeyboardShortcut(VirtualKeyCode.Left, ModifierKey.Command);
                    return;
                case "TimelineGoToEnd":
                    this._photoshopApplication.SendKeyboardShortcut(VirtualKeyCode.Right, ModifierKey.Command);
                    return;
                case "TimelineToggleAutoKeyframing":
                    var photoshopAutoKeyCommand = this._shortcutCommands.FirstOrDefault(c => c.Name == commandName);
                    if (photoshopAutoKeyCommand?.KeyboardShortcut == null)
                    {
                        return;
                    }

                    this._photoshopApplication.SendKeyboardShortcut(photoshopAutoKeyCommand?.KeyboardShortcut.KeyboardKey1);
                    return;
                case "TimelineAddRemoveKeyframeCommand":
                    this._photoshopApplication.SendKeyboardShortcut(VirtualKeyCode.Y, ModifierKey.Alt);
                    return;
                case "TimelineGoToPrevKeyframeCommand":
                    this._photoshopApplication.SendKeyboardShortcut(VirtualKeyCode.B, ModifierKey.None);
                    return;
                case "TimelineGoToNextKeyframeCommand":
                    this._photoshopApplication.SendKeyboardShortcut(VirtualKeyCode.N, ModifierKey.None);
                    return;
                // The opacity presets all reuse minusXCommand and differ only in their single
                // argument; plain AdjOpacity sends an empty string.
                case "AdjOpacity":
                    command.Name = "minusXCommand";
                    command.Args = new[] { "" };
                    this._communicationService.SendUxpCommand(command);
                    return;
                case "Adj100%Opacity":
                    command.Name = "minusXCommand";
                    command.Args = new[] { "100" };
                    this._communicationService.SendUxpCommand(command);
                    return;
                case "Adj50Opacity":
                    command.Name = "minusXCommand";
                    command.Args = new[] { "50" };
                    this._communicationService.SendUxpCommand(command);
                    return;
                case "Adj25Opacity":
                    command.Name = "minusXCommand";
                    command.Args = new[] { "25" };
                    this._communicationService.SendUxpCommand(command);
                    return;
                case "Adj75Opacity":
                    command.Name = "minusXCommand";
                    command.Args = new[] { "75" };
                    this._communicationService.SendUxpCommand(command);
                    return;
                // Renamed and left to the final send with Args unset, unlike the size cases below,
                // which send "1" themselves.
                case "AdjPenSmaller":
                    command.Name = "toolSetSmallSizeCommand";
                    break;
                case "AdjPenSizeLock":
                    command.Name = "toolSetSizeCommand";
                    command.Args = new[] { "1" };
                    this._communicationService.SendUxpCommand(command);
                    return;
                case "AdjPenSizeSetStrokeColor":
                    command.Name = "toolSetSizeCommand";
                    command.Args = new[] { "1" };
                    this._communicationService.SendUxpCommand(command);
                    return;
                case "AdjPenSizeSetMask":
                    command.Name = "toolSetSizeCommand";
                    command.Args = new[] { "1" };
                    this._communicationService.SendUxpCommand(command);
                    return;
                case "AdjPenLarger":
                    command.Name = "toolSetBigSizeCommand";
                    break;
                case "AdjPenHardness":
                    command.Name = "toolSetStrokeDensityCommand";
                    command.Args = new[] { "1" };
                    this._communicationService.SendUxpCommand(command);
                    return;
                case "AdjShift":
                    command.Name = "minusXCommand";
                    command.Args = new[] { "shiftKey" };
                    this._communicationService.SendUxpCommand(command);
                    return;
                case "AutoSelect":
                    command.Name = "minusXCommand";
                    command.Args = new[] { "autoSelect" };
                    this._communicationService.SendUxpCommand(command);
                    return;
                case "AdjShowTransformControls":
                    command.Name = "transformerSetShowTransformControlsCommand";
                    // Interpolating !true yields "False", so this press always sends "False";
                    // ApplyAdjustment instead derives the flag from the sign of diff.
                    command.Args = new[] { $"{!true}" };
                    this._communicationService.SendUxpCommand(command);
                    return;
                case "AdjConstrainTransformControls":
                    command.Name = "transformerSetConstrainCommand";
                    command.Args = new[] { $"{!true}" };
                    this._communicationService.SendUxpCommand(command);
                    return;
                case "AdjBrushColorDecreaseHue":
                    // Only the exact string "-" picks the left bracket; any other value, null
                    // included, picks the right bracket. The two cases below differ only by adding
                    // Shift.
                    this._photoshopApplication.SendKeyboardShortcut(parameter == "-" ? VirtualKeyCode.LeftBracket : VirtualKeyCode.RightBracket, ModifierKey.None);
                    return;
                case "AdjBrushColorDecreaseSaturation":
                case "AdjBrushColorDecreaseBrightness":
                    this._photoshopApplication.SendKeyboardShortcut(parameter == "-" ? VirtualKeyCode.LeftBracket : VirtualKeyCode.RightBracket, ModifierKey.Shift);
                    return;
                case "AdjRectTextSize":
                    command.Name = "baseSetSizeCommand";
                    command.Args = new[] { $"{parameter}" };
                    break;
                case "ColorSwitch":
                    command.Name = "baseSetColorCommand";
                    command.Args = new[] { "XColorToggle" };
                    break;
                case "ColorSwitchToRed":
                    command.Name = "baseSetColorCommand";
                    command.Args = new[] { "red" };
                    break;
                case "ColorSwitchToYellow":
                    command.Name = "baseSetColorCommand";
                    command.Args = new[] { "yellow" };
                    break;
                case "ColorSwitchToGreen":
                    command.Name = "baseSetColorCommand";
                    command.Args = new[] { "green" };
                    break;
                case "ColorSwitchToBlue":
                    command.Name = "baseSetColorCommand";
                    command.Args = new[] { "blue" };
                    break;
                case "ColorSwitchToMagenta":
                    command.Name = "baseSetColorCommand";
                    command.Args = new[] { "magenta" };
                    break;
                case "ColorSwitchToCyan":
                    command.Name = "baseSetColorCommand";
                    command.Args = new[] { "cyan" };
                    break;
                case "ColorSwitchToWhite":
                    command.Name = "baseSetColorCommand";
                    command.Args = new[] { "white" };
                    break;
                case "ColorSwitchToBlack":
                    command.Name = "baseSetColorCommand";
                    command.Args = new[] { "black" };
                    break;
                case "AdjFill":
                    command.Name = "gradientSetTypeCommand";
                    command.Args = new[] { parameter };
                    break;
                case "AdjRowSize":
                    // Here the lookup key is parameter, not the command name, so this action can
                    // fire whichever loaded command shortcut the parameter names.
                    var photoshopSizeCommand = this._shortcutCommands.FirstOrDefault(c => c.Name == parameter);
                    if (photoshopSizeCommand?.KeyboardShortcut == null)
                    {
                        return;
                    }

                    this._photoshopApplication.SendKeyboardShortcut(photoshopSizeCommand?.KeyboardShortcut.KeyboardKey1);
                    return;
                case "AdjSetRow":
                    command.Name = "hideRowOrColSetCommand";
                    // Empty pieces are kept, so "a||b" becomes the three arguments "a", "", "b". A
                    // null parameter throws NullReferenceException and nothing is sent.
                    command.Args = parameter.Split(new[] { '|' }, StringSplitOptions.None);
                    break;
                case "AdjToleranceFill":
                case "nudgeXWide":
                case "nudgeYWide":
                    // These cases keep their own name; only the parameter becomes the argument.
                    command.Args = new[] { parameter };
                    break;
                case "AdjSynchronizeAnimation":
                    command.Name = "animationsSetSynchronizedColorsCommand";
                    // bool.Parse accepts "true" or "false" in any case, with surrounding white
                    // space, and the value is sent normalised, so " TRUE " goes out as "True". Any
                    // other text throws FormatException, null throws ArgumentNullException, and
                    // nothing is sent.
                    command.Args = new[] { bool.Parse(parameter).ToString() };
                    break;
                case "AdjAntiAlias":
                    command.Name = "magicWandToolPrefSetAntiAliasCommand";
                    command.Args = new[] { bool.Parse(parameter).ToString() };
                    break;
                case "KeyboardDecreaseValue":
                    // "-" gives Shift+F6 and anything else gives Shift+F7; the increase case below
                    // moves the pair up by one key.
                    this._photoshopApplication.SendKeyboardShortcut(parameter == "-" ? VirtualKeyCode.F6 : VirtualKeyCode.F7, ModifierKey.Shift);
                    return;
                case "KeyboardIncreaseValue":
                    this._photoshopApplication.SendKeyboardShortcut(parameter == "-" ? VirtualKeyCode.F7 : VirtualKeyCode.F8, ModifierKey.Shift);
                    return;
                case "ToggleMode":
                    // Unlike the other lookups in this method, this one searches the adjustment
                    // shortcuts rather than the command shortcuts.
                    var photoshopModeCommand = this._shortcutAdjustments.FirstOrDefault(c => c.Name == parameter);
                    if (photoshopModeCommand?.KeyboardShortcut == null)
                    {
                        return;
                    }

                    this._photoshopApplication.SendKeyboardShortcut(photoshopModeCommand?.KeyboardShortcut.KeyboardKey1);
                    return;
                case "TransOps":
                    // Each TransOps press names one preference key as its only argument;
                    // TransOpsTranslate and TransOpsTranslateOnPath send the same key.
                    command.Name = "AdjSetTransformPreferenceCommand";
                    command.Args = new[] { "timelineEaseOut" };
                    break;
                case "TransOpsScaling":
                    command.Name = "AdjSetTransformPreferenceCommand";
                    command.Args = new[] { "timelineEaseIn" };
                    break;
                case "TransOpsRotate":
                    command.Name = "AdjSetTransformPreferenceCommand";
                    command.Args = new[] { "timelineAnimateRotation" };
                    break;
                case "TransOpsTranslate":
                    command.Name = "AdjSetTransformPreferenceCommand";
                    command.Args = new[] { "timelineAnimatePosition" };
                    break;
                case "TransOpsTranslateOnPath":
                    command.Name = "AdjSetTransformPreferenceCommand";
                    command.Args = new[] { "timelineAnimatePosition" };
                    break;
                case "TransOpsPosterize":
                    command.Name = "AdjSetTransformPreferenceCommand";
                    command.Args = new[] { "timelineDiscreteInterpolation" };
                    break;
                case "TransOpsSmooth":
                    command.Name = "AdjSetTransformPreferenceCommand";
                    command.Args = new[] { "timelineContinuousInterpolation" };
                    break;
                case "TransOpsAutoBezier":
                    command.Name = "AdjSetTransformPreferenceCommand";
                    command.Args = new[] { "timelineAutoBezierInterpolation" };
                    break;
                case "TransOpsXYZScale":
                    command.Name = "AdjSetTransformPreferenceCommand";
                    command.Args = new[] { "timelineAnimateScale" };
                    break;
                case "LayerOpacityPlus1":
                    // Sends a fixed step of plus or minus one, with a four-name property path that
                    // ends in opacity; parameter is not used.
                    command.Name = "expandProperties";
                    command.IncrementValues = new[] { 1.0 };
                    command.Args = new[] { "selectedLayersGroupContents", "selectedLayersGroupContents", "selectedLayersMaskGroup", "opacity" };
                    break;
                case "LayerOpacityMinus1":
                    command.Name = "expandProperties";
                    command.IncrementValues = new[] { -1.0 };
                    command.Args = new[] { "selectedLayersGroupContents", "selectedLayersGroupContents", "selectedLayersMaskGroup", "opacity" };
                    break;
                default:
                    // Any unlisted name starting with "Blend" is forwarded as a single argument of
                    // minusXCommand. Any other name is sent to the editor under its own name.
                    if (commandName.StartsWith("Blend"))
                    {
                        command.Name = "minusXCommand";
                        command.Args = new[] { commandName };
                        break;
                    }

                    command.Args = new[] { parameter };
                    break;
            }

            // Reached only by cases that break, default included.
            this._communicationService.SendUxpCommand(command);
        }

        /// <summary>
        /// Takes the same action names as RunCommand, but the signed diff drives the result: it
        /// picks a key direction or a boolean, or it is forwarded as an increment.
        /// </summary>
        public void ApplyAdjustment(string adjustmentName, string parameter, int diff)
        {
            // IncrementValues starts as diff, so every case that breaks without replacing it sends
            // diff along.
            var command = new UxpCommand { Name = adjustmentName, IncrementValues = new double[] { diff } };
            switch (adjustmentName)
            {
                case "AdjOpacity":
                    // String.Equals compares ordinally and with case, so only exactly "value"
                    // keeps the raw diff under the name AdjOpacity. Any other parameter goes to
                    // ApplyOpacity.
                    if (String.Equals(parameter, "value"))
                    {
                        command.Name = adjustmentName;
                        command.IncrementValues = new double[] { diff };
                    }
                    else
                    {
                        this.ApplyOpacity(parameter, diff);
                        return;
                    }
                    break;
                case "Adj100%Opacity":
                case "Adj50Opacity":
                case "Adj25Opacity":
                case "Adj75Opacity":
                    this.ApplyOpacity(parameter, diff);
                    return;
                case "AdjPenSmaller":
                case "AdjPenLarger":
                    // A diff of zero counts as positive and presses the right bracket.
                    this._photoshopApplication.SendKeyboardShortcut(diff < 0 ? VirtualKeyCode.LeftBracket : VirtualKeyCode.RightBracket, ModifierKey.None);
                    return;
                case "AdjPenSizeLock":
                case "AdjPenSizeSetStrokeColor":
                case "AdjPenSizeSetMask":
                case "AdjPenHardness":
                    // The found shortcut only gates the action. The key actually sent is a bracket
                    // chosen by the sign of diff, not the shortcut's own key.
                    var photoshopPenSizeCommand = this._shortcutCommands.FirstOrDefault(c => c.Name == parameter);
                    if (photoshopPenSizeCommand?.KeyboardShortcut == null)
                    {
                        return;
                    }

                    this._photoshopApplication.SendKeyboardShortcut(diff < 0 ? VirtualKeyCode.LeftBracket : VirtualKeyCode.RightBracket, ModifierKey.None);
                    return;
                case "AdjShift":
                    command.Name = "minusXCommand";
                    command.Args = new[] { "shiftKey" };
                    break;
                case "AutoSelect":
                    command.Name = "minusXCommand";
                    command.Args = new[] { "autoSelect" };
                    break;
                case "AdjShowTransformControls":
                    command.Name = "transformerSetShowTransformControlsCommand";
                    // A positive diff sends "True"; zero or a negative diff sends "False", so diff
                    // = -2 gives "False".
                    command.Args = new[] { $"{diff > 0}" };
                    break;
                case "AdjConstrainTransformControls":
                    command.Name = "transformerSetConstrainCommand";
                    command.Args = new[] { $"{diff > 0}" };
                    break;
                case "AdjBrushColorDecreaseHue":
                    // The three brush colour adjustments use consecutive Shift+F-key pairs: hue
                    // F6/F7, saturation F7/F8 and brightness F8/F9, with the lower key for a
                    // negative diff.
                    this._photoshopApplication.SendKeyboardShortcut(diff < 0 ? VirtualKeyCode.F6 : VirtualKeyCode.F7, ModifierKey.Shift);
                    return;
                case "AdjBrushColorDecreaseSaturation":
                    this._photoshopApplication.SendKeyboardShortcut(diff < 0 ? VirtualKeyCode.F7 : VirtualKeyCode.F8, ModifierKey.Shift);
                    return;
                case "AdjBrushColorDecreaseBrightness":
                    this._photoshopApplication.SendKeyboardShortcut(diff < 0 ? VirtualKeyCode.F8 : VirtualKeyCode.F9, ModifierKey.Shift);
                    return;
                case "AdjRectTextSize":
                    command.Name = "baseSetSizeCommand";
                    command.Args = new[] { $"{parameter}" };
                    break;
                case "ColorSwitch":
                    command.Name = "baseSetColorCommand";
                    command.Args = new[] { "XColorToggle" };
                    break;
                case "ColorSwitchToRed":
                    command.Name = "baseSetColorCommand";
                    command.Args = new[] { "red" };
                    break;
                case "ColorSwitchToYellow":
                    command.Name = "baseSetColorCommand";
                    command.Args = new[] { "yellow" };
                    break;
                case "ColorSwitchToGreen":
                    command.Name = "baseSetColorCommand";
                    command.Args = new[] { "green" };
                    break;
                case "ColorSwitchToBlue":
                    command.Name = "baseSetColorCommand";
                    command.Args = new[] { "blue" };
                    break;
                case "ColorSwitchToMagenta":
                    command.Name = "baseSetColorCommand";
                    command.Args = new[] { "magenta" };
                    break;
                case "ColorSwitchToCyan":
                    command.Name = "baseSetColorCommand";
                    command.Args = new[] { "cyan" };
                    break;
                case "ColorSwitchToBlack":
                    command.Name = "baseSetColorCommand";
                    command.Args = new[] { "black" };
                    break;
                case "ColorSwitchToWhite":
                    command.Name = "baseSetColorCommand";
                    command.Args = new[] { "white" };
                    break;
                case "AdjFill":
                    command.Name = "gradientSetTypeCommand";
                    command.Args = new[] { parameter };
                    break;
                case "AdjRowSize":
                    // Searches the adjustment shortcuts, whereas AdjRowSize in RunCommand searches
                    // the command shortcuts.
                    var photoshopSizeCommand = this._shortcutAdjustments.FirstOrDefault(c => c.Name == parameter);
                    if (photoshopSizeCommand?.KeyboardShortcut == null)
                    {
                        return;
                    }

                    this._photoshopApplication.SendKeyboardShortcut(photoshopSizeCommand?.KeyboardShortcut.KeyboardKey1);
                    return;
                case "AdjSetRow":
                    command.Name = "hideRowOrColSetCommand";
                    command.Args = parameter.Split(new[] { '|' }, StringSplitOptions.None);
                    break;
                case "AdjToleranceFill":
                    command.Name = adjustmentName;
                    command.Args = new[] { parameter };
                    // Division by 3.0 keeps the fraction: diff 2 sends about 0.667, and diff -3
                    // sends -1.0.
                    command.IncrementValues = new[] { diff / 3.0 };
                    break;
                case "AdjSynchronizeAnimation":
                    command.Name = "animationsSetSynchronizedColorsCommand";
                    // Always "True" whatever the diff, though IncrementValues still carries diff
                    // from the start of the method.
                    command.Args = new[] { true.ToString() };
                    break;
                case "AdjAntiAlias":
                    command.Name = "magicWandToolPrefSetAntiAliasCommand";
                    command.Args = new[] { true.ToString() };
                    break;
                default:
                    // Any other name is sent to the editor under its own name, with the diff.
                    command.Args = new[] { parameter };
                    break;
            }

            this._communicationService.SendUxpCommand(command);
        }

        /// <summary>
        /// Loads the editor's shortcut list and builds the selectable parameter lists from it.
        /// Nothing happens unless the editor is running. The shortcut lookups in RunCommand and
        /// ApplyAdjustment read the arrays set here.
        /// </summary>
        public void ReadShortcuts()
        {
            // The status check comes first so that no read is tried while the editor is not
            // running; the arrays then keep whatever they held before.
            if (this._photoshopApplication.GetApplicationStatus() != ClientApplicationStatus.Running)
            {
                return;
            }

            try
            {
#pragma warning disable CS0618
                var (shortcutCommands, shortcutAdjustments) = this._photoshopShortcutReader.ReadShortcutActions();
#pragma warning restore CS0618

                // If ReadShortcutActions itself throws, all four arrays keep their old values.
                // They are assigned one after another, so a failure after the first assignment
                // leaves them only partly updated.
                this._shortcutCommands = shortcutCommands.ToArray();
                this._shortcutAdjustments = shortcutAdjustments.ToArray();
                // Each parameter carries the shortcut's Name and DisplayName and a group label
                // prefixed by its list, so a group named X shows as "commands: X" or "adjustments:
                // X".
                this.ShortcutCommandParameters = this._shortcutCommands.Select(a => new PluginActionParameter(a.Name, a.DisplayName, "commands: " + a.GroupName)).ToArray();
                this.ShortcutAdjustmentParameters = this._shortcutAdjustments.Select(a => new PluginActionParameter(a.Name, a.DisplayName, "adjustments: " + a.GroupName)).ToArray();
            }
            catch (Exception ex)
            {
                // The exception is logged and swallowed, so callers never see a failed read.
                Tracer.Warning("Photoshop UXP plugin: Ops! An exception was thrown while reading shortcuts, ex: ", ex);
            }
        }

        /// <summary>
        /// Two string tests on parameter choose the command. A name ending in "All" takes the
        /// packed two-axis path, and a name starting with "Adj" picks the shift variant over the
        /// alt one. For example, "AdjOpacityAll" gives shiftCommand and "Opacity" gives
        /// altMinusCommand. A null parameter throws NullReferenceException.
        /// </summary>
        private void ApplyOpacity(string parameter, int diff)
        {
            var isSingleValue = !parameter.EndsWith("All");
            var isShift = parameter.StartsWith("Adj");
            if (isSingleValue)
            {
                // The single-value path forwards diff unchanged as the only increment.
                this._communicationService.SendUxpCommand(new UxpCommand { Name = isShift ? "shiftMinusCommand" : "altMinusCommand", IncrementValues = new double[] { diff } });
                return;
            }

            // diff here packs two signed 16-bit deltas, low half first. Each step is a quarter
            // unit: diff = 0x0002FFFC gives ix = -4 and iy = 2, so x = -1.0 and y = 0.5.
            DecomposeInt16(diff, out var ix, out var iy);
            var x = ix * 0.25;
            var y = iy * 0.25;
            Tracer.Trace($"Photoshop: Apply Opacity x: {x}, y: {y}");
            // The leading 0 fills the first increment slot, and x and y follow as the two axis
            // steps.
            this._communicationService.SendUxpCommand(new UxpCommand { Name = isShift ? "shiftCommand" : "altCommand", IncrementValues = new double[] { 0, x, y } });
        }

        /// <summary>
        /// Splits a 32-bit int into two signed 16-bit halves by copying its bytes. GetBytes and
        /// ToInt16 both use the machine's byte order, so on a little-endian machine xx is the low
        /// half and yy the high half. For example, value = -65535 has bytes 01 00 FF FF, which
        /// gives xx = 1 and yy = -1.
        /// </summary>
        private static void DecomposeInt16(int value, out int xx, out int yy)
        {
            var intBytes = BitConverter.GetBytes(value);

            var xBytes = new byte[2];
            xBytes[0] = intBytes[0];
            xBytes[1] = intBytes[1];

            var yBytes = new byte[2];
            yBytes[0] = intBytes[2];
            yBytes[1] = intBytes[3];

            // Each half is read back as signed, so 0xFFFF becomes -1 and each result lies between
            // -32768 and 32767.
            xx = BitConverter.ToInt16(xBytes, 0);
            yy = BitConverter.ToInt16(yBytes, 0);
            Tracer.Trace($"Photoshop: Decompose xx:{xx}, yy: {yy}");
        }
    }
}
