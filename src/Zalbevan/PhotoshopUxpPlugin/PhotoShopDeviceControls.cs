/*
 * Declares two fixed tables of DeviceControl entries, one for encoders and one for buttons, each
 * pairing a DeviceControlCode with a DeviceControlModifier and a DeviceControlType. Nothing here
 * computes or looks anything up: the arrays are built by field initializers when an instance is
 * created, so no call order is needed beyond construction. Every code in either table appears as
 * exactly two adjacent entries that differ only in modifier, either None then Ctrl or Shift then
 * Alt. The button table ends with the same code and modifier pairs as the encoder table, in the
 * same order, typed Button instead.
 */
namespace Zalbevan.PhotoshopUxpPlugin
{
    /// <summary>
    /// Both tables are public instance fields that are not readonly, so each new instance allocates
    /// fresh arrays. Code holding an instance can replace a whole table or overwrite single
    /// entries, and such a change affects only that instance.
    /// </summary>
    public class PhotoShopDeviceControls
    {
        /// <summary>
        /// Thirty entries covering fifteen codes, all typed EncoderWithoutModifierCombo. The three
        /// brush codes (diameter, hardness, hardness firmness) and StampLawFluctuation are paired
        /// as None and Ctrl, giving eight entries. The other eleven codes are paired as Shift and
        /// Alt, giving twenty-two. For example, OpacityToSmaller appears once with Shift and once
        /// with Alt, and never with None. Adding a code here means adding both of its entries.
        /// Keeping the tail of deviceControlsButtons a mirror of this table also means adding the
        /// same pair there.
        /// </summary>
        public DeviceControl[] deviceControlsEncoders = new DeviceControl[]
        {
            new DeviceControl(DeviceControlCode.SetBrushDiameterSizeToSmaller,         DeviceControlModifier.None,  DeviceControlType.EncoderWithoutModifierCombo),
            new DeviceControl(DeviceControlCode.SetBrushDiameterSizeToSmaller,         DeviceControlModifier.Ctrl,  DeviceControlType.EncoderWithoutModifierCombo),
            new DeviceControl(DeviceControlCode.SetBrushHardnessPercentageToSmaller,   DeviceControlModifier.None,  DeviceControlType.EncoderWithoutModifierCombo),
            new DeviceControl(DeviceControlCode.SetBrushHardnessPercentageToSmaller,   DeviceControlModifier.Ctrl,  DeviceControlType.EncoderWithoutModifierCombo),
            new DeviceControl(DeviceControlCode.SetBrushHardnessFirmnessPercentageToSmaller,   DeviceControlModifier.None,  DeviceControlType.EncoderWithoutModifierCombo),
            new DeviceControl(DeviceControlCode.SetBrushHardnessFirmnessPercentageToSmaller,   DeviceControlModifier.Ctrl,  DeviceControlType.EncoderWithoutModifierCombo),
            new DeviceControl(DeviceControlCode.BrushSmoothnessToSmaller,              DeviceControlModifier.Shift, DeviceControlType.EncoderWithoutModifierCombo),
            new DeviceControl(DeviceControlCode.BrushSmoothnessToSmaller,              DeviceControlModifier.Alt,   DeviceControlType.EncoderWithoutModifierCombo),
            new DeviceControl(DeviceControlCode.OpacityToSmaller,                      DeviceControlModifier.Shift, DeviceControlType.EncoderWithoutModifierCombo),
            new DeviceControl(DeviceControlCode.OpacityToSmaller,                      DeviceControlModifier.Alt,   DeviceControlType.EncoderWithoutModifierCombo),
            new DeviceControl(DeviceControlCode.FlowAmountToSmaller,                   DeviceControlModifier.Shift, DeviceControlType.EncoderWithoutModifierCombo),
            new DeviceControl(DeviceControlCode.FlowAmountToSmaller,                   DeviceControlModifier.Alt,   DeviceControlType.EncoderWithoutModifierCombo),
            new DeviceControl(DeviceControlCode.FillAmountToSmaller,                   DeviceControlModifier.Shift, DeviceControlType.EncoderWithoutModifierCombo),
            new DeviceControl(DeviceControlCode.FillAmountToSmaller,                   DeviceControlModifier.Alt,   DeviceControlType.EncoderWithoutModifierCombo),
            new DeviceControl(DeviceControlCode.PatternOverlayScaleToSmaller,          DeviceControlModifier.Shift, DeviceControlType.EncoderWithoutModifierCombo),
            new DeviceControl(DeviceControlCode.PatternOverlayScaleToSmaller,          DeviceControlModifier.Alt,   DeviceControlType.EncoderWithoutModifierCombo),
            new DeviceControl(DeviceControlCode.MagicWandToleranceToSmaller,           DeviceControlModifier.Shift, DeviceControlType.EncoderWithoutModifierCombo),
            new DeviceControl(DeviceControlCode.MagicWandToleranceToSmaller,           DeviceControlModifier.Alt,   DeviceControlType.EncoderWithoutModifierCombo),
            new DeviceControl(DeviceControlCode.UnifyLayerVisibilityToggle,            DeviceControlModifier.Shift, DeviceControlType.EncoderWithoutModifierCombo),
            new DeviceControl(DeviceControlCode.UnifyLayerVisibilityToggle,            DeviceControlModifier.Alt,   DeviceControlType.EncoderWithoutModifierCombo),
            new DeviceControl(DeviceControlCode.UnifyLayerStyleVisibilityToggle,       DeviceControlModifier.Shift, DeviceControlType.EncoderWithoutModifierCombo),
            new DeviceControl(DeviceControlCode.UnifyLayerStyleVisibilityToggle,       DeviceControlModifier.Alt,   DeviceControlType.EncoderWithoutModifierCombo),
            new DeviceControl(DeviceControlCode.EyedropperSampleSize,                  DeviceControlModifier.Shift, DeviceControlType.EncoderWithoutModifierCombo),
            new DeviceControl(DeviceControlCode.EyedropperSampleSize,                  DeviceControlModifier.Alt,   DeviceControlType.EncoderWithoutModifierCombo),
            new DeviceControl(DeviceControlCode.ColorSamplerSampleSize,                DeviceControlModifier.Shift, DeviceControlType.EncoderWithoutModifierCombo),
            new DeviceControl(DeviceControlCode.ColorSamplerSampleSize,                DeviceControlModifier.Alt,   DeviceControlType.EncoderWithoutModifierCombo),
            new DeviceControl(DeviceControlCode.NavigatorZoom,                         DeviceControlModifier.Shift, DeviceControlType.EncoderWithoutModifierCombo),
            new DeviceControl(DeviceControlCode.NavigatorZoom,                         DeviceControlModifier.Alt,   DeviceControlType.EncoderWithoutModifierCombo),
            new DeviceControl(DeviceControlCode.StampLawFluctuation,                   DeviceControlModifier.None,  DeviceControlType.EncoderWithoutModifierCombo),
            new DeviceControl(DeviceControlCode.StampLawFluctuation,                   DeviceControlModifier.Ctrl,  DeviceControlType.EncoderWithoutModifierCombo),
        };

        /// <summary>
        /// Ninety-four entries covering forty-seven codes, all typed Button. The first thirty-two
        /// codes, ToolMove through RemoveFromMaskContentAwareFill, each appear with None and then
        /// Ctrl. The remaining thirty entries, SetBrushDiameterSizeToSmaller through
        /// StampLawFluctuation, repeat deviceControlsEncoders pair for pair, in the same order and
        /// with the same modifiers, so each of those codes exists in both tables differing only in
        /// type. Because the two tables are separate literals, editing a shared code or modifier in
        /// one leaves the other unchanged.
        /// </summary>
        public DeviceControl[] deviceControlsButtons = new DeviceControl[]
        {
            new DeviceControl(DeviceControlCode.ToolMove,                                       DeviceControlModifier.None,   DeviceControlType.Button),
            new DeviceControl(DeviceControlCode.ToolMove,                                       DeviceControlModifier.Ctrl,   DeviceControlType.Button),            new DeviceControl(DeviceControlCode.ToggleZoomCtrlSpace,                            DeviceControlModifier.None,   DeviceControlType.Button),
            new DeviceControl(DeviceControlCode.ToggleZoomCtrlSpace,                            DeviceControlModifier.Ctrl,   DeviceControlType.Button),            new DeviceControl(DeviceControlCode.ToggleGrid,                                     DeviceControlModifier.None,   DeviceControlType.Button),
            new DeviceControl(DeviceControlCode.ToggleGrid,                                     DeviceControlModifier.Ctrl,   DeviceControlType.Button),            new DeviceControl(DeviceControlCode.PreviousState,                                  DeviceControlModifier.None,   DeviceControlType.Button),
            new DeviceControl(DeviceControlCode.PreviousState,                                  DeviceControlModifier.Ctrl,   DeviceControlType.Button),            new DeviceControl(DeviceControlCode.NextState,                                      DeviceControlModifier.None,   DeviceControlType.Button),
            new DeviceControl(DeviceControlCode.NextState,                                      DeviceControlModifier.Ctrl,   DeviceControlType.Button),            new DeviceControl(DeviceControlCode.OpenExport,                                     DeviceControlModifier.None,   DeviceControlType.Button),
            new DeviceControl(DeviceControlCode.OpenExport,                                     DeviceControlModifier.Ctrl,   DeviceControlType.Button),            new DeviceControl(DeviceControlCode.DisplayImage,                                   DeviceControlModifier.None,   DeviceControlType.Button),
            new DeviceControl(DeviceControlCode.DisplayImage,                                   DeviceControlModifier.Ctrl,   DeviceControlType.Button),            new DeviceControl(DeviceControlCode.DisplayGuides,                                  DeviceControlModifier.None,   DeviceControlType.Button),
            new DeviceControl(DeviceControlCode.DisplayGuides,                                  DeviceControlModifier.Ctrl,   DeviceControlType.Button),            new DeviceControl(DeviceControlCode.DisplayPath,                                    DeviceControlModifier.None,   DeviceControlType.Button),
            new DeviceControl(DeviceControlCode.DisplayPath,                                    DeviceControlModifier.Ctrl,   DeviceControlType.Button),            new DeviceControl(DeviceControlCode.DisplaySelection,                               DeviceControlModifier.None,   DeviceControlType.Button),
            new DeviceControl(DeviceControlCode.DisplaySelection,                               DeviceControlModifier.Ctrl,   DeviceControlType.Button),            new DeviceControl(DeviceControlCode.DisplayMask,                                    DeviceControlModifier.None,   DeviceControlType.Button),
            new DeviceControl(DeviceControlCode.DisplayMask,                                    DeviceControlModifier.Ctrl,   DeviceControlType.Button),            new DeviceControl(DeviceControlCode.PressLess,                                      DeviceControlModifier.None,   DeviceControlType.Button),
            new DeviceControl(DeviceControlCode.PressLess,                                      DeviceControlModifier.Ctrl,   DeviceControlType.Button),            new DeviceControl(DeviceControlCode.UnifyStyleVisibility,                           DeviceControlModifier.None,   DeviceControlType.Button),
            new DeviceControl(DeviceControlCode.UnifyStyleVisibility,                           DeviceControlModifier.Ctrl,   DeviceControlType.Button),            new DeviceControl(DeviceControlCode.UnifyLayerVisibility,                           DeviceControlModifier.None,   DeviceControlType.Button),
            new DeviceControl(DeviceControlCode.UnifyLayerVisibility,                           DeviceControlModifier.Ctrl,   DeviceControlType.Button),            new DeviceControl(DeviceControlCode.UnifyLayerStyleVisibility,                      DeviceControlModifier.None,   DeviceControlType.Button),
            new DeviceControl(DeviceControlCode.UnifyLayerStyleVisibility,                      DeviceControlModifier.Ctrl,   DeviceControlType.Button),            new DeviceControl(DeviceControlCode.ShowHideSelectedLayerStyle,                     DeviceControlModifier.None,   DeviceControlType.Button),
            new DeviceControl(DeviceControlCode.ShowHideSelectedLayerStyle,                     DeviceControlModifier.Ctrl,   DeviceControlType.Button),            new DeviceControl(DeviceControlCode.ShowHideSelectedLayerMasks,                     DeviceControlModifier.None,   DeviceControlType.Button),
            new DeviceControl(DeviceControlCode.ShowHideSelectedLayerMasks,                     DeviceControlModifier.Ctrl,   DeviceControlType.Button),            new DeviceControl(DeviceControlCode.NextStyle,                                      DeviceControlModifier.None,   DeviceControlType.Button),
            new DeviceControl(DeviceControlCode.NextStyle,                                      DeviceControlModifier.Ctrl,   DeviceControlType.Button),            new DeviceControl(DeviceControlCode.PatternOverlayNext,                             DeviceControlModifier.None,   DeviceControlType.Button),
            new DeviceControl(DeviceControlCode.PatternOverlayNext,                             DeviceControlModifier.Ctrl,   DeviceControlType.Button),            new DeviceControl(DeviceControlCode.FilterPresets,                                  DeviceControlModifier.None,   DeviceControlType.Button),
            new DeviceControl(DeviceControlCode.FilterPresets,                                  DeviceControlModifier.Ctrl,   DeviceControlType.Button),            new DeviceControl(DeviceControlCode.FullScreenMode,                                 DeviceControlModifier.None,   DeviceControlType.Button),
            new DeviceControl(DeviceControlCode.FullScreenMode,                                 DeviceControlModifier.Ctrl,   DeviceControlType.Button),            new DeviceControl(DeviceControlCode.ContentAwareFill,                               DeviceControlModifier.None,   DeviceControlType.Button),
            new DeviceControl(DeviceControlCode.ContentAwareFill,                               DeviceControlModifier.Ctrl,   DeviceControlType.Button),            new DeviceControl(DeviceControlCode.IgnorePerspective,                              DeviceControlModifier.None,   DeviceControlType.Button),
            new DeviceControl(DeviceControlCode.IgnorePerspective,                              DeviceControlModifier.Ctrl,   DeviceControlType.Button),            new DeviceControl(DeviceControlCode.Invert,                                         DeviceControlModifier.None,   DeviceControlType.Button),
            new DeviceControl(DeviceControlCode.Invert,                                         DeviceControlModifier.Ctrl,   DeviceControlType.Button),            new DeviceControl(DeviceControlCode.Deselect,                                       DeviceControlModifier.None,   DeviceControlType.Button),
            new DeviceControl(DeviceControlCode.Deselect,                                       DeviceControlModifier.Ctrl,   DeviceControlType.Button),            new DeviceControl(DeviceControlCode.StampSampleAll,                                 DeviceControlModifier.None,  DeviceControlType.Button),
            new DeviceControl(DeviceControlCode.StampSampleAll,                                 DeviceControlModifier.Ctrl,   DeviceControlType.Button),
            new DeviceControl(DeviceControlCode.ContentAwareScale,                              DeviceControlModifier.None,   DeviceControlType.Button),
            new DeviceControl(DeviceControlCode.ContentAwareScale,                              DeviceControlModifier.Ctrl,   DeviceControlType.Button),
            new DeviceControl(DeviceControlCode.HueSaturation,                                  DeviceControlModifier.None,   DeviceControlType.Button),
            new DeviceControl(DeviceControlCode.HueSaturation,                                  DeviceControlModifier.Ctrl,   DeviceControlType.Button),
            new DeviceControl(DeviceControlCode.Puppet,                                         DeviceControlModifier.None,   DeviceControlType.Button),
            new DeviceControl(DeviceControlCode.Puppet,                                         DeviceControlModifier.Ctrl,   DeviceControlType.Button),
            new DeviceControl(DeviceControlCode.Persevere,                                      DeviceControlModifier.None,   DeviceControlType.Button),
            new DeviceControl(DeviceControlCode.Persevere,                                      DeviceControlModifier.Ctrl,   DeviceControlType.Button),
            new DeviceControl(DeviceControlCode.AddToMaskContentAwareFill,                      DeviceControlModifier.None,   DeviceControlType.Button),
            new DeviceControl(DeviceControlCode.AddToMaskContentAwareFill,                      DeviceControlModifier.Ctrl,   DeviceControlType.Button),
            new DeviceControl(DeviceControlCode.RemoveFromMaskContentAwareFill,                 DeviceControlModifier.None,   DeviceControlType.Button),
            new DeviceControl(DeviceControlCode.RemoveFromMaskContentAwareFill,                 DeviceControlModifier.Ctrl,   DeviceControlType.Button),
            new DeviceControl(DeviceControlCode.SetBrushDiameterSizeToSmaller,                  DeviceControlModifier.None,   DeviceControlType.Button),
            new DeviceControl(DeviceControlCode.SetBrushDiameterSizeToSmaller,                  DeviceControlModifier.Ctrl,   DeviceControlType.Button),
            new DeviceControl(DeviceControlCode.SetBrushHardnessPercentageToSmaller,            DeviceControlModifier.None,   DeviceControlType.Button),
            new DeviceControl(DeviceControlCode.SetBrushHardnessPercentageToSmaller,            DeviceControlModifier.Ctrl,   DeviceControlType.Button),
            new DeviceControl(DeviceControlCode.SetBrushHardnessFirmnessPercentageToSmaller,    DeviceControlModifier.None,   DeviceControlType.Button),
            new DeviceControl(DeviceControlCode.SetBrushHardnessFirmnessPercentageToSmaller,    DeviceControlModifier.Ctrl,   DeviceControlType.Button),
            new DeviceControl(DeviceControlCode.BrushSmoothnessToSmaller,                       DeviceControlModifier.Shift,  DeviceControlType.Button),
            new DeviceControl(DeviceControlCode.BrushSmoothnessToSmaller,                       DeviceControlModifier.Alt,    DeviceControlType.Button),
            new DeviceControl(DeviceControlCode.OpacityToSmaller,                               DeviceControlModifier.Shift,  DeviceControlType.Button),
            new DeviceControl(DeviceControlCode.OpacityToSmaller,                               DeviceControlModifier.Alt,    DeviceControlType.Button),
            new DeviceControl(DeviceControlCode.FlowAmountToSmaller,                            DeviceControlModifier.Shift,  DeviceControlType.Button),
            new DeviceControl(DeviceControlCode.FlowAmountToSmaller,                            DeviceControlModifier.Alt,    DeviceControlType.Button),
            new DeviceControl(DeviceControlCode.FillAmountToSmaller,                            DeviceControlModifier.Shift,  DeviceControlType.Button),
            new DeviceControl(DeviceControlCode.FillAmountToSmaller,                            DeviceControlModifier.Alt,    DeviceControlType.Button),
            new DeviceControl(DeviceControlCode.PatternOverlayScaleToSmaller,                   DeviceControlModifier.Shift,  DeviceControlType.Button),
            new DeviceControl(DeviceControlCode.PatternOverlayScaleToSmaller,                   DeviceControlModifier.Alt,    DeviceControlType.Button),
            new DeviceControl(DeviceControlCode.MagicWandToleranceToSmaller,                    DeviceControlModifier.Shift,  DeviceControlType.Button),
            new DeviceControl(DeviceControlCode.MagicWandToleranceToSmaller,                    DeviceControlModifier.Alt,    DeviceControlType.Button),
            new DeviceControl(DeviceControlCode.UnifyLayerVisibilityToggle,                     DeviceControlModifier.Shift,  DeviceControlType.Button),
            new DeviceControl(DeviceControlCode.UnifyLayerVisibilityToggle,                     DeviceControlModifier.Alt,    DeviceControlType.Button),
            new DeviceControl(DeviceControlCode.UnifyLayerStyleVisibilityToggle,                DeviceControlModifier.Shift,  DeviceControlType.Button),
            new DeviceControl(DeviceControlCode.UnifyLayerStyleVisibilityToggle,                DeviceControlModifier.Alt,    DeviceControlType.Button),
            new DeviceControl(DeviceControlCode.EyedropperSampleSize,                           DeviceControlModifier.Shift,  DeviceControlType.Button),
            new DeviceControl(DeviceControlCode.EyedropperSampleSize,                           DeviceControlModifier.Alt,    DeviceControlType.Button),
            new DeviceControl(DeviceControlCode.ColorSamplerSampleSize,                         DeviceControlModifier.Shift,  DeviceControlType.Button),
            new DeviceControl(DeviceControlCode.ColorSamplerSampleSize,                         DeviceControlModifier.Alt,    DeviceControlType.Button),
            new DeviceControl(DeviceControlCode.NavigatorZoom,                                  DeviceControlModifier.Shift,  DeviceControlType.Button),
            new DeviceControl(DeviceControlCode.NavigatorZoom,                                  DeviceControlModifier.Alt,    DeviceControlType.Button),
            new DeviceControl(DeviceControlCode.StampLawFluctuation,                            DeviceControlModifier.None,   DeviceControlType.Button),
            new DeviceControl(DeviceControlCode.StampLawFluctuation,                            DeviceControlModifier.Ctrl,   DeviceControlType.Button),
        };

    }

}
