/// <summary>
/// Builds a CssMeasure from the value once at construction and hands it to subclasses as their
/// format provider.
/// </summary>
internal abstract class LocalizedElementBase : FormatHandler
{
    private CssMeasure measure;
    protected LocalizedElementBase(string name, ValueCodeBase value) : base(name, value)
    {
        measure = CssLength.Create(value);
    }

    protected CssMeasure GetFormatProvider()
    {
        return measure;
    }
}
