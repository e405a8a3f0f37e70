/*
 * Holds a font-variant-alternates value and its text for read access through getters; Create
 * builds an instance from a ValueCodeBase by calling the constructor.
 */
using CssTypes = Aspose.Css.Model.Type;

internal sealed partial class FontVariantAlternatesHolder : StyleValueBase
{
    private CssTypes.FontVariantAlternates alternates;
    private string valueText;

    internal static FontVariantAlternatesHolder Create(ValueCodeBase value)
    {
        return new FontVariantAlternatesHolder(value);
    }

    public CssTypes.FontVariantAlternates GetAlternates()
    {
        return alternates;
    }
    public string GetValueText()
    {
        return valueText;
    }
}
