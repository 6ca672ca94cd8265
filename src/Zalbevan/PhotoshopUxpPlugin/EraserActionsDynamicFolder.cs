/*
 * Presents an Eraser folder on two device types, holding seven actions that switch between the
 * eraser tools and toggle Magic Eraser options. Load fills the action list and the embedded icon,
 * both null before it runs. GetButtonImage returns that icon for every size, and
 * GetButtonPressActionNames sends the eraser select-and-activate command before returning the
 * list.
 */
namespace Zalbevan.PhotoshopUxpPlugin;

using System.Collections.Generic;

public class EraserActionsDynamicFolder : PluginDynamicFolder
{
    private readonly String _selectActivateToolCommand = "Select and activate eraser tool";
    private byte[] _eraserIcon;
    private List<String> _commandsNameList;

    public EraserActionsDynamicFolder() : base()
    {
        this.DisplayName = "Eraser";
        this.GroupName = "Eraser Tool";
        this.SupportedDevices = DeviceType.MissionControl | DeviceType.ZalbevanLive;
    }

    public override Boolean Load()
    {
        // The list is returned as is, so this order is the order callers receive.
        this._commandsNameList = new List<String>
        {
            ActionString.ToString(this.Plugin.Name, "Select and activate Background Eraser Tool", null),
            ActionString.ToString(this.Plugin.Name, "Select and activate Eraser Tool", null),
            ActionString.ToString(this.Plugin.Name, "Select and activate Magic Eraser Tool", null),
            ActionString.ToString(this.Plugin.Name, "Magic Eraser Anti-aliased", null),
            ActionString.ToString(this.Plugin.Name, "Magic Eraser Non Anti-aliased", null),
            ActionString.ToString(this.Plugin.Name, "Toggle Contiguous", null),
            ActionString.ToString(this.Plugin.Name, "Toggle Sample All Layers", null)
        };
        
        this._eraserIcon = EmbeddedResources.ReadBinaryFile("PhotoshopUxpPlugin.src.Icons.Eraser.svg");

        return base.Load();
    }

    public override BitmapImage GetButtonImage(PluginImageSize imageSize) => BitmapImageExtensions.ToImage(this._eraserIcon);

    public override IEnumerable<String> GetButtonPressActionNames(DeviceType deviceType)
    {
        this.RoutingButtonPress();
        return this._commandsNameList;
    }

    private void RoutingButtonPress()
    {
        try
        {
            // The command string is fixed for this folder, and an exception from the plugin is
            // caught and traced rather than stopping the name lookup.
            this.Plugin.RunCommand(this._selectActivateToolCommand, null);
        }
        catch (Exception ex)
        {
            Tracer.Trace("Run button press error", ex);
        }
    }
}
