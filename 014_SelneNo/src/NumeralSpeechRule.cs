/// <summary>
/// Describes one style property of kind SpeakNumeral that is always active. A static map, shared by
/// all instances and filled once by the static constructor, links two keyword names to their
/// values, and the default is the value mapped by the second name.
/// </summary>
internal sealed class NumeralSpeechRule : PropertyBase
{
    private static NamedDictionary<ValueCodeBase> map;
    static NumeralSpeechRule()
    {
        map = new NamedDictionary<ValueCodeBase>();
        map.Set(StringTable.GetString(1522939579), CssValues.CssValueSet.aujb);
        map.Set(StringTable.GetString(1522938208), CssValues.CssValueSet.aujc);
        return ;
    }

    public NumeralSpeechRule()
    {
    }

    [global::System.Runtime.CompilerServices.SpecialName]
    public override string GetRuleName()
    {
        return StringTable.GetString(1522935143);
    }

    [global::System.Runtime.CompilerServices.SpecialName]
    public override CssProperty2 GetKind()
    {
        return CssProperty2.SpeakNumeral;
    }

    [global::System.Runtime.CompilerServices.SpecialName]
    public override bool IsActive()
    {
        return true;
    }

    public override ValueCodeBase GetDefaultValue()
    {
        return CssValues.CssValueSet.aujc;
    }

    public override NamedDictionary<ValueCodeBase> GetMap()
    {
        // Returns the shared map itself.
        return map;
    }
}
