internal sealed partial class FillSettings : IIndexedEntry
{
    /// <summary>
    /// A new fill starts as solid, with style None, full opacity of 1, an empty color, top-left
    /// alignment and modified false. Only inherited comes from the caller, and index, imageBytes
    /// and stops keep their defaults of 0, null and null.
    /// </summary>
    internal FillSettings(bool inherited)
    {
        style = FillStyle.None;
        kind = FillSettings.FillKind.Solid;
        opacity = 1f;
        color = ColorValue2.Empty;
        alignment = FillAlignment.TopLeft;
        this.inherited = inherited;
        modified = false;
    }
    private int index;
    private ColorValue2 color;
    private float opacity;
    private FillStyle style;
    private FillAlignment alignment;
    private byte[] imageBytes;
    private FillSettings.FillKind kind;
    private int[] stops;
    private bool modified;
    private bool inherited;
}
