/*
 * Converts a CSS value into a length or percentage measure: five keywords map to fixed
 * percentages, and any other value goes to CssLength.Create.
 */
using Aspose.Css.Model.Type;

internal sealed class LengthPercentValue : StyleValueBase
{
    private readonly CssMeasure measure;

    private LengthPercentValue(ValueCodeBase a)
        : base(a)
    {
        // auax and auai give 0%, auak gives 50%, and auam and auay give 100%.
        if (a == CssValues.CssValueSet.auax || a == CssValues.CssValueSet.auai)
        {
            measure = new CssMeasure(0f, CssUnitType.Percent);
        }
        else if (a == CssValues.CssValueSet.auak)
        {
            measure = new CssMeasure(50f, CssUnitType.Percent);
        }
        else if (a == CssValues.CssValueSet.auam || a == CssValues.CssValueSet.auay)
        {
            measure = new CssMeasure(100f, CssUnitType.Percent);
        }
        else
        {
            // The cast requires any other value to be a ColorData; otherwise it throws
            // InvalidCastException.
            measure = CssLength.Create((ColorData)a);
        }
    }

    internal static LengthPercentValue Create(ValueCodeBase a)
    {
        return new LengthPercentValue(a);
    }

    public CssMeasure GetValue53()
    {
        return measure;
    }
}
