/// <summary>
/// Describes the target-name CSS property. A fixed table, built once in the static constructor,
/// maps five string-table names to value-set entries, and the default value is Current.
/// </summary>
internal sealed class TargetNameDescriptor : FallbackResolverBase
{
    /// <summary>
    /// This table is shared by all instances, and GetNameTable returns this same object.
    /// </summary>
    private static NamedDictionary<ValueCodeBase> nameTable;

    static TargetNameDescriptor()
    {
        nameTable = new NamedDictionary<ValueCodeBase>();
        nameTable.Set(StringTable.GetString(1522938128), CssValues.CssValueSet.Current);
        nameTable.Set(StringTable.GetString(1522938118), CssValues.CssValueSet.Root);
        nameTable.Set(StringTable.GetString(1522938123), CssValues.CssValueSet.Parent);
        nameTable.Set(StringTable.GetString(1522938366), CssValues.CssValueSet.New);
        nameTable.Set(StringTable.GetString(1522938336), CssValues.CssValueSet.Modal);
    }

    public override string Title
    {
        get { return StringTable.GetString(1522946779); }
    }

    public override CssProperty2 Category
    {
        get { return CssProperty2.TargetName; }
    }

    public override bool IsEnabled
    {
        get { return true; }
    }

    public override ValueCodeBase DefaultValue()
    {
        return CssValues.CssValueSet.Current;
    }

    public override NamedDictionary<ValueCodeBase> GetNameTable()
    {
        return nameTable;
    }
}
