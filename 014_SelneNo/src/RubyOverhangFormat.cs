/// <summary>
/// Describes the inherited ruby-overhang property, whose default is the shared None value. Its
/// keyword table maps four keyword strings to the Auto, Start, End and None values. The static
/// constructor builds the table once, and GetKeywords returns that same shared dictionary on every
/// call, so a change made through it affects all users.
/// </summary>
internal sealed class RubyOverhangFormat : PropertyBase
{
    private static NamedDictionary<ValueCodeBase> keywords;

    static RubyOverhangFormat()
    {
        keywords = new NamedDictionary<ValueCodeBase>();
        keywords.Set(StringTable.GetString(1522926965), CssValues.CssValueSet.Auto);
        keywords.Set(StringTable.GetString(1522940283), CssValues.CssValueSet.Start);
        keywords.Set(StringTable.GetString(1522940271), CssValues.CssValueSet.End);
        keywords.Set(StringTable.GetString(1522926715), CssValues.CssValueSet.None);
    }

    public RubyOverhangFormat()
    {
    }

    public override string Name
    {
        get
        {
            return StringTable.GetString(1522946603);
        }
    }

    public override CssProperty2 Property
    {
        get
        {
            return CssProperty2.RubyOverhang;
        }
    }

    public override bool IsInherited
    {
        get
        {
            return true;
        }
    }

    public override ValueCodeBase GetDefaultValue()
    {
        return CssValues.CssValueSet.None;
    }

    public override NamedDictionary<ValueCodeBase> GetKeywords()
    {
        return keywords;
    }
}
