/*
 * Defines a device folder of five tool actions for the Adjustment Brushes group; opening it sends
 * the select-and-activate command to the plugin and then lists the folder's action names. Load
 * must run before the folder is browsed, because it builds the list that GetButtonPressActionNames
 * returns.
 */
namespace Zalbevan.PhotoshopUxpPlugin;

using System.Collections.Generic;

public class AdjustmentBrushActionsDynamicFolder : PluginDynamicFolder
{
    private readonly String _selectActivateBrushCommand = "Select and activate adjustment brush tool";
    private List<String> _commandsNameList;

    public AdjustmentBrushActionsDynamicFolder() : base()
    {
        this.DisplayName = "Adjustment Brush";
        this.SupportedDevices = DeviceType.MissionControl | DeviceType.ZalbevanLive;
        this.GroupName = "Adjustment Brushes";
    }

    public override Boolean Load()
    {
        // Each entry is built from the plugin name plus the action text, and the list stays null
        // until Load runs.
        this._commandsNameList = new List<String>
        {
            ActionString.ToString(this.Plugin.Name, "Select and activate Dodge Tool", null),
            ActionString.ToString(this.Plugin.Name, "Select and activate Burn Tool", null),
            ActionString.ToString(this.Plugin.Name, "Select and activate Sponge Tool", null),
            ActionString.ToString(this.Plugin.Name, "Select and activate Saturation Tool", null),
            ActionString.ToString(this.Plugin.Name, "Select and activate Blur Tool", null)
        };

        return base.Load();
    }

    public override IEnumerable<String> GetButtonPressActionNames(DeviceType deviceType)
    {
        // Runs before the list is returned, so every request for the names also sends the activate
        // command.
        this.RoutingButtonPress();
        return this._commandsNameList;
    }

    private void RoutingButtonPress()
    {
        try
        {
            this.Plugin.RunCommand(this._selectActivateBrushCommand, null);
        }
        catch (Exception ex)
        {
            Tracer.Trace("Run button press command error", ex);
        }
    }
}
