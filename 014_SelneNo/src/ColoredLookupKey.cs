/// <summary>
/// Extends the base lookup key with an integer color set at construction, which GetColor returns
/// widened to long.
/// </summary>
internal sealed class ColoredLookupKey : LookupKey
{
    private int color;

    public ColoredLookupKey(int defaultColor, string text, StreamSource3 fontSource, long fontSizeInEm)
        : base(text, fontSource, fontSizeInEm)
    {
        color = defaultColor;
    }

    public long GetColor()
    {
        return color;
    }
}
