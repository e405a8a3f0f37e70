/// <summary>
/// Defines the inherited writing-mode property. A static table, created once and shared by every
/// instance, maps the keywords vertical-lr, vertical-rl and tb-rl to their CssValueSet values. The
/// default value is VerticalLr.
/// </summary>
internal class WritingModeProperty : PropertyBase
{
    private static NamedDictionary<ValueCodeBase> values;

    static WritingModeProperty()
    {
        values = new NamedDictionary<ValueCodeBase>();
        values.Set("vertical-lr", CssValues.CssValueSet.VerticalLr);
        values.Set("vertical-rl", CssValues.CssValueSet.VerticalRl);
        values.Set("tb-rl", CssValues.CssValueSet.TbRl);
    }

    public WritingModeProperty()
    {
    }

    public override string GetName()
    {
        return "writing-mode";
    }

    public override CssProperty2 GetBreakKind()
    {
        return CssProperty2.WritingMode;
    }

    public override bool IsInherited()
    {
        return true;
    }

    public override ValueCodeBase GetDefaultValue()
    {
        return CssValues.CssValueSet.VerticalLr;
    }

    public override NamedDictionary<ValueCodeBase> GetValueList()
    {
        return values;
    }
}
