/*
 * Builds a Clone Stamp folder for two device types. Load prepares five source-handling action
 * names and an embedded SVG icon, GetButtonImage serves that icon, and each request for the action
 * names first tells the plugin to select and activate the clone stamp tool. Both fields filled in
 * Load are null until it runs.
 */
namespace Zalbevan.PhotoshopUxpPlugin;

using System.Collections.Generic;

public class CloneStampActionsDynamicFolder : PluginDynamicFolder
{
    private readonly String _selectActivateToolCommand = "Select and activate clone stamp tool";
    private byte[] _cloneStampIcon;
    private List<String> _commandsNameList;

    public CloneStampActionsDynamicFolder() : base()
    {
        this.DisplayName = "Clone Stamp";
        this.SupportedDevices = DeviceType.MissionControl | DeviceType.ZalbevanLive;
        this.GroupName = "Clone Stamp";
    }

    public override Boolean Load()
    {
        this._commandsNameList = new List<String>
        {
            ActionString.ToString(this.Plugin.Name, "Clone Stamp: Position Source", null),
            ActionString.ToString(this.Plugin.Name, "Clone Stamp: Using Source", null),
            ActionString.ToString(this.Plugin.Name, "Clone Stamp: Next Source", null),
            ActionString.ToString(this.Plugin.Name, "Clone Stamp: Different Source per Target", null),
            ActionString.ToString(this.Plugin.Name, "Clone Stamp: Different Source Next Target", null),
        };

        // Read once here and reused for every image request, whatever size is asked for.
        this._cloneStampIcon = EmbeddedResources.ReadBinaryFile("PhotoshopUxpPlugin.src.Icons.CloneStamp.svg");

        return base.Load();
    }

    public override BitmapImage GetButtonImage(PluginImageSize imageSize) => BitmapImageExtensions.ToImage(this._cloneStampIcon);
    public override IEnumerable<String> GetButtonPressActionNames(DeviceType deviceType)
    {
        this.RoutingButtonPress();
        return this._commandsNameList;
    }

    private void RoutingButtonPress()
    {
        try
        {
            this.Plugin.RunCommand(this._selectActivateToolCommand, null);
        }
        catch (Exception ex)
        {
            // Any failure of the plugin command is only traced, so the action list is still
            // returned.
            Tracer.Trace("Run button press command error", ex);
        }
    }
}
