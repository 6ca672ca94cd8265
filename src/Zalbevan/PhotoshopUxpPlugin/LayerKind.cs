namespace Zalbevan.PhotoshopUxpPlugin
{
    /// <summary>
    /// The editor's layer kind numbers, as they arrive on the wire.
    /// </summary>
    public enum LayerKind
    {
        Any = 0,
        Pixel = 1,
        Adjustment = 2,
        Text = 3,
        Vector = 4,
        SmartObject = 5,
        Video = 6,
        Group = 7,
        ThreeD = 8,
        Gradient = 9,
        Pattern = 10,
        SolidColor = 11,
        Background = 12,
        GroupEnd = 13
    }

    public enum LayerType
    {
        Unknown
    }

    public enum AdjustmentLayerType
    {
        unknown
    }
}
