/*
 * Builds a Pencil folder for two device types with six actions: three option toggles and three
 * tool selections. Load sets the action list and the embedded icon, both null until then.
 * GetButtonImage returns that icon regardless of size, and each call to GetButtonPressActionNames
 * first asks the plugin to select and activate the pencil tool.
 */
namespace Zalbevan.PhotoshopUxpPlugin;

using System.Collections.Generic;

public class PencilActionsDynamicFolder : PluginDynamicFolder
{
    private readonly String _selectActivateToolCommand = "Select and activate pencil tool";
    private byte[] _pencilIcon;
    private List<String> _commandsNameList;

    public PencilActionsDynamicFolder() : base()
    {
        this.DisplayName = "Pencil Tool";
        this.SupportedDevices = DeviceType.MissionControl | DeviceType.ZalbevanLive;
        this.GroupName = "Pencil";
    }

    public override Boolean Load()
    {
        this._commandsNameList = new List<String>
        {
            ActionString.ToString(this.Plugin.Name, "Toggle Auto Erase", null),
            ActionString.ToString(this.Plugin.Name, "Toggle Backers", null),
            ActionString.ToString(this.Plugin.Name, "Toggle Sample All Layers", null),
            ActionString.ToString(this.Plugin.Name, "Select and activate Color Replacement Tool", null),
            ActionString.ToString(this.Plugin.Name, "Select and activate Pencil Tool", null),
            ActionString.ToString(this.Plugin.Name, "Select and activate Mixer Brush Tool", null)
        };

        this._pencilIcon = EmbeddedResources.ReadBinaryFile("PhotoshopUxpPlugin.src.Icons.Pencil.svg");

        return base.Load();
    }
    public override BitmapImage GetButtonImage(PluginImageSize imageSize) => BitmapImageExtensions.ToImage(this._pencilIcon);

    public override IEnumerable<String> GetButtonPressActionNames(DeviceType deviceType)
    {
        // This side effect happens on every call: the activate command is sent even when the
        // caller only wants the names.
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
            // Exceptions from the plugin are logged and swallowed, so the caller still gets the
            // list.
            Tracer.Trace("Buttom press run command error", ex);
        }
    }
}
