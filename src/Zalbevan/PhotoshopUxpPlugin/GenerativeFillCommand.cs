/*
 * Registers three Generative Fill commands available on every device type, each identified by a
 * parameter string that is also the command sent to the plugin when pressed. OnLoad adds the
 * parameters and reads their icons before calling the base load, and GetCommandImage picks an icon
 * by the same string.
 */
namespace Zalbevan.PhotoshopUxpPlugin;

public class GenerativeFillCommand : PluginDynamicCommand
{
    private byte[] _imageFunctionInfill;
    private byte[] _imageFunctionOutfill;
    private byte[] _imageFunctionZoomOut;
    public GenerativeFillCommand()
        : base(DeviceType.All)
    {
        this.GroupName = "Generative Fill";
    }

    protected override Boolean OnLoad()
    {
        this.LoadCommandList();
        this.LoadIcons();
        return base.OnLoad();
    }

    protected override void RunCommand(String actionParameter)
    {
        // The parameter is forwarded unchanged, so the strings given to AddParameter are exactly
        // what the plugin receives.
        this.Plugin.RunCommand(actionParameter, null);
    }

    protected override BitmapImage? GetCommandImage(String actionParameter, PluginImageSize imageSize)
    {
        // Case labels must match the AddParameter strings character for character; any unmatched
        // parameter, such as one renamed in LoadCommandList only, falls back to the base image.
        switch (actionParameter)
        {
            case "Generative Fill: Infill":
                return BitmapImageExtensions.ToImage(this._imageFunctionInfill);
            case "Generative Fill: Outfill":
                return BitmapImageExtensions.ToImage(this._imageFunctionOutfill);
            case "Generative Fill: Zoom Out":
                return BitmapImageExtensions.ToImage(this._imageFunctionZoomOut);
            default:
                return base.GetCommandImage(actionParameter, imageSize);
        }
    }

    private void LoadCommandList()
    {
        this.AddParameter(actionParameter: "Generative Fill: Infill", name: "Infill", groupName: this.GroupName);
        this.AddParameter(actionParameter: "Generative Fill: Outfill", name: "Outfill", groupName: this.GroupName);
        this.AddParameter(actionParameter: "Generative Fill: Zoom Out", name: "Zoom Out", groupName: this.GroupName);

    }

    private void LoadIcons()
    {
        this._imageFunctionInfill = EmbeddedResources.ReadBinaryFile("PhotoshopUxpPlugin.src.Icons.ContentAwareInfill.svg");
        this._imageFunctionOutfill = EmbeddedResources.ReadBinaryFile("PhotoshopUxpPlugin.src.Icons.ContentAwareOutfill.svg");
        this._imageFunctionZoomOut = EmbeddedResources.ReadBinaryFile("PhotoshopUxpPlugin.src.Icons.ContentAwareZoomOut.svg");
    }
}
