/// <summary>
/// Maps sixteen names to the NamedValueKind ids 0 through 15 in both directions, using one
/// SymbolTable that the static constructor fills once.
/// </summary>
internal static class ValueNameTable
{
    private static readonly SymbolTable names;

    static ValueNameTable()
    {
        names = new SymbolTable();
        names.Add(StringTable.GetString(1247277746), 0);
        names.Add(StringTable.GetString(1247084794), 1);
        names.Add(StringTable.GetString(1247277741), 2);
        names.Add(StringTable.GetString(1247277724), 3);
        names.Add(StringTable.GetString(1247277709), 4);
        names.Add(StringTable.GetString(1247277694), 5);
        names.Add(StringTable.GetString(1247277678), 6);
        names.Add(StringTable.GetString(1247277656), 7);
        names.Add(StringTable.GetString(1247277641), 8);
        names.Add(StringTable.GetString(1247277636), 9);
        names.Add(StringTable.GetString(1247277610), 10);
        names.Add(StringTable.GetString(1247277592), 11);
        names.Add(StringTable.GetString(1247277577), 12);
        names.Add(StringTable.GetString(1247277561), 13);
        names.Add(StringTable.GetString(1247277550), 14);
        names.Add(StringTable.GetString(1247277533), 15);
    }

    /// <summary>
    /// Casts the enum to int for the lookup. What comes back for an id outside 0 to 15 depends on
    /// SymbolTable.GetName.
    /// </summary>
    internal static string EnumToName(NamedValueKind value)
    {
        return names.GetName((int)value);
    }

    /// <summary>
    /// value is assigned even when the name is unknown, holding the missing id cast to the enum, so
    /// callers must check the return value before using it.
    /// </summary>
    internal static bool TryParseEnum(string name, out NamedValueKind value)
    {
        int id = names.FindId(name);
        value = (NamedValueKind)id;
        return !SymbolTable.IsMissing(id);
    }
}
