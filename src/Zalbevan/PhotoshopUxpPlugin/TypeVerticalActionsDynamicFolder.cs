/*
 * Mirrors the horizontal type folder for vertical type: four actions led by the vertical mask
 * tool, an embedded vertical text icon, and the vertical type select-and-activate command sent
 * whenever the action names are requested. Load must run first, since it sets both the list and
 * the icon.
 */
namespace Zalbevan.PhotoshopUxpPlugin;

using System.Collections.Generic;

public class TypeVerticalActionsDynamicFolder : PluginDynamicFolder
{
    private readonly String selectActivateTypeCommand = "Select and activate Vertical Type Tool";
    private byte[] _typeVerticalIcon;
    private List<String> _commandsNameList;

    public TypeVerticalActionsDynamicFolder() : base()
    {
        this.DisplayName = "Type Vertical";
        this.GroupName = "Type Tool";
        this.SupportedDevices = DeviceType.MissionControl | DeviceType.ZalbevanLive;
    }

    public override Boolean Load()
    {
        // Only the first entry differs from the horizontal folder; the creating, editing and
        // warp-text names are the same strings.
        this._commandsNameList = new List<String>
        {
            ActionString.ToString(this.Plugin.Name, "Select and Activate Vertical Type Mask Tool", null),
            ActionString.ToString(this.Plugin.Name, "Select and Activate Type Creating", null),
            ActionString.ToString(this.Plugin.Name, "Select and Activate Type Editing", null),
            ActionString.ToString(this.Plugin.Name, "Toggle Warp Text", null)
        };

        this._typeVerticalIcon = EmbeddedResources.ReadBinaryFile("PhotoshopUxpPlugin.src.Icons.TextVertical.svg");

        return base.Load();
    }

    public override BitmapImage GetButtonImage(PluginImageSize imageSize) => BitmapImageExtensions.ToImage(this._typeVerticalIcon);

    public override IEnumerable<String> GetButtonPressActionNames(DeviceType deviceType)
    {
        this.RoutingButtonPress();
        return this._commandsNameList;
    }

    private void RoutingButtonPress()
    {
        try
        {
            this.Plugin.RunCommand(this.selectActivateTypeCommand, null);
        }
        catch (Exception ex)
        {
            // Failures are traced and swallowed, so a plugin error does not escape
            // GetButtonPressActionNames.
            Tracer.Trace("Routing button press command error", ex);
        }
    }
}
