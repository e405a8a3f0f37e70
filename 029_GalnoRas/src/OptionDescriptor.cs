/*
 * Describes one fixed IEntry. Name, description and path come from the string table, the key is
 * null, and IsMatch rejects every value.
 */
using System;
using System.Collections.Generic;
using System.Linq;

internal sealed class OptionDescriptor : IEntry
{
    public String GetName()
    {
        return StringTable.Lookup(678438055);
    }
    public String GetDescription()
    {
        return StringTable.Lookup(678438076);
    }
    public String GetKey()
    {
        return null;
    }
    public String GetPath()
    {
        return StringTable.Lookup(678438025);
    }
    public IList<IndexedTextMap> GetValueMaps()
    {
        // Builds a new list of four maps on each call. The first and last maps each hold a single
        // entry at index 1, formatted with the same first argument. The middle two use the
        // ValueNameTables dictionaries.
        return new List<IndexedTextMap>() {
            new IndexedTextMap(StringTable.Lookup(678438046), new Dictionary<int, string>() { { 1, String.Format(StringTable.Lookup(678438610), StringTable.Lookup(678437563), StringTable.Lookup(678438445)) } }),
            new IndexedTextMap(StringTable.Lookup(678438561), ValueNameTables.LabelsSmall),
            new IndexedTextMap(StringTable.Lookup(678438167), ValueNameTables.LabelsMedium),
            new IndexedTextMap(StringTable.Lookup(678438088), new Dictionary<int, string>() { { 1, String.Format(StringTable.Lookup(678438610), StringTable.Lookup(678437563), StringTable.Lookup(678438478)) } }) };
    }
    public bool IsMatch(string value)
    {
        // False for every value, null included.
        return false;
    }
    public override string ToString()
    {
        return GetName();
    }
}
