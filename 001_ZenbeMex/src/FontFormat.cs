/// <summary>
/// Holds a Formula built from the constructor's string and an optional Matrix2. Clone copies
/// memberwise, so both copies share the same Formula, and it replaces a non-null Matrix2 with
/// whatever its awmo() returns.
/// </summary>
internal sealed class FontFormat
{
    private Formula fontInfo;
    private Matrix2 fillInfo;

    internal FontFormat(string value)
    {
        fontInfo = new Formula(value);
    }

    /// <summary>
    /// Returns the copy of this object.
    /// </summary>
    public FontFormat Clone()
    {
        FontFormat copy = (FontFormat)MemberwiseClone();
        if (fillInfo != null)
            copy.fillInfo = fillInfo.awmo();
        return copy;
    }

    internal Formula GetFontInfo()
    {
        return fontInfo;
    }
    internal void SetFontInfo(Formula value)
    {
        fontInfo = value;
    }

    internal Matrix2 GetFillInfo()
    {
        return fillInfo;
    }
    internal void SetFillInfo(Matrix2 value)
    {
        fillInfo = value;
    }
}
