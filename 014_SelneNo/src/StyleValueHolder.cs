/*
 * Holds a CssLength or a BaselineShift and records which private setter ran last. Setting a length
 * marks the value explicit, setting a baseline shift clears the mark, and neither setter clears
 * the other field.
 */
using Aspose.Css.Model.Type;

internal sealed partial class StyleValueHolder : StyleValueBase
{
    private BaselineShift baselineShift;

    private CssLength styleValue;

    private bool isExplicit;

    internal static StyleValueHolder Create(ValueCodeBase value)
    {
        return new StyleValueHolder(value);
    }

    public CssLength GetStyleValue()
    {
        return styleValue;
    }

    private void SetStyleValue(CssLength value)
    {
        this.isExplicit = true;
        this.styleValue = value;
    }

    public BaselineShift GetBaselineShift()
    {
        return baselineShift;
    }

    private void SetBaselineShift(BaselineShift value)
    {
        this.isExplicit = false;
        this.baselineShift = value;
    }

    public bool IsExplicit()
    {
        return this.isExplicit;
    }
}
