/*
 * Builds the actions that a console shows for the layer currently selected in Photoshop, and
 * forwards button presses and dial turns on those actions back to Photoshop. UpdateActions turns
 * incoming layer info into a dictionary of message ids and display names. The entries are chosen
 * by layer kind, adjustment name, smart object filters and masks. The two action lists are rebuilt
 * only when that dictionary actually changes. The framework then reads those lists through
 * GetActions, takes display names from the same dictionary, and calls RunCommand or
 * ApplyAdjustment, which split a parameter into a message id and a state before calling the
 * plugin.
 */
namespace Zalbevan.PhotoshopUxpPlugin
{
    using System;
    using System.Collections.Generic;

    //This class provides groups of dynamic actions related to currently selected layer in Photoshop

    public class LayerDynamicAdjustments :  PluginDynamicEncoderPage
    {

        // Holds list of all command actions to run Photoshop commands
        private readonly List<String> _commandActionNames = new List<String>();

        // Holds list of all command actions for dial turning to adjust values
        private readonly List<String> _adjustmentValueActionNames = new List<String>();

        // Holds layer related commands. Key is the message id, Value is the displayed name
        private Dictionary<String, String> _layerCommands = new Dictionary<String, String>();

        // Message identifying the currently selected layer has user mask for pixel layers
        private const String HasParameter = "hasParameter";


        // Initialize Dynamic Encoder Page for layer adjustments
        public LayerDynamicAdjustments() : base( "Layer", "Adjust layers in Photoshop" )
        {
        }

        // Update action list based on layer info received from Photoshop
        public void UpdateActions(LayerInfo layerInfo)
        {
            // Update the list of layer commands based on the layer information
            var layerCommands = ListActionsFromLayerInfo(layerInfo);

            // Skips all work when the recomputed commands equal the current ones, so repeated
            // layer info for an unchanged layer does not raise OnActionsChanged or make the
            // console refresh.
            if (PsHelpers.DictionaryEqual(layerCommands, _layerCommands))
            {
                return;
            }

            // The dictionary is replaced before the lists are rebuilt, so the keys that the
            // display-name lookups use match the keys the new action names are built from.
            _layerCommands = layerCommands;

            // Recreate the action lists
            _commandActionNames.Clear();
            // GetActions returns these same list instances, which are readonly fields, so they are
            // cleared and refilled in place rather than swapped for new lists.
            _adjustmentValueActionNames.Clear();
            // Each key adds one entry to each list, in dictionary enumeration order, so the two
            // lists always have the same length and line up index by index.
            foreach (var kv in _layerCommands)
            {
                // The command string serves button actions and the adjustment string serves dial
                // actions, and both are built from the same message id.
                _commandActionNames.Add(CreateCommandString(kv.Key));
                _adjustmentValueActionNames.Add(CreateAdjustmentString(kv.Key));
            }

            // Tell the framework that the actions have changed
            this.OnActionsChanged();
        }


        //=======================================================
        // OVERRIDES
        //=======================================================

        //@Override
        protected override IEnumerable<String> GetActions(DeviceControlActionType controlActionType)
        {
            // The framework calls this method to get the
            // list of the action parameters to display
            // on the console
            return controlActionType switch
            {
                DeviceControlActionType.DialRotate => _adjustmentValueActionNames,// All dyn. adj. as dial adj. action
                _ => _commandActionNames
            };
        }

        //@Override
        protected override void RunCommand(String actionParameter)
        {
            // The framework calls this method when the
            // device control sends a message
            // associated with one of the command action parameters

            (var messageID, var updatedState) = parseMessageID(actionParameter);

            // The mask-toggle id is the only one handled specially; every other parsed id goes
            // down the generic adjustment path below.
            switch (messageID)
            {
                // Layer has user mask, and turning user mask ON and OFF
                case HasParameter:
                    // Identified that the layer has user mask and tell Photoshop to toggle mask state
                    Plugin.RunCommand(CommandIdentifiers.ToggleMaskEnabled, updatedState);
                    break;

                // A button press on an ordinary id is sent as an adjustment with a difference of
                // 0, together with the state parsed from the parameter, which is empty when the
                // parameter had no layer command prefix.
                default:
                    // Send a generic command to Photoshop to run a command locally or pass to the plugin
                    Plugin.ApplyAdjustment(messageID, updatedState, 0);
                    break;
            }
        }

        //@Override
        protected override void ApplyAdjustment(String actionParameter, Int32 diff)
        {
            // The framework calls this method to apply
            // the dial adjustment
            (var messageID, var updatedState) = parseMessageID(actionParameter);
            // Send a generic command to Photoshop
            Plugin.ApplyAdjustment(messageID, updatedState, diff);

        }

        //@Override
        protected override String GetCommandDisplayName(String actionParameter, PluginImageSize imageSize)
        {
            // The framework calls this method to
            // get the display name.
            return "" + _layerCommands[actionParameter] ;
        }

        //@Override
        protected override String GetAdjustmentDisplayName(string actionParameter, PluginImageSize imageSize  )
        {
            // Indexes the dictionary directly, as the command display name does, so a parameter
            // that is not a current key throws KeyNotFoundException instead of falling back to a
            // default name.
            return _layerCommands[actionParameter];
        }

        //=======================================================
        // PRIVATE
        //=======================================================

        // Determines what commands is available for the layer
        private static Dictionary<String, String> ListActionsFromLayerInfo(LayerInfo layerInfo)
        {
            // Starts empty, so a null layer info returns no actions at all, and UpdateActions then
            // empties both lists unless they were already empty.
            var commands = new Dictionary<String, String>();

            if (layerInfo == null)
            {
                return commands;
            }

            // Determine potential actions based on layer type
            switch (layerInfo.LayerKind)
            {
                // Pixel layers get only the six shared basic layer adjustments here, plus any mask
                // commands added after the switch.
                case LayerKind.Pixel:
                    commands.AddRange(BasicLayerAdjustments());
                    break;
                case LayerKind.Adjustment:
                    // Adjustment layers get a set chosen purely by the adjustment's name; a name
                    // that is not listed there contributes nothing.
                    commands.AddRange(ListActionsFromAdjustmentLayerKind(layerInfo.Adjustment!));
                    break;
                case LayerKind.Text:
                    // Text layers combine the basic layer adjustments with the eight text-specific
                    // entries that follow.
                    commands.AddRange(BasicLayerAdjustments());
                    commands.AddRange( new Dictionary<String, String>
                    {
                        { "LineHeight", "Text: Line Height"},
                        { "Tracking", "Text: Tracking"},
                        { "Kerning", "Text: Kerning"},
                        { "BaseLineShift", "Text: Baseline Shift"},
                        { "FillOpacity", "Text: Fill Opacity" },
                        { "TextSizeInPt", "Text: Size" },
                        { "FontSize", "Text: Size in Scene" },
                        { "LeadingInPt", "Text: Leading" }
                    });
                    break;
                case LayerKind.Vector:
                    // Vector layers reuse the adjustment-name set from their Adjustment info,
                    // followed by the fourteen vector shape and stroke entries.
                    commands.AddRange(ListActionsFromAdjustmentLayerKind(layerInfo.Adjustment!));
                    commands.AddRange(new Dictionary<String, String>
                    {
                        { "Size", "Vector: Stroke Weight" },
                        { "ShapeOpacity", "Vector: Shape Opacity" },
                        { "CornerRadiusTopLeft", "Vector: Corner Radius TL" },
                        { "CornerRadiusTopRight", "Vector: Corner Radius TR"},
                        { "CornerRadiusBottomLeft", "Vector: Corner Radius BL" },
                        { "CornerRadiusBottomRight", "Vector: Corner Radius BR"},
                        { "RotationOfRect", "Vector: Rotation" },
                        { "StrokeForegroundOpacity", "Vector: Stroke Opacity" },
                        { "OffsetX", "Vector: Offset X"},
                        { "OffsetY", "Vector: Offset Y"},
                        { "Opacity", "Vector: Opacity"},
                        { "StrokeOpacity", "Vector: Stroke Opacity"},
                        { "FeatherRadius", "Vector: Feather Radius"},
                        { "FillOpacity", "Vector: Fill Opacity"}
                    });
                    break;
                case LayerKind.SmartObject:
                    // Smart objects get one entry per recognised filter, followed by the basic
                    // layer adjustments.
                    commands.AddRange(ListActionsFromSmartObjectKind(layerInfo.SmartObjectDetails!));
                    break;
                case LayerKind.Group:
                    // Artboard groups take the art board set and break inside this block, so they
                    // never receive the vector-mask group set below; the vector mask commands
                    // after the switch still apply to them.
                    if (layerInfo.ArtboardEnabled)
                    {
                        commands.AddRange(new Dictionary<String, String>
                        {
                            { "OffsetRight", "Art Board: Shift Right"},
                            { "OffsetDown", "Art Board: Shift Down"},
                            { "CreateFromArtBoard", "Art Board: Create Document"},
                            { "HeightInPercent", "Art Board: Scale Height"},
                            { "WidthInPercent", "Art Board: Scale Width"},
                            { "ResizeHeight", "Art Board: Resize Height"},
                            { "OffsetLeft", "Art Board: Shift Left"},
                            { "OffsetUp", "Art Board: Shift Up"}
                        });
                        break;
                    }
                    // A group that is not an artboard gets the nine vector mask entries only when
                    // it has a vector mask; a plain group adds nothing in this switch.
                    if (layerInfo.HasVectorMask)
                    {
                        commands.AddRange(new Dictionary<String, String>
                        {
                            { "OffsetRight" ,"Vector Mask: Offset Right"},
                            { "OffsetDown","Vector Mask: Offset Down"},
                            { "CreateFromArtBoard","Vector Mask: Create New Doc From Mask"},
                            { "HeightInPercent", "Vector Mask: Scale Height"},
                            { "WidthInPercent", "Vector Mask: Scale Width"},
                            { "CreateContentLayer", "Vector Mask: Create Content Layer"},
                            { "Opacity", "Vector Mask: Opacity"},
                            { "OffsetLeft", "Vector Mask: Offset Left"},
                            { "OffsetUp", "Vector Mask: Offset Up"}
                        });
                    }
                    break;
                case LayerKind.SolidColor:
                    // Solid colour layers get three entries and never receive the basic layer
                    // adjustments.
                    commands.AddRange(new Dictionary<String, String>
                    {
                        { "FeatherRadius", "Solid Color: Feather Radius"},
                        { "Opacity", "Solid Color: Opacity"},
                        { "FillOpacity", "Solid Color: Fill Opacity"}
                    });
                    break;
                // These kinds add nothing in the switch and log no warning, but mask commands
                // after the switch can still give them entries.
                case LayerKind.Any:
                case LayerKind.Video:
                case LayerKind.ThreeD:
                case LayerKind.Gradient:
                case LayerKind.Pattern:
                case LayerKind.Background:
                case LayerKind.GroupEnd:
                    break;
                // Any other kind value is logged as a warning through Tracer and adds nothing.
                default:
                    Tracer.Warning($"Layer Kind not supported: {layerInfo.LayerKind}");
                    break;
            }

            // Mask related commands
            if (layerInfo.HasUserMask)
            { 
                // Mask commands are added after the switch for every layer kind, including kinds
                // that add nothing above, so a Background layer with a user mask ends up with just
                // the two mask entries.
                commands.AddRange(AddMaskCommands());
            }
            if (layerInfo.HasVectorMask)
            {
                // For a non-artboard group with a vector mask, this adds two entries on top of the
                // nine group entries, giving 11 when there is no user mask.
                commands.AddRange(AddVectorMaskCommands());
            }


            return commands;
        }

        // Base command and dial actions for any layer
        private static Dictionary<String, String> BasicLayerAdjustments()
        {
            // These six keys are shared by pixel, text and smart object layers, and each key is
            // also the message id that is later sent to Photoshop.
            return new Dictionary<String, String>
                {
                    { "Opacity", "Layer: Opacity" },
                    { "FillOpacity", "Layer Fill: Opacity" },
                    { "BlendMode", "Layer: Next Blend Mode" },
                    { "FeatherRadius", "Layer Selection: Feather Radius" },
                    { "ExtraData", "Dev: ExtraData" },
                    { "Strength", "Layer: Strength" }
                }; 
        }
        // Associated command and dial actions for adjustment layer and Vector layers
        private static Dictionary<String, String> ListActionsFromAdjustmentLayerKind(AdjustmentInfo adjustment)
        {
            // The name must match exactly, including case and spacing, and any name not listed
            // falls through to the empty default.
            switch (adjustment.Name)
            {
                case "Exposure":
                    return new Dictionary<String, String>
                    {
                        { "Exposure", "Exposure: Exposure"},
                        { "Offset", "Exposure: Offset"},
                        { "GammaCorrection", "Exposure: Gamma Correction"}
                    };
                case "Vibrance":
                    return new Dictionary<String, String>
                    {
                        { "Vibrance", "Vibrance: Vibrance"},
                        { "VibranceSaturation", "Vibrance: Saturation"}
                    };
                case "Brightness":
                    return new Dictionary<String, String>
                    {
                        { "Contrast", "Brightness: Contrast"},
                        { "Brightness", "Brightness: Brightness"}
                    };
                case "Hue/Saturation":
                    var hueSaturationDict = new Dictionary<String, String>
                    {
                        { "Hue", "Hue/Sat: Hue"},
                        { "Saturation", "Hue/Sat: Saturation"},
                        { "Lightness","Hue/Sat: Lightness"}
                    };
                    // Besides the three master values, six numbered ranges add seven keys each, so
                    // the set holds 3 + 6 × 7 = 45 entries; for i = 2 the key "Adjustment;2;Hue"
                    // is shown as "Hue/Sat Range 2: Hue".
                    for (Int32 i = 1; i <= 6; i++)
                    {
                        String key = $"Adjustment;{i};";
                        String channel = $"Hue/Sat Range {i}";
                        hueSaturationDict.Add(key + "Hue", channel + ": Hue");
                        hueSaturationDict.Add(key + "Saturation", channel + ": Saturation");
                        hueSaturationDict.Add(key + "Lightness", channel + ": Lightness");
                        hueSaturationDict.Add(key + "BeginRamp", channel + ": Begin Ramp");
                        hueSaturationDict.Add(key + "BeginSustain", channel + ": Begin Sustain");
                        hueSaturationDict.Add(key + "EndSustain", channel + ": End Sustain");
                        hueSaturationDict.Add(key + "EndRamp", channel + ": End Ramp");
                    }
                    return hueSaturationDict;

                case "Posterize":
                    return new Dictionary<String, String>
                    {
                        { "Levels", "Posterize: Levels"}
                    };

                case "Black & White":
                    return new Dictionary<String, String>
                    {
                        { "Reds", "Black & White: Reds"},
                        { "Yellows", "Black & White: Yellows"},
                        { "Greens", "Black & White: Greens"},
                        { "Cyans", "Black & White: Cyans"},
                        { "Blues", "Black & White: Blues"},
                        { "Magentas", "Black & White: Magentas"}
                    };

                case "Color Balance":
                    return new Dictionary<String, String>
                    {
                        { "ShadowsCyanRed", "Color Balance: Shadows Cyan/Red"},
                        { "ShadowsMagentaGreen", "Color Balance: Shadows Magenta/Green"},
                        { "ShadowsYellowBlue", "Color Balance: Shadows Yellow/Blue"},
                        { "MidtonesCyanRed", "Color Balance: Midtones Cyan/Red"},
                        { "MidtonesMagentaGreen", "Color Balance: Midtones Magenta/Green"},
                        { "MidtonesYellowBlue", "Color Balance: Midtones Yellow/Blue"},
                        { "HighlightsCyanRed", "Color Balance: Highlights Cyan/Red"},
                        { "HighlightsMagentaGreen", "Color Balance: Highlights Magenta/Green"},
                        { "HighlightsYellowBlue", "Color Balance: Highlights Yellow/Blue"}
                    };

                case "Channel Mixer":
                    return new Dictionary<String, String>
                    {
                        { "RedOutputRed", "Channel Mixer: Red Output Red"},
                        { "RedOutputGreen", "Channel Mixer: Red Output Green"},
                        { "RedOutputBlue", "Channel Mixer: Red Output Blue"},
                        { "RedOutputConstant", "Channel Mixer: Red Output Constant"},
                        { "GreenOutputRed", "Channel Mixer: Green Output Red"},
                        { "GreenOutputGreen", "Channel Mixer: Green Output Green"},
                        { "GreenOutputBlue", "Channel Mixer: Green Output Blue"},
                        { "GreenOutputConstant", "Channel Mixer: Green Output Constant"},
                        { "BlueOutputRed", "Channel Mixer: Blue Output Red"},
                        { "BlueOutputGreen", "Channel Mixer: Blue Output Green"},
                        { "BlueOutputBlue", "Channel Mixer: Blue Output Blue"},
                        { "BlueOutputConstant", "Channel Mixer: Blue Output Constant"}
                    };

                case "Photo Filter":
                    return new Dictionary<String, String>
                    {
                        { "Density", "Photo Filter: Density"},
                        { "FilterHue", "Photo Filter: Hue"},
                        { "FilterSaturation", "Photo Filter: Saturation"},
                        { "FilterBrightness", "Photo Filter: Brightness"}
                    };

                // Only the exact name "Threshold Classname" selects the single Level entry.
                case "Threshold Classname":
                    return new Dictionary<String, String>
                    {
                        { "Level", "Threshold: Level"}
                    };

                case "Selective Color":
                    return new Dictionary<String, String>
                    {
                        { "RedsCyan", "Selective Color: Reds Cyan"},
                        { "RedsMagenta", "Selective Color: Reds Magenta"},
                        { "RedsYellow", "Selective Color: Reds Yellow"},
                        { "RedsBlack", "Selective Color: Reds Black"},
                        { "YellowsCyan", "Selective Color: Yellows Cyan"},
                        { "YellowsMagenta", "Selective Color: Yellows Magenta"},
                        { "YellowsYellow", "Selective Color: Yellows Yellow"},
                        { "YellowsBlack", "Selective Color: Yellows Black"},
                        { "GreensCyan", "Selective Color: Greens Cyan"},
                        { "GreensMagenta", "Selective Color: Greens Magenta"},
                        { "GreensYellow", "Selective Color: Greens Yellow"},
                        { "GreensBlack", "Selective Color: Greens Black"},
                        { "CyansCyan", "Selective Color: Cyans Cyan"},
                        { "CyansMagenta", "Selective Color: Cyans Magenta"},
                        { "CyansYellow", "Selective Color: Cyans Yellow"},
                        { "CyansBlack", "Selective Color: Cyans Black"},
                        { "BluesCyan", "Selective Color: Blues Cyan"},
                        { "BluesMagenta", "Selective Color: Blues Magenta"},
                        { "BluesYellow", "Selective Color: Blues Yellow"},
                        { "BluesBlack", "Selective Color: Blues Black"},
                        { "MagentasCyan", "Selective Color: Magentas Cyan"},
                        { "MagentasMagenta", "Selective Color: Magentas Magenta"},
                        { "MagentasYellow", "Selective Color: Magentas Yellow"},
                        { "MagentasBlack", "Selective Color: Magentas Black"},
                        { "WhitesCyan", "Selective Color: Whites Cyan"},
                        { "WhitesMagenta", "Selective Color: Whites Magenta"},
                        { "WhitesYellow", "Selective Color: Whites Yellow"},
                        { "WhitesBlack", "Selective Color: Whites Black"},
                        { "NeutralsCyan", "Selective Color: Neutrals Cyan"},
                        { "NeutralsMagenta", "Selective Color: Neutrals Magenta"},
                        { "NeutralsYellow", "Selective Color: Neutrals Yellow"},
                        { "NeutralsBlack", "Selective Color: Neutrals Black"},
                        { "BlacksCyan", "Selective Color: Blacks Cyan"},
                        { "BlacksMagenta", "Selective Color: Blacks Magenta"},
                        { "BlacksYellow", "Selective Color: Blacks Yellow"},
                        { "BlacksBlack", "Selective Color: Blacks Black"}
                    };

                case "Levels":
                    // The second floor and ceiling keys are shown as the output range, while the
                    // first pair and Gamma are shown as input values.
                    return new Dictionary<String, String>
                    {
                        { "InputFloor", "Levels: Input Floor"},
                        { "InputCeiling", "Levels: Input Ceiling"},
                        { "Gamma", "Levels: Input Gamma"},
                        { "InputFloor2", "Levels: Output Floor"},
                        { "InputCeiling2", "Levels: Output Ceiling"},
                    };
                case "Gradient Map":
                    // The gradient entries are built from JSON in Details, so a null or empty
                    // string returns an empty dictionary.
                    if (!String.IsNullOrEmpty(adjustment.Details))
                    {
                        var gradientMapAdjustmentDetails = JsonHelpers.DeserializeObject<GradientMapAdjustmentDetails>(adjustment.Details);
                        // Any gradient form other than the noise identifier is treated as a
                        // colour-stop gradient; the noise form gets the fixed noise list instead.
                        if (gradientMapAdjustmentDetails.GradientForm != AdjustmentIdentifiers.GradMapNoise)
                        {
                            return ListActionsFromGradientColorsDetails(gradientMapAdjustmentDetails);
                        }
                        return ListActionsFromGradientMapNoiseDetails();

                    }
                    return new Dictionary<String, String>();

                case "Curves":
                    // Curves also depend on JSON details, and a null or empty string yields no
                    // entries.
                    if (String.IsNullOrEmpty(adjustment.Details))
                    {
                        return new Dictionary<String, String>();
                    }

                    // The JSON holds an array with one element per channel, and
                    // ListActionsFromCurvesDetails uses each element's position in the array as
                    // part of its keys.
                    var curvesAdjustmentDetails = JsonHelpers.DeserializeObject<CurvesAdjustmentDetails[]>(adjustment.Details);
                    return ListActionsFromCurvesDetails(curvesAdjustmentDetails);


                default:
                    return new Dictionary<String, String>();
            }

        }

        // Associated command and dial actions for gradients and noise maps
        private static Dictionary<String, String> ListActionsFromGradientColorsDetails(GradientMapAdjustmentDetails gradientMapAdjustmentDetails)
        {
            // Reverse is always the first entry and is present even when there are no colour or
            // opacity stops.
            var dict = new Dictionary<String, String>
            { { "Reverse", "Gradient Map: Reverse Order" } };

            // Each colour stop adds red, green, blue and location entries, and their labels are
            // numbered from 1.
            for (var i = 0; i < gradientMapAdjustmentDetails.ColorsCount; i++)
            {
                // The key joins the gradient map identifier with the zero-based stop index, so
                // colour and opacity entries for the same index share a prefix and differ only by
                // suffix.
                String key = $"{AdjustmentIdentifiers.GradientMap};{i};";
                dict.Add(key + "Red", "Gradient Color: Red " + (i + 1));
                dict.Add(key + "Green", "Gradient Color: Green " + (i + 1));
                dict.Add(key + "Blue", "Gradient Color: Blue " + (i + 1));
                dict.Add(key + "Location", "Gradient Color: Color Location " + (i + 1));

                // Stop 0 gets no midpoint, and later stops label their midpoint with the
                // zero-based i; with ColorsCount 3 this gives Midpoint 1 and Midpoint 2, for 1 + 3
                // × 4 + 2 = 15 entries in total.
                if (i > 0)
                {
                    dict.Add(key + "Midpoint", "Gradient Color: Midpoint " + i);
                }                
            }

            // Opacity stops follow the same pattern with their own count, so a TransparencyCount
            // of 2 adds 2 × 2 + 1 = 5 entries.
            for (var index = 0; index < gradientMapAdjustmentDetails.TransparencyCount; index++)
            {
                String key = $"{AdjustmentIdentifiers.GradientMap};{index};";
                dict.Add(key + "Opacity", "Gradient Opacity: Opacity " + (index + 1));
                dict.Add(key + "OpacityLocation", "Gradient Opacity: Opacity Location " + (index + 1));
                if (index > 0)
                {
                    dict.Add(key + "OpacityMidpoint", "Gradient Opacity: Midpoint " + index);
                }
            }
            return dict;
        }

        /// <summary>
        /// Returns a fixed list of seven noise gradient settings; the gradient details are not
        /// needed for this form.
        /// </summary>
        private static Dictionary<String, String> ListActionsFromGradientMapNoiseDetails()
        {
            return new Dictionary<String, String>
            {
                { "RoughnessFactor", "Noise Gradient: Roughness"},
                { "Saturation", "Noise Gradient: Saturation"},
                { "Randomness", "Noise Gradient: Randomness"},
                { "ColorModel", "Noise Gradient: Color Model"},
                { "RestrictColors", "Noise Gradient: Restrict Colors"},
                { "AddTransparency", "Noise Gradient: Add Transparency"},
                { "Lightness", "Noise Gradient: Lightness"}
            };
        }

        // Associated command and dial actions for curve layer adjustment

        private static Dictionary<String, String> ListActionsFromCurvesDetails(CurvesAdjustmentDetails[] curvesAdjustmentDetails)
        {
            
            // An empty details array, or channels with no points, leaves this empty.
            var returnDictionary = new Dictionary<String, String>();


            for (var i = 0; i < curvesAdjustmentDetails.Length; i++)
            {
                var adjustmentDetails = curvesAdjustmentDetails[i];

                // Only Blue, Green, Red and RGB get a label prefix; any other channel name gives
                // labels with no channel part, for example "Shift Y at Point 1".
                var channelCommand = adjustmentDetails.Channel switch
                {
                    "Blue" => "Curves: Blue Channel ",
                    "Green" => "Curves: Green Channel ",
                    "Red" => "Curves: Red Channel ",
                    "RGB" => "Curves: RGB Channel ",
                    _ => String.Empty
                }; 

                // Each point adds a Y entry and an X entry, keyed by channel position and point
                // position; two channels of three points each give 12 entries.
                for (var j = 0; j < adjustmentDetails.Curves.Length; j++)
                {
                    // For example, i = 1 and j = 2 give the curves identifier followed by ";1;2;",
                    // and the X label for that point reads "Shift X at Point 3".
                    String key = $"{AdjustmentIdentifiers.Curves};{i};{j};";
                    returnDictionary.Add(key + "Y", $"{channelCommand}Shift Y at Point {j + 1}");
                    returnDictionary.Add(key + "X", $"{channelCommand}Shift X at Point {j + 1}");
                }
            }
            return returnDictionary;
        }

        // Associated command and dial actions for layer masks
        private static Dictionary<string, string> AddMaskCommands()
        {
            // The HasParameter key is the one that RunCommand routes to ToggleMaskEnabled, while
            // CreateVectorMask goes to the generic adjustment call.
            return new Dictionary<String, String>
            {
                { HasParameter, "Mask: Toggle Mask Enabled" },
                { "CreateVectorMask", "Mask: Create Vector Mask From Selection"}
            };
        }

        // Associated command and dial actions for layer vector masks
        private static Dictionary<String, String> AddVectorMaskCommands()
        {
            // These two entries are added for any layer that reports a vector mask, whatever its
            // kind.
            return new Dictionary<String, String>
            {
                { "CreateUserMask", "Vector Mask: From Current Layer" },
                { "DeleteMask", "Vector Mask: Delete" },
            };
        }

        // Associated command and dial actions for Smart Object
        private static Dictionary<String, String> ListActionsFromSmartObjectKind(SmartObjectDetails smartObjectDetails)
        {
            var dict = new Dictionary<String, String>();

            // Walks the filters from last to first, so entries are added in reverse filter order,
            // but each key keeps the filter's original index; the filter at index 2 gets
            // "Adjustment;Filter2;Filter".
            for (var index = smartObjectDetails.Filters.Length - 1; index >= 0; index--)
            {
                var filter = smartObjectDetails.Filters[index];

                // Only these four filter names produce an entry, and any other filter is skipped
                // without a warning.
                switch (filter.Name)
                {
                    case "Color Curves":
                    case "Levels":
                    case "Curves":
                    case "Hue/Sat":
                        // Trailing colons are trimmed from the filter's display name before it is
                        // used as the label.
                        dict.Add("Adjustment;Filter" + index + ";Filter", filter.DisplayName.TrimEnd(':'));
                        break;
                }
            }

            // The basic layer adjustments come after the filter entries, so a smart object with no
            // matching filters gets just those six.
            dict.AddRange(BasicLayerAdjustments());

            return dict;
        }


        // Layer commands are prefixed with LayerCommand to indicate they are not equivalent to Photoshop commands
        // Dial commands are equivalent to Photoshop commands
        private static (String messageID, String state) parseMessageID(String? actionParameter)
        {
            // A parameter without the layer command prefix passes through unchanged as the message
            // id and keeps an empty state.
            string updatedState = String.Empty;
            if (actionParameter.StartsWith(CommandIdentifiers.LayerCommand))
            {
                // Empty fields are dropped before indexing; field 1 becomes the message id and
                // field 2 the state, so fewer than three fields throws IndexOutOfRangeException.
                var components = actionParameter.Split( CommandIdentifiers.SplitChar, StringSplitOptions.RemoveEmptyEntries);
                updatedState = components[2];
                actionParameter = components[1];
            }

            // For a prefixed parameter whose fields split as prefix, "Opacity" and a state, the
            // result is ("Opacity", state).
            return (actionParameter, updatedState);

        }

    }
}
