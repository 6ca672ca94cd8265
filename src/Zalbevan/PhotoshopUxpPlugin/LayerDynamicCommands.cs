/*
 * Offers a page of commands that depends on the selected layer. UpdateActions receives a LayerInfo
 * and builds a dictionary from action key to display name. The entries depend on the layer kind,
 * the adjustment name, smart object filters, curve channels and masks, and the stored set is
 * replaced only when it differs. The base page reads command strings through GetActions and labels
 * through GetCommandDisplayName, both from that stored state. When a command runs, a key with the
 * hasParameter prefix is split on NUL characters into a command path and an optional parameter;
 * other keys go to the plugin whole with an empty parameter.
 */
namespace Zalbevan.PhotoshopUxpPlugin
{
    using System;
    using System.Collections.Generic;
    using System.Linq;

    public class LayerDynamicCommands : PluginDynamicButtonPage
    {
        /// <summary>
        /// Prefix that marks keys to be split on NUL; keys without it are passed to the plugin
        /// unchanged.
        /// </summary>
        private const String hasParameter = "hasParameter";

        /// <summary>
        /// Deferred LINQ sequence over the dictionary that was current at the last change, so
        /// CreateCommandString runs again each time this is enumerated.
        /// </summary>
        private IEnumerable<String> _actionNames;
        /// <summary>
        /// Current action key to display name; it supplies labels and is also the baseline that
        /// UpdateActions compares against.
        /// </summary>
        private Dictionary<String, String> _actions;

        public LayerDynamicCommands() : base("Layer Commands", "Photoshop commands related to selected layer")
        {
            // Starts empty, so GetActions yields no commands until an UpdateActions call produces
            // some.
            this._actionNames = new List<String>();
            this._actions     = new Dictionary<String, String>();
        }

        public void UpdateActions(LayerInfo layerInfo)
        {
            var newActions = GetActionsForLayer(layerInfo);
            // When the new set equals the current one, nothing is replaced, so reselecting a layer
            // with the same actions leaves the page as it is.
            if (PsHelpers.DictionaryEqual(newActions, this._actions))
            {
                return;
            }

            // The dictionary is assigned before the name sequence is built from it and before
            // OnActionsChanged, so anything reading actions or labels during the notification sees
            // the new set.
            this._actions = newActions;
            this._actionNames = this._actions.Select(this.CreateCommandStringAction);

            OnActionsChanged();
        }

        protected override IEnumerable<String> GetActions(DeviceControlActionType controlActionType)
        {
            // The control action type is ignored; every control type gets the same sequence.
            return this._actionNames;
        }

        protected override void RunCommand(String actionParameter)
        {
            // For a Text layer's "Set label: 2" entry, this sends command
            // "set/textStyleRange/label/#" with parameter "2".
            var (command, parameter) = GetCommandAndParameter(actionParameter);
            this.Plugin.RunCommand(command, parameter);
        }

        protected override String GetCommandDisplayName(String actionParameter, PluginImageSize imageSize)
        {
            // The label is looked up by key; the Dictionary indexer throws KeyNotFoundException
            // for a key that is not in the current set.
            return this._actions[actionParameter];
        }

        private static Dictionary<String, String> GetActionsForLayer(LayerInfo layerInfo)
        {
            var result = new Dictionary<string, string>();
            // A null layer yields no actions at all, which also skips the mask toggles below.
            if (layerInfo == null)
            {
                return result;
            }

            switch (layerInfo.LayerKind)
            {
                case LayerKind.Pixel:
                    result.AddRange(GetStandardLayerActions());
                    // Two-part key: after splitting, the command is "toggleLayerSwatch" and the
                    // parameter is empty.
                    result.Add("hasParameter\0toggleLayerSwatch", "(un)Toggle Layer Swatch");
                    result.Add("opacity/layer/#", "Set Opacity");
                    break;
                case LayerKind.Text:
                    result.AddRange(GetStandardLayerActions());
                    // Two-part key, so the -1 stays inside the command path and the parameter is
                    // empty; the next two keys put 1 and 2 in the parameter slot instead.
                    result.Add("hasParameter\0set/textStyleRange/-1/label/#", "Clear label");
                    result.Add($"{hasParameter}\0{1}\0set/textStyleRange/label/#", "Set label: 1");
                    result.Add($"{hasParameter}\0{2}\0set/textStyleRange/label/#", "Set label: 2");
                    break;
                case LayerKind.Vector:
                    result.AddRange(GetStandardLayerActions());
                    result.AddRange(new Dictionary<String, String>
                    {
                        { "set/path/weight/#", "Set path stroke weight" },
                        { "hasParameter\0path/strokeColor/r/#", "Set path stroke color red" },
                        { "hasParameter\0path/strokeColor/g/#", "Set path stroke color green" },
                        { "hasParameter\0path/strokeColor/b/#", "Set path stroke color blue" },
                        { "hasParameter\0path/fillColor/r/#", "Set path fill color red" },
                        { "hasParameter\0path/fillColor/g/#", "Set path fill color green" },
                        { "hasParameter\0path/fillColor/b/#", "Set path fill color blue" },
                        { "toggleClipping", "Toggle Clipping Mask" }
                    });
                    break;
                // Adjustment layers get only the commands matched by adjustment name, with no
                // visibility or lock toggles.
                case LayerKind.Adjustment:
                    result.AddRange(GetAdjustmentCommands(layerInfo.Adjustment));
                    break;
                case LayerKind.Group:
                    // Within the switch, an artboard group gets only the bounding box toggle, even
                    // if it has a vector mask; the vector mask branch applies only to groups that
                    // are not artboards.
                    if (layerInfo.ArtboardEnabled)
                    {
                        result.Add("toggleBoundingBox", "(un)Toggle Bounding Box");
                    }
                    else if (layerInfo.HasVectorMask)
                    {
                        // This key carries the hasParameter prefix, so it differs from the plain
                        // "toggleVectorMaskEnabled" added after the switch; a group with a vector
                        // mask gets both entries without a duplicate-key clash.
                        result.AddRange(new Dictionary<String, String>
                        {
                            { "hasParameter\0toggleVectorMaskEnabled", "(un)Toggle Vectors" },
                            { "toggleClipping", "Toggle Clipping Mask" }
                        });
                    }
                    break;

                case LayerKind.SmartObject:
                    result.AddRange(GetSmartObjectFilterCommands(layerInfo.SmartObjectDetails));
                    break;

                // These kinds add nothing here but still receive the mask toggles below.
                case LayerKind.Pattern:
                case LayerKind.SolidColor:
                case LayerKind.Background:
                case LayerKind.Video:
                case LayerKind.GroupEnd:
                case LayerKind.ThreeD:
                case LayerKind.Gradient:
                case LayerKind.Any:
                    break;

                default:
                    // Unhandled kinds are logged and then continue to the mask checks with no
                    // kind-specific actions.
                    Tracer.Warning($"unhandled layerKind {layerInfo.LayerKind}");
                    break;
            }

            // Mask toggles are added after the kind-specific actions for every non-null layer,
            // including kinds that added nothing above.
            if (layerInfo.HasFilterMask)
            {
                result.Add("toggleLayerFilterMaskEnabled", "(un)Toggle Layer Mask");
            }
            if (layerInfo.HasVectorMask)
            {
                result.Add("toggleVectorMaskEnabled", "(un)Toggle Vector Mask");
            }

            return result;
        }

        private static Dictionary<String, String> GetStandardLayerActions()
        {
            return new Dictionary<String, String>
            {
                { "toggleVisibility", "Toggle visibility"},
                { "toggleLayerLock", "Toggle Locks"}
            };
        }

        private static Dictionary<String, String> GetAdjustmentCommands(AdjustmentInfo adjInfo)
        {
            // The adjustment name must match exactly; any name not listed returns an empty
            // dictionary.
            switch (adjInfo.Name)
            {
                case "Black & White":
                    return new Dictionary<String, String>
                    {
                        { "hasParameter\0set/reds/#", "Set Red Gel Filter" }
                    };
                case "Color Lookup":
                    return new Dictionary<String, String>
                    {
                        { "hasParameter\0set/profile/filename/#", "Select LUT" },
                        { "hasParameter\0set/colorLookup/intensity/#", "Change LUT Opacity" }
                    };
                case "Gradient Map":
                    // Without details, a gradient map offers nothing, not even the reverse, dither
                    // and smoothness commands.
                    if (String.IsNullOrEmpty(adjInfo.Details))
                    {
                        return new Dictionary<String, String>();
                    }

                    return GetForGradientMapInfo(JsonHelpers.DeserializeObject<GradientMapAdjustmentDetails>(adjInfo.Details));
                case "Curves":
                    // Without details, curves fall back to a single generic control point command
                    // instead of per-channel commands.
                    if (String.IsNullOrEmpty(adjInfo.Details))
                    {
                        return new Dictionary<String, String>
                        {
                            { "hasParameter\0adjustCurvePoint", "Adjust CP" }
                        };
                    }

                    return GetForCurvesAdjustment(JsonHelpers.DeserializeObject<CurvesAdjustmentDetails[]>(adjInfo.Details));
                case "Brightness/Contrast":
                    return new Dictionary<String, String>
                    {
                        { "hasParameter\0set/useLegacy/#", "(Un)Set Use Legacy" },
                        { "hasParameter\0set/contrast/#", "Set Contrast" }
                    };
                case "Vibrance":
                    return new Dictionary<String, String>
                    {
                        { "hasParameter\0set/saturation/#", "Set Vibrance" }
                    };
                case "Poster Edges":
                    return new Dictionary<String, String>
                    {
                        { "hasParameter\0set/edgeIntensity/#", "Set Edge Intensity" }
                    };
                case "Channel Mixer":
                    return new Dictionary<String, String>
                    {
                        { "hasParameter\0set/red/#", "Set Red Gel Filter" }
                    };
            }

            return new Dictionary<String, String>();
        }

        private static Dictionary<String, String> GetForGradientMapInfo(GradientMapAdjustmentDetails info)
        {
            var result = new Dictionary<String, String>
            {
                { "hasParameter\0set/reverse/#", "(Un)Set Reverse" },
                { "hasParameter\0set/ditherPercentage/#", "Change Dither Amount" },
                { "hasParameter\0set/smoothness/#", "Set Smoothness" }
            };
            // The gradient form string selects either the fixed custom-stops set or the per-stop
            // commands.
            result.AddRange(info.GradientForm == "customStops" ? GetForCustomStopsGradient() : GetCommandsFor(info));

            return result;
        }

        private static Dictionary<String, String> GetCommandsFor(GradientMapAdjustmentDetails info)
        {
            // These two keys embed the stop index in the command path and carry no parameter, so
            // location commands are offered for the first two stops whatever the counts are.
            var result = new Dictionary<String, String>
            {
                { $"hasParameter\0set/gradient/colors/{0}/location/#", "Set Solid Gradient Color Stop location 1" },
                { $"hasParameter\0set/gradient/colors/{1}/location/#", "Set Solid Gradient Color Stop location 2" }
            };
            // Each color stop gets one color command and each transparency stop one opacity
            // command, with the zero-based index as parameter and a one-based label. For
            // ColorsCount 3 and TransparencyCount 2 the result has 2 + 3 + 2 = 7 entries.
            for (Int32 i = 0; i < info.ColorsCount; i++)
            {
                result.Add($"{hasParameter}\0{i}\0set/gradient/colors/#", $"Set Solid Gradient Color Stop {i + 1} color");
            }

            for (Int32 i = 0; i < info.TransparencyCount; i++)
            {
                result.Add($"{hasParameter}\0{i}\0set/gradient/transparency/opacity/#", $"Set Transparency Stop {i + 1} opacity");
            }

            return result;
        }

        private static Dictionary<String, String> GetForCustomStopsGradient()
        {
            return new Dictionary<String, String>
            {
                { "remove.empty/gradient.points/hasParameter\0want'a broken plugin? here you are!", "What does it do?" },
                { "set/gradient.points/#/removed/#", "Set 'Removed' Property" },
                { "gradient.points/{id}/point/{index}/x/hasParameter\0want'a broken plugin? here you are!", "Probably won't work" },
                { "gradient.points/{id}/point/{index}/y/hasParameter\0want'a broken plugin? here you are!", "Probably won't work" }
            };
        }

        private static Dictionary<String, String> GetSmartObjectFilterCommands(SmartObjectDetails details)
        {
            var result = new Dictionary<String, String>();

            // Filters are walked from last to first, but each key keeps the filter's own index as
            // its parameter, so a command targets its filter whatever the listing order.
            for (Int32 i = details.Filters.Length - 1; i >= 0; i--)
            {
                var filter = details.Filters[i];
                // TrimEnd strips every trailing ellipsis character from the filter name to form
                // the label.
                result.Add($"{hasParameter}\0{i}\0soChangeFilter", filter.DisplayName.TrimEnd('…'));
            }

            // Smart objects get the visibility and lock toggles after their filter commands.
            result.AddRange(GetStandardLayerActions());

            return result;
        }
        
        private static Dictionary<String, String> GetForCurvesAdjustment(CurvesAdjustmentDetails[] info)
        {
            // One selected-channel command covers the whole adjustment; per-channel commands
            // follow.
            var result = new Dictionary<String, String>
            {
                { "set/curves.selected/#", "Set Selected Channel" }
            };

            var cpCommands = new Dictionary<string, string>();
            for (Int32 i = 0; i < info.Length; i++)
            {
                var channel = info[i];
                // Channel values other than the four listed leave the name empty, giving labels
                // such as ": set point".
                var channelName = String.Empty;
                switch (channel.Channel)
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
                }

                result.Add($"{hasParameter}\0{i}\0set/curves/point/#", channelName + ": set point");

                // Removal is offered only when the curve has more than its two end points.
                if (channel.Curves.Length > 2)
                {
                    result.Add($"{hasParameter}\0{i}\0set/curves/remove/cp2", channelName + ": remove point");
                }

                // Only interior points get an edit command, because index 0 and the last index are
                // the end points. For channel 0 with four points this adds parameters "0,1" and
                // "0,2", labelled CP2 and CP3.
                for (Int32 j = 1; j < channel.Curves.Length - 1; j++)
                {
                    cpCommands.Add($"{hasParameter}\0{i},{j}\0set/curves/editPoint/#", $"{channelName}: edit CP{j + 1}");
                }
            }

            // Edit-point commands are collected separately so they come after every channel's set
            // and remove commands.
            result.AddRange(cpCommands);

            return result;
        }

        /// <summary>
        /// Splits a key of the form "hasParameter\0{parameter}\0{command}" or
        /// "hasParameter\0{command}" on the NUL separator.
        /// For example, "hasParameter\01\0set/curves/point/#" yields command "set/curves/point/#"
        /// and parameter "1". Curve point keys carry a compound parameter such as "0,2", meaning
        /// channel 0 and point 2.
        /// </summary>
        private static (String command, String parameter) GetCommandAndParameter(String actionParameter)
        {
            var parameter = String.Empty;
            if (actionParameter.StartsWith(hasParameter))
            {
                var parts = actionParameter.Split('\0');
                // A two-part key such as "hasParameter\0toggleLayerSwatch" gives an empty
                // parameter; the last part is always taken as the command.
                parameter = parts.Length > 2 ? parts[1] : String.Empty;
                actionParameter = parts[^1];
            }
            return (actionParameter, parameter);
        }

        private String CreateCommandStringAction(KeyValuePair<String, String> actionDetails)
        {
            // Only the key goes into the command string; the label is fetched later through
            // GetCommandDisplayName.
            return base.CreateCommandString(actionDetails.Key);
        }
    }
}
