/*
 * Builds a Type Horizontal folder for two device types, listing four type actions, including the
 * horizontal mask tool and a warp-text toggle. Load fills the list and the embedded icon.
 * GetButtonImage returns that icon, and GetButtonPressActionNames sends the horizontal type
 * select-and-activate command before returning the list.
 */
namespace Zalbevan.PhotoshopUxpPlugin;

using System.Collections.Generic;

public class TypeHorizontalActionsDynamicFolder : PluginDynamicFolder
{
    private readonly String selectActivateTypeCommand = "Select and activate Horizontal Type Tool";
    private byte[] _typeHorizontalIcon;
    private List<String> _commandsNameList;

    public TypeHorizontalActionsDynamicFolder() : base()
    {
        this.DisplayName = "Type Horizontal";
        // Shares the Type Tool group with TypeVerticalActionsDynamicFolder, and the last three
        // action names are identical in both.
        this.GroupName = "Type Tool";
        this.SupportedDevices = DeviceType.MissionControl | DeviceType.ZalbevanLive;
    }

    public override Boolean Load()
    {
        this._commandsNameList = new List<String>
        {
            ActionString.ToString(this.Plugin.Name, "Select and Activate Horizontal Type Mask Tool", null),
            ActionString.ToString(this.Plugin.Name, "Select and Activate Type Creating", null),
            ActionString.ToString(this.Plugin.Name, "Select and Activate Type Editing", null),
            ActionString.ToString(this.Plugin.Name, "Toggle Warp Text", null)
        };

        this._typeHorizontalIcon = EmbeddedResources.ReadBinaryFile("PhotoshopUxpPlugin.src.Icons.TextHorizontal.svg");

        return base.Load();
    }

    public override BitmapImage GetButtonImage(PluginImageSize imageSize) => BitmapImageExtensions.ToImage(this._typeHorizontalIcon);

    public override IEnumerable<String> GetButtonPressActionNames(DeviceType deviceType)
    {
        this.RoutingButtonPress();
        return this._commandsNameList;
    }

    private void RoutingButtonPress()
    {
        try
        {
            // If the plugin throws, the error is traced and the names are returned anyway.
            this.Plugin.RunCommand(this.selectActivateTypeCommand, null);
        }
        catch (Exception ex)
        {
            Tracer.Trace("Run routing button press command", ex);
        }
    }
}
