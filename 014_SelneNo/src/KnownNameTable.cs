/*
 * Keeps a fixed, ordered list of nine keys and a map from each key to a display string, both built
 * once in the static constructor from StringTable. IsKnownKey tests a key against the list, and
 * JoinValues concatenates the display strings in list order, each followed by a separator, then
 * removes the last character.
 */
using System;
using System.Collections.Generic;

[Label]
internal sealed class KnownNameTable
{
    /// <summary>
    /// The list order sets the order of JoinValues; each key here needs an entry in displayNames,
    /// or JoinValues throws KeyNotFoundException.
    /// </summary>
    private static List<string> keys;

    private static Dictionary<string, string> displayNames;

    static KnownNameTable()
    {
        List<string> strs = new List<string>();
        KnownNameTable.keys = strs;
        Dictionary<string, string> strs1 = new Dictionary<string, string>();
        KnownNameTable.displayNames = strs1;
        KnownNameTable.keys.Add(StringTable.GetString(1522672266));
        KnownNameTable.keys.Add(StringTable.GetString(1522687353));
        KnownNameTable.keys.Add(StringTable.GetString(1522687340));
        KnownNameTable.keys.Add(StringTable.GetString(1522687315));
        KnownNameTable.keys.Add(StringTable.GetString(1522687302));
        KnownNameTable.keys.Add(StringTable.GetString(1522687285));
        KnownNameTable.keys.Add(StringTable.GetString(1522687288));
        KnownNameTable.keys.Add(StringTable.GetString(1522687279));
        KnownNameTable.keys.Add(StringTable.GetString(1522687250));
        // Dictionary.Add throws ArgumentException on a repeated key, so the nine keys must be
        // distinct, or every later use of the type fails with TypeInitializationException.
        KnownNameTable.displayNames.Add(StringTable.GetString(1522672266), StringTable.GetString(1522687233));
        KnownNameTable.displayNames.Add(StringTable.GetString(1522687353), StringTable.GetString(1522687479));
        KnownNameTable.displayNames.Add(StringTable.GetString(1522687340), StringTable.GetString(1522687481));
        KnownNameTable.displayNames.Add(StringTable.GetString(1522687315), StringTable.GetString(1522687459));
        KnownNameTable.displayNames.Add(StringTable.GetString(1522687302), StringTable.GetString(1522687447));
        KnownNameTable.displayNames.Add(StringTable.GetString(1522687285), StringTable.GetString(1522687451));
        KnownNameTable.displayNames.Add(StringTable.GetString(1522687288), StringTable.GetString(1522687439));
        KnownNameTable.displayNames.Add(StringTable.GetString(1522687279), StringTable.GetString(1522687411));
        KnownNameTable.displayNames.Add(StringTable.GetString(1522687250), StringTable.GetString(1522687391));
    }

    /// <summary>
    /// List.Contains uses default string equality, so matching is exact and case-sensitive.
    /// </summary>
    public static bool IsKnownKey(string key)
    {
        return KnownNameTable.keys.Contains(key);
    }

    public static string JoinValues()
    {
        string str = string.Empty;
        for (int i = 0; i < KnownNameTable.keys.Count; i++)
        {
            str = str + KnownNameTable.displayNames[KnownNameTable.keys[i]] + StringTable.GetString(1522870010);
        }
        return str.Remove(str.Length - 1, 1);
    }
}
