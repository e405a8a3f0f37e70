/*
 * Describes one fixed entry: the title, description, path and mappings all come from StringTable,
 * the key is null, and IsMatch rejects every value, so this entry never matches any text.
 */
using System.Collections.Generic;

internal sealed class ResourceStrings2 : IEntry
{
    public ResourceStrings2()
    {
    }

    public string GetTitle()
    {
        return StringTable.Lookup(678435969);
    }

    public string GetDescription()
    {
        return StringTable.Lookup(678435998);
    }

    public string GetPath()
    {
        return StringTable.Lookup(678436075);
    }

    public string GetKey()
    {
        return null;
    }

    /// <summary>
    /// Builds a new list on each call, holding six mappings; each pairs a lookup key with a
    /// one-item dictionary from index to text. The first two share the same text, under index 0 and
    /// index 1.
    /// </summary>
    public IList<IndexedTextMap> GetMappings()
    {
        return new List<IndexedTextMap>
        {
            new IndexedTextMap(StringTable.Lookup(678444686), new Dictionary<int, string> { { 0, StringTable.Lookup(678444798) } }),
            new IndexedTextMap(StringTable.Lookup(678444564), new Dictionary<int, string> { { 1, StringTable.Lookup(678444798) } }),
            new IndexedTextMap(StringTable.Lookup(678444666), new Dictionary<int, string> { { 0, StringTable.Lookup(678444611) } }),
            new IndexedTextMap(StringTable.Lookup(678444420), new Dictionary<int, string> { { 0, StringTable.Lookup(678444611) } }),
            new IndexedTextMap(StringTable.Lookup(678436088), new Dictionary<int, string> { { 0, StringTable.Lookup(678444316) } }),
            new IndexedTextMap(StringTable.Lookup(678441546), new Dictionary<int, string> { { 0, StringTable.Lookup(678441566) } })
        };
    }

    public bool IsMatch(string value)
    {
        return false;
    }

    public override string ToString()
    {
        // Returns the description, so a list of entries shows it.
        return GetDescription();
    }
}
