/// <summary>
/// Keeps a formula string and writes it through the table writer's boet call under a pooled key;
/// GetName returns a fixed pooled name.
/// </summary>
internal sealed class AttributeWriter2 : NamedSource
{
    internal AttributeWriter2(ElementContext2 anchor, string pFormula) : base(anchor)
    {
        this.formula = pFormula;
    }

    internal override void Write(ITableWriter writer)
    {
        writer.boet(StringPool.Lookup(-187854789), this.formula);
    }

    internal override string GetName()
    {
        return StringPool.Lookup(-187832277);
    }

    private readonly string formula;
}
