namespace Zalbevan.PhotoshopUxpPlugin
{
    using System;

    /// <summary>
    /// A cached adjustment value: the number, and the text as the editor sent it.
    /// </summary>
    public class AdjustmentValue2
    {
        public Double? Value { get; set; }

        public String Text { get; set; }
    }
}
