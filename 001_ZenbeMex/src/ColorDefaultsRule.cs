/// <summary>
/// Supplies two default attributes for each node it processes, valued Dark2 and Light2.
/// </summary>
internal sealed class ColorDefaultsRule : RuleBase
{
    public ColorDefaultsRule()
    {
    }

    protected override void AddDefaults(IStyledNode2 d, RuleSink e)
    {
        e.Add(new NamedAttribute(StringTable2.Lookup(-2076440638), ValueKind3.Dark2));
        e.Add(new NamedAttribute(StringTable2.Lookup(-2076939897), ValueKind3.Light2));
    }
}
