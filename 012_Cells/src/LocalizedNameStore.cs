/*
 * Keeps font name strings by kind (family, subfamily, full and PostScript), each kind in its own
 * table keyed by language id. Lookups prefer language id 1033 and otherwise take whichever value
 * the table enumerates first. GetAllEntries pairs each full name with a family name of the same
 * language when one exists.
 */
using System;
using System.Collections;

internal sealed class LocalizedNameStore
{
    private readonly Hashtable familyNames = new Hashtable();
    private readonly Hashtable subfamilyNames = new Hashtable();
    private readonly Hashtable fullNames = new Hashtable();
    private readonly Hashtable postScriptNames = new Hashtable();

    internal void SetName(NameId id, int languageId, string text)
    {
        // Text that IoUtil.IsNotNullOrEmpty rejects is ignored, and a second name for the same
        // kind and language replaces the first.
        if (!IoUtil.IsNotNullOrEmpty(text))
        {
            return;
        }
        Hashtable hashtable = GetTable(id);
        // Kinds other than the four stored ones are dropped.
        if (hashtable != null)
        {
            hashtable[languageId] = text;
        }
    }

    internal string GetRequiredName(NameId id)
    {
        string name = GetName(id);
        if (name == null)
        {
            throw new InvalidOperationException(StringPool.Lookup(-187839909));
        }
        return name;
    }

    internal string GetName(NameId id)
    {
        Hashtable hashtable = GetTable(id);
        if (hashtable == null)
        {
            return null;
        }
        if (hashtable.Count <= 0)
        {
            return null;
        }
        string value = (string)hashtable[1033];
        // Hashtable enumeration order is unspecified, so when 1033 is missing the fallback can be
        // any stored language.
        if (value == null)
        {
            value = (string)GetFirstValue(hashtable);
        }
        return value;
    }

    internal string[] GetAllNames(NameId id)
    {
        Hashtable hashtable = GetTable(id);
        if (hashtable == null)
        {
            // An unknown kind gives null and an empty table gives an empty array; the order
            // follows the table's enumeration.
            return null;
        }
        string[] names = new string[hashtable.Count];
        int n = 0;
        foreach (string value in hashtable.Values)
        {
            names[n] = value;
            ++n;
        }
        return names;
    }

    internal FontFaceEntry[] GetAllEntries()
    {
        Hashtable fullNameTable = GetTable(NameId.FullName);
        Hashtable familyNameTable = GetTable(NameId.FamilyName);
        // Returns null when either table is empty; otherwise there is one entry per full-name
        // language.
        if (fullNameTable.Count == 0 || familyNameTable.Count == 0)
        {
            return null;
        }
        FontFaceEntry[] entries = new FontFaceEntry[fullNameTable.Count];
        int n = 0;
        foreach (object key in fullNameTable.Keys)
        {
            // The family name falls back from the same language to 1033, then to any stored family
            // name.
            string familyName = (string)familyNameTable[key];
            if (familyName == null)
            {
                familyName = (string)familyNameTable[1033];
            }
            if (familyName == null)
            {
                familyName = (string)GetFirstValue(familyNameTable);
            }
            entries[n++] = new FontFaceEntry(familyName, (string)fullNameTable[key]);
        }
        return entries;
    }

    private Hashtable GetTable(NameId id)
    {
        switch (id)
        {
            case NameId.FamilyName:
                return familyNames;
            case NameId.SubfamilyName:
                return subfamilyNames;
            case NameId.FullName:
                return fullNames;
            case NameId.PostScriptName:
                return postScriptNames;
            default:
                return null;
        }
    }

    private static object GetFirstValue(Hashtable hashtable)
    {
        foreach (object value in hashtable.Values)
        {
            return value;
        }
        return null;
    }
}
