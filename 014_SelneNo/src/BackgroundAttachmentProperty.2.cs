/// <summary>
/// Describes a non-inherited CSS property of kind BackgroundAttachment. A static table, built once
/// per type, maps two string-table keywords to value codes, and qli returns that shared table to
/// every caller. The default value is the same auab code that the second keyword maps to.
/// </summary>
internal sealed class BackgroundAttachmentProperty : PropertyBase
{
    private static NamedDictionary<ValueCodeBase> _values;

    static BackgroundAttachmentProperty()
    {
        _values = new NamedDictionary<ValueCodeBase>();
        _values.Set(StringTable.GetString(1522926622), CssValues.CssValueSet.auac);
        _values.Set(StringTable.GetString(1522926635), CssValues.CssValueSet.auab);
    }

    public BackgroundAttachmentProperty()
    {
    }

    public override string GetName()
    {
        return StringTable.GetString(1522936860);
    }

    public override CssProperty2 GetBreakKind()
    {
        return CssProperty2.BackgroundAttachment;
    }

    public override bool IsInherited()
    {
        return false;
    }

    public override ValueCodeBase GetDefaultValue()
    {
        return CssValues.CssValueSet.auab;
    }

    public override NamedDictionary<ValueCodeBase> qli()
    {
        return _values;
    }
}
