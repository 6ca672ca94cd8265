// Stand-in for the host's plug-in API (actions, controls and images): the device software ships these, no registry serves them.
namespace Zalbevan
{
    public class PluginAction
    {
        public PluginAction(Boolean isCommand, String name, String displayName, String description, String groupName, Boolean hasParameters, Boolean hidden)
        {
            this.Name = name;
            this.DisplayName = displayName;
            this.GroupName = groupName;
        }

        public String Name { get; }

        public String DisplayName { get; }

        public String GroupName { get; }

        public KeyboardShortcut KeyboardShortcut { get; set; }
    }

    public class PluginActionParameter
    {
        public PluginActionParameter(String name, String displayName, String groupName)
        {
            this.Name = name;
            this.DisplayName = displayName;
            this.GroupName = groupName;
        }

        public String Name { get; }

        public String DisplayName { get; }

        public String GroupName { get; }
    }

    public class PluginModeLayoutItem
    {
        public PluginModeLayoutItem(String actionName, String actionParameter, DeviceControl[] assignedControls, DeviceControl[] allowedControls)
        {
            this.ActionName = actionName;
            this.AllowedControls = allowedControls;
        }

        public String ActionName { get; }

        public DeviceControl[] AllowedControls { get; }
    }

    public class PluginMode
    {
        internal PluginMode(String name) => this.Name = name;

        public String Name { get; }

        internal Dictionary<DeviceControlType, List<PluginModeLayoutItem>> LayoutItems { get; } = new();

        public void AddLayoutItems(DeviceControlType controlType, List<PluginModeLayoutItem> items)
        {
            if (!this.LayoutItems.TryGetValue(controlType, out var list))
            {
                this.LayoutItems[controlType] = list = new List<PluginModeLayoutItem>();
            }

            list.AddRange(items);
        }
    }

    public enum PluginStatus
    {
        Normal,
        Error
    }

    [Flags]
    public enum DeviceType
    {
        MissionControl = 1,
        ZalbevanLive = 2,
        All = MissionControl | ZalbevanLive
    }

    public enum DeviceControlType
    {
        Button,
        EncoderWithoutModifierCombo
    }

    public enum DeviceControlActionType
    {
        ButtonPress,
        DialRotate
    }

    public enum DeviceControlModifier
    {
        None,
        Ctrl,
        Shift,
        Alt
    }

    public enum DeviceControlCode
    {
        SetBrushDiameterSizeToSmaller, SetBrushHardnessPercentageToSmaller, SetBrushHardnessFirmnessPercentageToSmaller,
        BrushSmoothnessToSmaller, OpacityToSmaller, FlowAmountToSmaller, FillAmountToSmaller, PatternOverlayScaleToSmaller,
        MagicWandToleranceToSmaller, UnifyLayerVisibilityToggle, UnifyLayerStyleVisibilityToggle, EyedropperSampleSize,
        ColorSamplerSampleSize, NavigatorZoom, StampLawFluctuation, ToolMove, ToggleZoomCtrlSpace, ToggleGrid, PreviousState,
        NextState, OpenExport, DisplayImage, DisplayGuides, DisplayPath, DisplaySelection, DisplayMask, PressLess,
        UnifyStyleVisibility, UnifyLayerVisibility, UnifyLayerStyleVisibility, ShowHideSelectedLayerStyle,
        ShowHideSelectedLayerMasks, NextStyle, PatternOverlayNext, FilterPresets, FullScreenMode, ContentAwareFill,
        IgnorePerspective, Invert, Deselect, StampSampleAll, ContentAwareScale, HueSaturation, Puppet, Persevere,
        AddToMaskContentAwareFill, RemoveFromMaskContentAwareFill
    }

    public class DeviceControl
    {
        public DeviceControl(DeviceControlCode code, DeviceControlModifier modifier, DeviceControlType controlType)
        {
        }
    }

    public enum PluginImageSize
    {
        Width90
    }

    public class BitmapImage
    {
        internal BitmapImage(Byte[] bytes) => this.Bytes = bytes;

        internal Byte[] Bytes { get; }
    }

    public static class BitmapImageExtensions
    {
        public static BitmapImage ToImage(this Byte[] bytes) => bytes == null ? null : new BitmapImage(bytes);
    }
}
