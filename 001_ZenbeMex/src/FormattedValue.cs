/// <summary>
/// Holds a FrameSet, a decimal count and an nkc value behind plain getters and setters; ToString
/// joins the three through a string-table template, and FormatWith returns the FrameSet's
/// ToString(pattern, null), or an empty string when no FrameSet is set or that call returns null.
/// </summary>
internal sealed class FormattedValue
{
    private FrameSet format;
    private int decimals;
    private nkc culture;

    public FormattedValue()
    {
    }

    public FrameSet GetFormat()
    {
        return this.format;
    }

    public void SetFormat(FrameSet format)
    {
        this.format = format;
    }

    public int GetDecimals()
    {
        return this.decimals;
    }

    public void SetDecimals(int decimals)
    {
        this.decimals = decimals;
    }

    public nkc GetCulture()
    {
        return this.culture;
    }

    public void SetCulture(nkc culture)
    {
        this.culture = culture;
    }

    public override string ToString()
    {
        return string.Format(StringTable.cgza(1246911820), this.GetDecimals(), this.GetCulture(), this.GetFormat());
    }

    public string FormatWith(string pattern)
    {
        return this.GetFormat()?.ToString(pattern, null) ?? string.Empty;
    }
}
