using System;
using System.Collections.Generic;
using System.Linq;

namespace Zalbevan.PhotoshopUxpPlugin
{
    public class LayerPropertiesDynamicFolder : PluginDynamicFolder
    {
        private const String HasParameter = "hasParameter";
        private const String ResetEncoder = "resetEncoder";

        private static readonly Object LockObject = new Object();
        private readonly List<String> pressActionNames;
        private readonly List<String> rotateActionNames;
        private List<String> buttonActionNames;
        private Dictionary<String, String> adjustments;
        private Dictionary<String, String> buttons;

        public LayerPropertiesDynamicFolder()
        {
            this.DisplayName = "Layer Properties";
            this.GroupName = "Layers";

            this.buttonActionNames = new List<String>();
            this.pressActionNames = new List<String>();
            this.rotateActionNames = new List<String>();

            this.adjustments = new Dictionary<String, String>();
            this.buttons = new Dictionary<String, String>();
        }

        public override Boolean Load()
        {
            ((PhotoshopPlugin)this.Plugin).ActiveLayerChanged += this.OnActiveLayerChanged;
            return base.Load();
        }

        public override Boolean Unload()
        {
            ((PhotoshopPlugin)this.Plugin).ActiveLayerChanged -= this.OnActiveLayerChanged;
            return base.Unload();
        }

        public override IEnumerable<String> GetEncoderPressActionNames(DeviceType _) => this.pressActionNames;

        public override IEnumerable<String> GetEncoderRotateActionNames(DeviceType _) => this.rotateActionNames;

        public override IEnumerable<String> GetButtonPressActionNames(DeviceType _) => this.buttonActionNames;

        public override void RunCommand(String actionParameter)
        {
            var (command, param)= UnpackActionParameter(actionParameter);

            switch(command)
            {
                case ResetEncoder:
                    this.Plugin.RunCommand(command, param);
                    break;
                default:
                    if(actionParameter.StartsWith(CreateCommandName("")))
                        this.Plugin.ApplyAdjustment(actionParameter.Remove(0, CreateCommandName("").Length), param, 0);
                    else
                        this.Plugin.RunCommand(command, param);
                    break;
            }
        }

        public override void ApplyAdjustment(String actionParameter, Int32 diff)
        {
            var (command, param) = UnpackActionParameter(actionParameter);
            this.Plugin.ApplyAdjustment(command, param, diff);
        }

        public override String GetCommandDisplayName(String actionParameter, PluginImageSize imageSize)
        {
            if(!actionParameter.StartsWith(CreateAdjustmentName("")))
                return this.buttons[actionParameter];

            return this.adjustments[actionParameter.Remove(0, CreateAdjustmentName("").Length)];
        }

        public override String GetAdjustmentDisplayName(String actionParameter, PluginImageSize imageSize)
        {
            return this.adjustments[actionParameter];
        }
        #region private methods

        private void OnActiveLayerChanged(Object _, LayerInfo layerInfo)
        {
            lock(LockObject)
            {
                this.EncoderActiveLayerChanged(layerInfo);
                this.ButtonActiveLayerChanged(layerInfo);
            }
        }

        private void EncoderActiveLayerChanged(LayerInfo layerInfo)
        {
            var encoderLayer = GetEncoderLayerMap(layerInfo);
            if(PsHelpers.DictionaryEqual(encoderLayer, this.adjustments))
                return;
            this.adjustments = encoderLayer;
            this.pressActionNames.Clear();
            this.rotateActionNames.Clear();
            foreach(var pair in this.adjustments)
            {
                this.pressActionNames.Add(this.CreateAdjustmentName(pair.Key));
                this.rotateActionNames.Add(this.CreateAdjustmentName(pair.Key));
            }

            this.EncoderActionNamesChanged();
        }

        private void ButtonActiveLayerChanged(LayerInfo layerInfo)
        {
            var buttonLayer = GetButtonLayerMap(layerInfo);
            if(PsHelpers.DictionaryEqual(buttonLayer, this.buttons))
                return;
            this.buttons = buttonLayer;
            this.buttonActionNames = this.buttons.Select(this.GetButtonActionName).ToList();
            this.ButtonActionNamesChanged();
        }

        private static Dictionary<String, String> GetButtonLayerMap(LayerInfo layerInfo)
        {
            var buttonMap = new Dictionary<String, String>();
            if(layerInfo == null)
                return buttonMap;

            switch(layerInfo.LayerKind)
            {
                case LayerKind.Pixel:
                    buttonMap.AddRange(LayerVisibilityButtons());
                    buttonMap.Add("#kind=1&lock=true", "Lock Layer");
                    buttonMap.Add("#kind=1&lock=false", "Unlock Layer");
                    break;
                case LayerKind.Adjustment:
                    buttonMap.AddRange(AdjustmentLayerButtons(layerInfo.Adjustment));
                    break;
                case LayerKind.Text:
                    buttonMap.AddRange(LayerVisibilityButtons());
                    buttonMap.Add("#kind=6&rasterize=true", "Rasterize Text");
                    buttonMap.Add($"{HasParameter}#{-25}#opacity", "Decrease Opacity");
                    buttonMap.Add($"{HasParameter}#{25}#opacity", "Increase Opacity");
                    break;
                case LayerKind.Vector:
                    buttonMap.AddRange(LayerVisibilityButtons());
                    buttonMap.AddRange(new Dictionary<String, String>
                    {
                        { "#kind=4&fillEnabled=toggle", "Toggle Fill" },
                        { "#kind=4&strokeEnabled=toggle", "Toggle Stroke" },
                        { "#kind=4&fill=0", "Fill Green" },
                        { "#kind=4&fill=34", "Fill Bright Green" },
                        { "#kind=4&fill=1234", "Fill Gray" },
                        { "#kind=4&fill=4321", "Fill Black" },
                        { "#kind=4&fill=-4321", "Fill Transparent" },
                        { "#kind=4&vectorMask=toggle", "Toggle Vector Mask" }
                    });
                    break;
                case LayerKind.SmartObject:
                    buttonMap.AddRange(SmartObjectFilterButtons(layerInfo.SmartObjectDetails));
                    break;
                case LayerKind.Group:
                    if(layerInfo.ArtboardEnabled)
                    {
                        buttonMap.Add("#kind=5&artboard=select", "Select Artboard");
                        break;
                    }

                    if(!layerInfo.HasVectorMask)
                        break;

                    buttonMap.AddRange(new Dictionary<String, String>
                    {
                        { "#kind=5&vectorMask=select", "Select Vector Mask" },
                        { "#kind=5&vectorMask=toggle", "Toggle Vector Mask" }
                    });
                    break;
                case LayerKind.Any:
                case LayerKind.Video:
                case LayerKind.ThreeD:
                case LayerKind.Gradient:
                case LayerKind.Pattern:
                case LayerKind.SolidColor:
                case LayerKind.Background:
                case LayerKind.GroupEnd:
                    break;
                default:
                    Tracer.Warning($"Unhandled LayerKind: {layerInfo.LayerKind}");
                    break;
            }

            if(layerInfo.HasFilterMask)
                buttonMap.Add("#filterMask=toggle", "Toggle Filter Mask");

            if(layerInfo.HasVectorMask)
                buttonMap.Add("#vectorMask=toggle", "Vector Mask Enabled");

            return buttonMap;
        }

        private static Dictionary<String, String> LayerVisibilityButtons() => new Dictionary<String, String>
        {
            { "#visible=false", "Hide Layer" },
            { "#visible=true", "Show Layer" }
        };

        private static Dictionary<String, String> AdjustmentLayerButtons(AdjustmentInfo adjustment)
        {
            switch(adjustment.Name)
            {
                case "Curves":
                    if(!String.IsNullOrEmpty(adjustment.Details))
                        return CurvesButtons(JsonHelpers.DeserializeObject<CurvesAdjustmentDetails[]>(adjustment.Details));
                    return new Dictionary<String, String>
                    {
                        { "#kind=2&curves=auto", "Auto Curves" }
                    };
                case "Photo filter":
                    return new Dictionary<String, String>
                    {
                        { "#kind=2&preserveLuminosity=toggle", "Preserve Luminosity" }
                    };
                case "Levels":
                    return new Dictionary<String, String>
                    {
                        { "#kind=2&levels=auto", "Auto Levels" },
                        { "#kind=2&levels=reset", "Reset Levels" }
                    };
                case "Color balance":
                    return new Dictionary<String, String>
                    {
                        { "#kind=2&preserveLuminosity=toggle", "Preserve Luminosity" }
                    };
                case "Hue saturation":
                    return new Dictionary<String, String>
                    {
                        { "#kind=2&colorize=toggle", "Colorize" }
                    };
                case "Selective color":
                    return new Dictionary<String, String>
                    {
                        { "#kind=2&method=toggle", "Relative / Absolute" }
                    };
                case "Brightness/Contrast":
                    return new Dictionary<String, String>
                    {
                        { "#kind=2&useLegacy=toggle", "Use Legacy" },
                        { "#kind=2&brightnessContrast=auto", "Auto" }
                    };
                case "Gradient map":
                    if(String.IsNullOrEmpty(adjustment.Details))
                        return new Dictionary<String, String>();
                    return GradientMapDetails(JsonHelpers.DeserializeObject<GradientMapAdjustmentDetails>(adjustment.Details));
                default:
                    return new Dictionary<String, String>();
            }
        }

        private static Dictionary<String, String> GetEncoderLayerMap(LayerInfo layerInfo)
        {
            var encoderMap = new Dictionary<String, String>();
            if(layerInfo == null)
                return encoderMap;

            switch(layerInfo.LayerKind)
            {
                case LayerKind.Pixel:
                    encoderMap.AddRange(PixelLayerAdjModes());
                    break;
                case LayerKind.Adjustment:
                    encoderMap.AddRange(AdjustmentLayerAdjustment(layerInfo.Adjustment));
                    break;
                case LayerKind.Text:
                    encoderMap.AddRange(PixelLayerAdjModes());
                    encoderMap.AddRange(new Dictionary<String, String>
                    {
                        { "#kind=6&visible=true", "Hide" },
                        { "#kind=6&visible=false", "Show" },
                        { $"{HasParameter}#opacity#{ResetEncoder}", "Reset Opacity" },
                        { "#kind=6&adjustment=-25", "Opacity (-)" },
                        { "#kind=6&adjustment=25", "Opacity (+)" },
                        { $"{HasParameter}#100#opacity", "100% Opacity" },
                        { $"{HasParameter}#50#opacity", "50% Opacity" },
                        { $"{HasParameter}#0#opacity", "0% Opacity" },
                    });

                    break;
                case LayerKind.Vector:
                    encoderMap.AddRange(AdjustmentLayerAdjustment(layerInfo.Adjustment));
                    encoderMap.AddRange(new Dictionary<String, String>
                    {
                        { "#kind=4&visible=true", "Hide" },
                        { "#kind=4&visible=false", "Show" },
                        { "#fill=1", "Fill (hide)" },
                        { "#fill=0", "Fill (show)" },
                        { "#kind=4&fill=0", "Fill Green" },
                        { "#kind=4&fill=34", "Fill Bright Green" },
                        { "#kind=4&fill=1234", "Fill Gray" },
                        { "#kind=4&fill=4321", "Fill Black" },
                        { "#kind=4&fill=-4321", "Fill Transparent" },
                        { "#strokeEnabled=0&fillEnabled=1", "Fill Enable Disable (hide)" },
                        { "#strokeEnabled=1&fillEnabled=0", "Fill Enable Disable (show)" },
                        { "#strokeEnabled=1&fillEnabled=1", "Fill and Stroke Enabled" },
                        { "#strokeEnabled=0&fillEnabled=0", "Fill and Stroke Disabled" },
                        { "#kind=4&stroke=width", "Stroke Width" }
                    });
                    break;
                case LayerKind.SmartObject:
                    encoderMap.AddRange(SmartObjectFilterAdjustments(layerInfo.SmartObjectDetails));
                    break;
                case LayerKind.Group:
                    if(layerInfo.ArtboardEnabled)
                    {
                        encoderMap.AddRange(new Dictionary<String, String>
                        {
                            { $"{HasParameter}#false#vectorMask", "Hide vector mask" },
                            { $"{HasParameter}#true#vectorMask", "Show vector mask" },
                            { "#kind=5&visible=1", "Enable (hide)" },
                            { "#kind=5&visible=0", "Enable (show)" },
                            { "#fill=0", "Fill (hide)" },
                            { "#kind=5&fill=1234", "Fill Color Gray" },
                            { "#kind=5&fill=4321", "Fill Color Black" },
                            { "#kind=5&fill=-4321", "Fill Color Transparent" }
                        });
                        break;
                    }

                    if(!layerInfo.HasVectorMask)
                        break;

                    encoderMap.AddRange(new Dictionary<String, String>
                    {
                        { $"{HasParameter}#false#groupVectorMask", "Hide vector mask" },
                        { $"{HasParameter}#true#groupVectorMask", "Show vector mask" },
                        { "#kind=5&visible=0", "Enable (hide)" },
                        { "#kind=5&visible=1", "Enable (show)" },
                        { "#kind=5&fill=0", "Fill (hide)" },
                        { "#kind=5&hidden=true", "Hide" },
                        { "#kind=5&fill=1234", "Fill Color Gray" },
                        { "#kind=5&fill=4321", "Fill Color Black" },
                        { "#kind=5&fill=-4321", "Fill Color Transparent" }
                    });
                    break;
                case LayerKind.SolidColor:
                    encoderMap.AddRange(new Dictionary<String, String>
                    {
                        { "#kind=3&fill=1234", "Fill Color Gray" },
                        { "#kind=3&fill=4321", "Fill Color Black" },
                        { "#kind=3&fill=-4321", "Fill Color Transparent" }
                    });
                    break;
                case LayerKind.Any:
                case LayerKind.Video:
                case LayerKind.ThreeD:
                case LayerKind.Gradient:
                case LayerKind.Pattern:
                case LayerKind.Background:
                case LayerKind.GroupEnd:
                    break;
                default:
                    Tracer.Warning($"Unhandled LayerKind: {layerInfo.LayerKind}");
                    break;
            }

            if(layerInfo.HasUserMask)
                encoderMap.AddRange(UserMaskLayerMaps());

            if(layerInfo.HasVectorMask)
                encoderMap.AddRange(VectorMaskLayerMaps());

            return encoderMap;
        }

        private static Dictionary<String, String> PixelLayerAdjModes() => new Dictionary<String, String>
        {
            { $"{HasParameter}#true#visible", "Visibility (hide)" },
            { $"{HasParameter}#false#visible",  "Visibility (show)" },
            { "#kind=1&visibile=true", "Hide" },
            { "#kind=1&visibile=false", "Show" },
            { "#kind=1&adjustment=-25", "Opacity (-)" },
            { "#kind=1&adjustment=25", "Opacity (+)" }
        };

        private static Dictionary<String, String> AdjustmentLayerAdjustment(AdjustmentInfo adjustment)
        {
            switch(adjustment.Name)
            {
                case "Threshold":
                    return new Dictionary<String, String>
                    {
                        { "#kind=2&adjustment=-128","Threshold (-)" },
                        { "#kind=2&adjustment=128","Threshold (+)" },
                        { "#kind=2&adjustment=1","Threshold Minimum (-)" },
                        { "#kind=2&adjustment=254","Threshold Minimum (+)" },
                        { "#kind=2&adjustment=127","Reset Threshold" }
                    };
                case "Posterize":
                    return new Dictionary<String, String>
                    {
                        { "#kind=2&posterize=levels","Posterize" }
                    };
                case "Photo filter":
                    return new Dictionary<String, String>
                    {
                        { "#kind=2&adjustment=-33","Color density (-)" },
                        { "#kind=2&adjustment=33","Color density (+)" },
                        { "#kind=2&adjustment=-30","Color density (Max -)" },
                        { "#kind=2&adjustment=30","Color density (Max +)" },
                    };
                case "Hue saturation":
                {
                    var hueSatMap = new Dictionary<String, String>
                    {
                        { "#kind=2&hue","Hue" },
                        { "#kind=2&saturation","Saturation" },
                        { "#kind=2&lightness","Lightness" }
                    };
                    for(var channel = 1; channel <= 6; channel++)
                    {
                        var trackId = $"{HasParameter}#{channel}#";
                        var channelName = $"Channel {channel}";
                        hueSatMap.Add(trackId + "hue", channelName + " Hue");
                        hueSatMap.Add(trackId + "saturation", channelName + " Saturation");
                        hueSatMap.Add(trackId + "lightness", channelName + " Lightness");
                        hueSatMap.Add(trackId + "rangeStart", channelName + " Range Start");
                        hueSatMap.Add(trackId + "rangeEnd", channelName + " Range End");
                        hueSatMap.Add(trackId + "fuzzinessStart", channelName + " Fuzziness Start");
                        hueSatMap.Add(trackId + "fuzzinessEnd", channelName + " Fuzziness End");
                    }
                    return hueSatMap;
                }
                case "Gradient map":
                {
                    if(String.IsNullOrEmpty(adjustment.Details))
                        return new Dictionary<String, String>();
                    var gradientDetails = JsonHelpers.DeserializeObject<GradientMapAdjustmentDetails>(adjustment.Details);
                    if(gradientDetails.GradientForm == "customStops")
                        return CustomStopAdjustments();
                    return GradientMapAdjustments(gradientDetails);
                }
                case "Brightness/Contrast":
                    return new Dictionary<String, String>
                    {
                        { "#kind=2&brightness","Brightness" },
                        { "#kind=2&contrast","Contrast" }
                    };
                case "Curves":
                    if(String.IsNullOrEmpty(adjustment.Details))
                        return new Dictionary<String, String>();
                    return CurvesAdjustments(JsonHelpers.DeserializeObject<CurvesAdjustmentDetails[]>(adjustment.Details));
                case "Exposure":
                    return new Dictionary<String, String>
                    {
                        { "#kind=2&exposure","Exposure" },
                        { "#kind=2&offset","Offset" },
                        { "#kind=2&gamma","Gamma Correction" }
                    };
                case "Vibrance":
                    return new Dictionary<String, String>
                    {
                        { "#kind=2&vibrance","Vibrance" },
                        { "#kind=2&vibranceSaturation","Saturation" }
                    };
                case "Levels":
                    return new Dictionary<String, String>
                    {
                        { "#kind=2&levels=rgb&black","RGB Black" },
                        { "#kind=2&levels=rgb&gamma","RGB Gamma" },
                        { "#kind=2&levels=rgb&white","RGB White" },
                        { "#kind=2&levels=red&black","Red Black" },
                        { "#kind=2&levels=red&gamma","Red Gamma" },
                        { "#kind=2&levels=red&white","Red White" },
                        { "#kind=2&levels=green&black","Green Black" },
                        { "#kind=2&levels=green&gamma","Green Gamma" },
                        { "#kind=2&levels=green&white","Green White" },
                        { "#kind=2&levels=blue&black","Blue Black" },
                        { "#kind=2&levels=blue&gamma","Blue Gamma" },
                        { "#kind=2&levels=blue&white","Blue White" }
                    };
                case "Color balance":
                    return new Dictionary<String, String>
                    {
                        { "#kind=2&shadows&cyanRed","Shadows Cyan-Red" },
                        { "#kind=2&shadows&magentaGreen","Shadows Magenta-Green" },
                        { "#kind=2&shadows&yellowBlue","Shadows Yellow-Blue" },
                        { "#kind=2&midtones&cyanRed","Midtones Cyan-Red" },
                        { "#kind=2&midtones&magentaGreen","Midtones Magenta-Green" },
                        { "#kind=2&midtones&yellowBlue","Midtones Yellow-Blue" },
                        { "#kind=2&highlights&cyanRed","Highlights Cyan-Red" },
                        { "#kind=2&highlights&magentaGreen","Highlights Magenta-Green" },
                        { "#kind=2&highlights&yellowBlue","Highlights Yellow-Blue" }
                    };
                case "Black & white":
                    return new Dictionary<String, String>
                    {
                        { "#kind=2&mix=reds","Reds" },
                        { "#kind=2&mix=yellows","Yellows" },
                        { "#kind=2&mix=greens","Greens" },
                        { "#kind=2&mix=cyans","Cyans" },
                        { "#kind=2&mix=blues","Blues" },
                        { "#kind=2&mix=magentas","Magentas" }
                    };
                case "Selective color":
                    return new Dictionary<String, String>
                    {
                        { "#kind=2&selective=reds&cyan","Reds Cyan" },
                        { "#kind=2&selective=reds&magenta","Reds Magenta" },
                        { "#kind=2&selective=reds&yellow","Reds Yellow" },
                        { "#kind=2&selective=reds&black","Reds Black" },
                        { "#kind=2&selective=yellows&cyan","Yellows Cyan" },
                        { "#kind=2&selective=yellows&magenta","Yellows Magenta" },
                        { "#kind=2&selective=yellows&yellow","Yellows Yellow" },
                        { "#kind=2&selective=yellows&black","Yellows Black" },
                        { "#kind=2&selective=greens&cyan","Greens Cyan" },
                        { "#kind=2&selective=greens&magenta","Greens Magenta" },
                        { "#kind=2&selective=greens&yellow","Greens Yellow" },
                        { "#kind=2&selective=greens&black","Greens Black" },
                        { "#kind=2&selective=cyans&cyan","Cyans Cyan" },
                        { "#kind=2&selective=cyans&magenta","Cyans Magenta" },
                        { "#kind=2&selective=cyans&yellow","Cyans Yellow" },
                        { "#kind=2&selective=cyans&black","Cyans Black" },
                        { "#kind=2&selective=blues&cyan","Blues Cyan" },
                        { "#kind=2&selective=blues&magenta","Blues Magenta" },
                        { "#kind=2&selective=blues&yellow","Blues Yellow" },
                        { "#kind=2&selective=blues&black","Blues Black" },
                        { "#kind=2&selective=magentas&cyan","Magentas Cyan" },
                        { "#kind=2&selective=magentas&magenta","Magentas Magenta" },
                        { "#kind=2&selective=magentas&yellow","Magentas Yellow" },
                        { "#kind=2&selective=magentas&black","Magentas Black" },
                        { "#kind=2&selective=whites&cyan","Whites Cyan" },
                        { "#kind=2&selective=whites&magenta","Whites Magenta" },
                        { "#kind=2&selective=whites&yellow","Whites Yellow" },
                        { "#kind=2&selective=whites&black","Whites Black" },
                        { "#kind=2&selective=neutrals&cyan","Neutrals Cyan" },
                        { "#kind=2&selective=neutrals&magenta","Neutrals Magenta" },
                        { "#kind=2&selective=neutrals&yellow","Neutrals Yellow" },
                        { "#kind=2&selective=neutrals&black","Neutrals Black" },
                        { "#kind=2&selective=blacks&cyan","Blacks Cyan" },
                        { "#kind=2&selective=blacks&magenta","Blacks Magenta" },
                        { "#kind=2&selective=blacks&yellow","Blacks Yellow" },
                        { "#kind=2&selective=blacks&black","Blacks Black" }
                    };
                case "Channel mixer":
                    return new Dictionary<String, String>
                    {
                        { "#kind=2&constant","Constant" }
                    };
                default:
                    return new Dictionary<String, String>();
            }
        }

        private static Dictionary<String, String> GradientMapDetails(GradientMapAdjustmentDetails details)
        {
            var detailsMap = new Dictionary<String, String>
            {
                { "kind=2&alphaChannel=true", "Use Alpha Channel" },
                { "kind=2&visible=false", "Reverse Gradient" },
                { "kind=2&visible=true", "Dither colors" },
            };
            detailsMap.AddRange(details.GradientForm == "customStops" ? CustomStops() : GradientStopButtons(details));
            return detailsMap;
        }

        private static Dictionary<String, String> GradientStopButtons(GradientMapAdjustmentDetails details)
        {
            var detailsMap = new Dictionary<String, String>
            {
                { "kind=2&colorStop=add", "Add Color Stop" },
                { "kind=2&transparencyStop=add", "Add Transparency Stop" },
            };

            var trackId = String.Empty;
            for(var i = 0; i < details.ColorsCount; i++)
            {
                trackId = $"{HasParameter}#{i}#";
                detailsMap.Add(trackId + "removeColorStop", $"Remove Color Stop {i + 1}");
            }

            for(var i = 0; i < details.TransparencyCount; i++)
            {
                trackId = $"{HasParameter}#{i}#";
                detailsMap.Add(trackId + "removeTransparencyStop", $"Remove Transparency Stop {i + 1}");
            }
            return detailsMap;

        }

        private static Dictionary<String, String> CustomStops() => new Dictionary<String, String>
        {
            { "kind=2&dither=true", "Dither colors" },
            { "kind=2&reverse=true", "Reverse Gradient" },
            { "reverse#kind=2&visible=true", "Add Color Stop" },
            { "kind=2&dither=false", "Reverse colors" }
        };

        private static Dictionary<String, String> GradientMapAdjustments(GradientMapAdjustmentDetails details)
        {
            var detailsMap = new Dictionary<String, String>
            {
                { "#kind=2&smoothness", "Smoothness" }
            };

            var trackId = String.Empty;
            for(var i = 0; i < details.ColorsCount; i++)
            {
                trackId = $"{HasParameter}#{i}#";
                detailsMap.Add(trackId + "colorHue", $"Color Stop {i + 1} Hue");
                detailsMap.Add(trackId + "colorSaturation", $"Color Stop {i + 1} Saturation");
                detailsMap.Add(trackId + "colorBrightness", $"Color Stop {i + 1} Brightness");
                detailsMap.Add(trackId + "colorLocation", $"Color Stop {i + 1} Location");
                if(i > 0)
                    detailsMap.Add(trackId + "colorMidpoint", $"Color Stop Midpoint {i}");
            }

            for(var i = 0; i < details.TransparencyCount; i++)
            {
                trackId = $"{HasParameter}#{i}#";
                detailsMap.Add(trackId + "transparencyOpacity", $"Transparency Stop {i + 1} Opacity");
                detailsMap.Add(trackId + "transparencyLocation", $"Transparency Stop {i + 1} Location");
                if(i > 0)
                    detailsMap.Add(trackId + "transparencyMidpoint", $"Transparency Stop Midpoint {i}");
            }

            return detailsMap;
        }

        private static Dictionary<String, String> CustomStopAdjustments() => new Dictionary<String, String>
        {
            { "#kind=2&smoothness", "Smoothness" },
            { "#kind=2&roughness", "Roughness" },
            { "#kind=2&colorModel", "Color Model" },
            { "#kind=2&restrictColors", "Restrict Colors" },
            { "#kind=2&addTransparency", "Add Transparency" },
            { "#kind=2&randomize", "Randomize" },
            { "#kind=2&seed", "Random Seed" }
        };

        private static Dictionary<String, String> SmartObjectFilterButtons(SmartObjectDetails details)
        {
            var detailsMap = new Dictionary<String, String>();
            for(var i = details.Filters.Length - 1; i >= 0; i--)
            {
                var filter = details.Filters[i];
                detailsMap.Add($"{HasParameter}#{i}#filterToggle", filter.DisplayName.TrimEnd(':'));
            }

            detailsMap.AddRange(LayerVisibilityButtons());

            return detailsMap;
        }

        private static Dictionary<String, String> SmartObjectFilterAdjustments(SmartObjectDetails details)
        {
            var detailsMap = new Dictionary<String, String>();
            for(var i = details.Filters.Length - 1; i >= 0; i--)
            {
                var filter = details.Filters[i];
                if(filter.Name != "gaussianBlur" && filter.Name != "unsharpMask" && filter.Name != "highPass")
                    continue;
                detailsMap.Add($"{HasParameter}#{i}#filterPlusMinus", filter.DisplayName.TrimEnd(':'));   //Strip off trailing :
            }

            detailsMap.AddRange(PixelLayerAdjModes());

            return detailsMap;
        }

        private static Dictionary<String, String> CurvesButtons(CurvesAdjustmentDetails[] details)
        {
            var curveMap = new Dictionary<String, String>
            {
                { "#kind=2&curve=next", "Next Curve" }
            };
            var pointMap = new Dictionary<String, String>();
            var trackId = String.Empty;
            String channelName;
            for(var i = 0 ; i < details.Length ;i++)
            {
                var detail = details[i];
                switch(detail.Channel)
                {
                    case "composite":
                        channelName = "RGB";
                        break;
                    case "red":
                        channelName = "Red";
                        break;
                    case "green":
                        channelName = "Green";
                        break;
                    case "blue":
                        channelName = "Blue";
                        break;
                    default:
                        channelName = String.Empty;
                        break;
                }
                curveMap.Add($"{HasParameter}#{i}#resetCurve", channelName + " Curve Reset");
                if(detail.Curves.Length > 2)
                    curveMap.Add($"{HasParameter}#{i}#removeCurve", channelName + " Remove Curve");
                for(var s = 1 ; s < detail.Curves.Length - 1; s++)
                {
                    trackId = $"{HasParameter}#{i}:{s}#";
                    pointMap.Add(trackId + "selectCurvePoint", $"{channelName} Curve {s + 1} (Select)");
                }
            }
            curveMap.AddRange(pointMap);
            return curveMap;
        }

        private static Dictionary<String, String> CurvesAdjustments(CurvesAdjustmentDetails[] details)
        {
            var curveMap = new Dictionary<String, String>();
            var trackId = String.Empty;
            String channelName;
            for(var i = 0; i < details.Length; i++)
            {
                var detail = details[i];
                switch(detail.Channel)
                {
                    case "composite":
                        channelName = "RGB";
                        break;
                    case "red":
                        channelName = "Red";
                        break;
                    case "green":
                        channelName = "Green";
                        break;
                    case "blue":
                        channelName = "Blue";
                        break;
                    default:
                        channelName = String.Empty;
                        break;
                }
                for(var s = 0; s < detail.Curves.Length; s++)
                {
                    trackId = $"{HasParameter}#{i}:{s}#";
                    curveMap.Add(trackId + "curveInput", $"{channelName} Point {s + 1} Input");
                    curveMap.Add(trackId + "curveOutput", $"{channelName} Point {s + 1} Output");
                }
            }
            return curveMap;
        }

        private static (String, String) UnpackActionParameter(String actionParameter)
        {
            var parameter = String.Empty;
            if(actionParameter.StartsWith(HasParameter))
            {
                var subStrings = actionParameter.Split('#', StringSplitOptions.None);
                parameter = subStrings[1];
                actionParameter = subStrings[2];
            }
            return (actionParameter, parameter);
        }

        private static Dictionary<String, String> UserMaskLayerMaps() => new Dictionary<String, String>
        {
            { $"{HasParameter}#true#userMask", "Show User Mask" },
            { $"{HasParameter}#false#userMask", "Hide User Mask" }
        };

        private static Dictionary<String, String> VectorMaskLayerMaps() => new Dictionary<String, String>
        {
            { "#vectorMask&visible=true", "Show Path" },
            { "#vectorMask&visible=false", "Hide Path" }
        };

        private String GetButtonActionName(KeyValuePair<String, String> arg) => this.CreateCommandName(arg.Key);
        #endregion
    }
}
