/// <summary>
/// CSS property reported as CssProperty2.TextAlignLast. It is always enabled and defaults to Auto.
/// Seven keywords map to Auto, Start, End, Left, Right, Center and Justify through a static table
/// that the static constructor builds once. GetMap returns that same dictionary object to every
/// caller, so a change made through it affects all instances.
/// </summary>
internal sealed class TextAlignmentMap : PropertyBase
{
    private static NamedDictionary<ValueCodeBase> keywords;

    static TextAlignmentMap()
    {
        keywords = new NamedDictionary<ValueCodeBase>();
        keywords.Set(StringTable.GetString(1522926965), CssValues.CssValueSet.Auto);
        keywords.Set(StringTable.GetString(1522940283), CssValues.CssValueSet.Start);
        keywords.Set(StringTable.GetString(1522940271), CssValues.CssValueSet.End);
        keywords.Set(StringTable.GetString(1522928303), CssValues.CssValueSet.Left);
        keywords.Set(StringTable.GetString(1522928272), CssValues.CssValueSet.Right);
        keywords.Set(StringTable.GetString(1522928372), CssValues.CssValueSet.Center);
        keywords.Set(StringTable.GetString(1522938281), CssValues.CssValueSet.Justify);
    }

    public TextAlignmentMap()
    {
    }

    public override string GetName()
    {
        return StringTable.GetString(1522946706);
    }

    public override CssProperty2 GetKind()
    {
        return CssProperty2.TextAlignLast;
    }

    public override bool IsEnabled()
    {
        return true;
    }

    public override ValueCodeBase GetDefaultValue()
    {
        return CssValues.CssValueSet.Auto;
    }

    public override NamedDictionary<ValueCodeBase> GetMap()
    {
        return keywords;
    }
}
