/// <summary>
/// Two-entry color table, holding white and then black, exposed through the ColorTableBase
/// accessors. GetData clones it by building a fresh palette and copying the current colors into it.
/// </summary>
internal sealed class MonochromePalette : ColorTableBase
{
    private Color5[] colors;
    /// <summary>
    /// GetColorCount reports this fixed value, not the length of the colors array.
    /// </summary>
    private readonly int colorCount = 1;

    public MonochromePalette()
    {
        InitializeColors();
    }

    private void InitializeColors()
    {
        colors = new Color5[2]
        {
            new Color5((byte) 255, (byte) 255, (byte) 255),
            new Color5((byte) 0, (byte) 0, (byte) 0)
        };
    }

    [System.Runtime.CompilerServices.SpecialName]
    public override Color5[] GetColors()
    {
        return colors;
    }

    [System.Runtime.CompilerServices.SpecialName]
    public override void SetColors(Color5[] value)
    {
        // Stores the caller's array reference itself, without copying it.
        colors = value;
    }

    public override int GetColorCount()
    {
        return colorCount;
    }

    public override object GetData()
    {
        ColorTableBase copy = new MonochromePalette();
        CopyColorsTo(copy);
        return copy;
    }
}
