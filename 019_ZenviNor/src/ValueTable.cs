/// <summary>
/// Stores font name strings by kind and language id, with one Hashtable each for family, subfamily,
/// full and PostScript names. SetEntry fills the tables, the getters read a single value, a default
/// value or all values, and GetPairs matches each full name with a family name in the same
/// language. Lookups that find no matching language fall back first to id 1033, then to whichever
/// value the Hashtable enumerates first.
/// </summary>
internal sealed class ValueTable
{
    private readonly global::System.Collections.Hashtable familyNames = new global::System.Collections.Hashtable();
    private readonly global::System.Collections.Hashtable subfamilyNames = new global::System.Collections.Hashtable();
    private readonly global::System.Collections.Hashtable fullNames = new global::System.Collections.Hashtable();
    private readonly global::System.Collections.Hashtable postScriptNames = new global::System.Collections.Hashtable();
    public ValueTable()
    {
    }

    public void SetEntry(FontStyle type, int languageId, string value)
    {
        // Values rejected by BinaryUtil.IsNonEmpty and kinds with no table are dropped without an
        // error, and a second value for the same language replaces the first.
        if (!BinaryUtil.IsNonEmpty(value))
            return;

        global::System.Collections.Hashtable table = GetTable(type);
        if (table == null)
            return;

        table[languageId] = value;
    }

    public string GetRequiredValue(FontStyle type)
    {
        // Throws InvalidOperationException instead of returning null when the kind is unknown or
        // has no entries.
        string value = GetDefaultValue(type);
        if (value != null)
            return value;

        throw new global::System.InvalidOperationException(ResourceStrings2.GetString(-923521083));
    }

    public string GetDefaultValue(FontStyle type)
    {
        global::System.Collections.Hashtable table = GetTable(type);
        if (table == null)
            return null;
        if (table.Count <= 0)
            return null;

        string value = (string)table[1033];
        // Hashtable order is not insertion order, so which value this fallback returns cannot be
        // predicted.
        if (value == null)
            value = (string)GetFirstValue(table);

        return value;
    }

    public string GetValue(FontStyle type, int languageId)
    {
        global::System.Collections.Hashtable table = GetTable(type);
        if (table == null)
            return null;
        if (table.Count <= 0)
            return null;

        return table[languageId] as string;
    }

    public string[] GetAllValues(FontStyle type)
    {
        global::System.Collections.Hashtable table = GetTable(type);
        if (table == null)
            return null;

        // An unknown kind returns null, but a known empty kind returns an empty array; values come
        // out in Hashtable order.
        string[] values = new string[table.Count];
        int index = 0;
        foreach (string value in table.Values)
        {
            values[index] = value;
            ++index;
        }

        return values;
    }

    internal FontEntry[] GetPairs()
    {
        global::System.Collections.Hashtable fullNameTable = GetTable(FontStyle.FullName);
        global::System.Collections.Hashtable familyNameTable = GetTable(FontStyle.FamilyName);
        // Returns null when either table is empty; otherwise the result holds exactly one entry
        // per full name.
        if (fullNameTable.Count == 0 || familyNameTable.Count == 0)
            return null;

        FontEntry[] entries = new FontEntry[fullNameTable.Count];
        int index = 0;
        foreach (global::System.Collections.DictionaryEntry dictionaryEntry in fullNameTable)
        {
            // Example: full names under 1031 and 1033 with a family name only under 1033 both pair
            // with that 1033 family name.
            string familyName = (string)familyNameTable[dictionaryEntry.Key];
            if (familyName == null)
                familyName = (string)familyNameTable[1033];
            if (familyName == null)
                familyName = (string)GetFirstValue(familyNameTable);

            entries[index++] = new FontEntry(familyName, (string)dictionaryEntry.Value);
        }

        return entries;
    }

    private global::System.Collections.Hashtable GetTable(FontStyle type)
    {
        switch (type)
        {
            case FontStyle.FamilyName:
                return this.familyNames;
            case FontStyle.SubfamilyName:
                return this.subfamilyNames;
            case FontStyle.FullName:
                return this.fullNames;
            case FontStyle.PostScriptName:
                return this.postScriptNames;
            default:
                return null;
        }
    }

    private static object GetFirstValue(global::System.Collections.Hashtable table)
    {
        object current = null;
        foreach (object value in (global::System.Collections.IEnumerable)table.Values)
        {
            current = value;
            break;
        }

        return current;
    }
}
