/// <summary>
/// Describes one non-inherited property that is resolved by keyword lookup. The static constructor
/// builds the keyword table once per process, mapping six keyword strings from the string table to
/// shared CssValueSet values. Every instance then returns that same table, its string-table name,
/// Normal as the default value and RestAfter as the break kind, and nothing here changes the table
/// after setup.
/// </summary>
internal sealed class FrameDisposalPolicy : LookupResolverBase
{
    private static NamedDictionary<ValueCodeBase> _values;

    static FrameDisposalPolicy()
    {
        _values = new NamedDictionary<ValueCodeBase>();
        _values.Set(StringTable.GetString(1522926715), CssValues.CssValueSet.Normal);
        _values.Set(StringTable.GetString(1522939456), CssValues.CssValueSet.Leading);
        _values.Set(StringTable.GetString(1522939447), CssValues.CssValueSet.Trailing);
        _values.Set(StringTable.GetString(1522928250), CssValues.CssValueSet.None);
        _values.Set(StringTable.GetString(1522939448), CssValues.CssValueSet.Both);
        _values.Set(StringTable.GetString(1522939439), CssValues.CssValueSet.Center);
    }

    public FrameDisposalPolicy()
    {
    }

    public override string GetName()
    {
        return StringTable.GetString(1522946666);
    }

    public override CssProperty2 GetBreakKind()
    {
        return CssProperty2.RestAfter;
    }

    public override bool IsInherited()
    {
        return false;
    }

    public override ValueCodeBase GetDefaultValue()
    {
        return CssValues.CssValueSet.Normal;
    }

    public override NamedDictionary<ValueCodeBase> GetTable()
    {
        return _values;
    }
}
