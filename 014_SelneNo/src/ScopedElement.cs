/// <summary>
/// Wraps a CSS value. A stretch value sets noValue and leaves measure null; any other value is cast
/// to ColorData and converted with CssLength.Create into the resolved measure.
/// </summary>
internal sealed class ScopedElement : StyleValueBase
{
    private CssMeasure measure;
    private bool noValue;

    private ScopedElement(ValueCodeBase value) : base(value)
    {
        if (IsStretchValue())
        {
            noValue = true;
            return;
        }

        measure = CssLength.Create((ColorData)GetValue());
    }

    internal static ScopedElement Create(ValueCodeBase value)
    {
        return new ScopedElement(value);
    }

    public CssMeasure GetResolved()
    {
        return measure;
    }

    public bool HasNoValue()
    {
        return noValue;
    }
}
