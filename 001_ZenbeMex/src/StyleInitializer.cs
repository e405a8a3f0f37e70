/// <summary>
/// A rule that, when applying defaults, adds one named attribute whose value is the default
/// built-in value.
/// </summary>
internal sealed class StyleInitializer : RuleBase
{
    public StyleInitializer() :
        base()
    {

    }

    protected override void ApplyDefaults(IStyledNode2 mdXmlDoc, RuleSink nsList)
    {
        nsList.Add(new NamedAttribute(StringTable2.Lookup(-2076432196),
            new BuiltInValues(ValueKind3.Default)));
    }
}
