/// <summary>
/// Holds per-document option values: a label, a FieldState format built from the font provider
/// passed to the constructor, a fill style, two strings exposed through the IStringPair accessors,
/// and a quality that starts at 95. Only quality is checked on write, and the fill style falls back
/// to a shared default when first read.
/// </summary>
internal sealed class DocumentOptions : StoreProvider, IStringPair
{
    private string label;
    private FieldState format;
    private IEventDispatcher fillStyle;
    private string first;
    private string second;
    private int quality = 95;

    public DocumentOptions(IFontProvider defaultMetadata)
    {
        format = new FieldState(defaultMetadata);
    }

    [System.Runtime.CompilerServices.SpecialName]
    public string First()
    {
        return first;
    }

    [System.Runtime.CompilerServices.SpecialName]
    public void SetFirst(string value)
    {
        first = value;
    }

    [System.Runtime.CompilerServices.SpecialName]
    public string Second()
    {
        return second;
    }

    [System.Runtime.CompilerServices.SpecialName]
    public void SetSecond(string value)
    {
        second = value;
    }

    public FieldState GetFormat()
    {
        return format;
    }

    public void SetFormat(FieldState value)
    {
        format = value;
    }

    public int GetQuality()
    {
        return quality;
    }

    /// <summary>
    /// Sets quality.
    /// </summary>
    /// <param name="value">The value.</param>
    /// <exception cref="System.ArgumentException">value</exception>
    public void SetQuality(int value)
    {
        // Both bounds are inclusive, so 0 and 100 are accepted. A value such as -1 or 101 throws
        // and leaves the previous quality unchanged.
        if (value < 0 || value > 100)
        {
            throw new System.ArgumentException("value");
        }

        quality = value;
    }

    public IEventDispatcher GetFillStyle()
    {
        // The default is applied lazily, so a null passed to SetFillStyle is replaced by
        // DefaultValues2.FillStyle on the next read. That default then stays cached in the field.
        if (fillStyle == null)
        {
            fillStyle = DefaultValues2.FillStyle;
        }

        return fillStyle;
    }

    public void SetFillStyle(IEventDispatcher value)
    {
        fillStyle = value;
    }

    public string GetLabel()
    {
        return label;
    }

    public void SetLabel(string value)
    {
        label = value;
    }
}
