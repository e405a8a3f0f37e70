/// <summary>
/// Holds a paragraph style, a number style, a scale and an angle unit in fields that cannot be
/// reassigned after construction. The constructor passes the scale and double.NaN to
/// LookupTables2.ThrowIfSame before any field is set.
/// </summary>
internal sealed class RenderParams
{
    public RenderParams(ParagraphStyle source, NumberStyle2 options, double scale, AngleUnit target)
    {
        LookupTables2.ThrowIfSame(StringTable2.Lookup(-2076903525), scale, double.NaN);
        this.source = source;
        this.options = options;
        this.scale = scale;
        this.target = target;
    }

    public ParagraphStyle GetSource()
    {
        return this.source;
    }

    public NumberStyle2 GetOptions()
    {
        return this.options;
    }

    public double GetScale()
    {
        return this.scale;
    }

    public AngleUnit GetTarget()
    {
        return this.target;
    }

    private readonly ParagraphStyle source;

    private readonly NumberStyle2 options;

    private readonly double scale;

    private readonly AngleUnit target;
}
