/// <summary>
/// Holds a spacing value parsed from text and applies one tenth of it to the document style. The
/// value -1 marks it as unset.
/// </summary>
internal sealed class FloatValue5 : NumericFormatBase
{
    private float spacing = -1.0f;

    public FloatValue5()
    {
    }

    [System.Runtime.CompilerServices.SpecialName]
    public override string GetName()
    {
        return ResourceStrings2.GetString(-922797162);
    }

    public float Spacing()
    {
        return this.spacing;
    }

    public void Spacing(float value)
    {
        this.spacing = value;
    }

    public override int IndexOf(string text)
    {
        // Drops the first two characters and the last one before parsing, so "ab12.5c" reads 12.5.
        // The method always returns 0.
        this.spacing = (float)System.Single.Parse(text.Substring(2,
            text.Length - 1 - 2), DefaultFormat);
        return 0;
    }

    public override void Accept(IDocumentState state)
    {

        // Only values above the -1 marker reach the style, so a default instance changes nothing.
        if (this.spacing > -1.0f)
        {
            state.GetStyle().
                __nafa8a62cdd841a7b20f007f2(LayoutMath.DivideByTen(this.spacing));
        }
    }

    public override string ToString()
    {
        string value = this.spacing.ToString(FourDigitFormat);
        return TextSeparator + ResourceStrings2.GetString(-922797156).
            Replace(ResourceStrings2.GetString(-923331296), value);
    }
}
