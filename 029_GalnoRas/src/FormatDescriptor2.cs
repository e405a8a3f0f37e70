/*
 * Supplies one IEntry description. The name, extension, path and mappings all come from
 * StringTable lookups and the key is null. IsMatch accepts a format string when its lowercased
 * form equals one of two looked-up names.
 */
using System;
using System.Collections.Generic;

internal sealed class FormatDescriptor2 : IEntry
{
    public string GetName() =>
        StringTable.Lookup(678441352);

    public string Extension() =>
        StringTable.Lookup(678441350);

    public string GetKey() =>
        null;

    public string GetPath() =>
        StringTable.Lookup(678441372);

    /// <summary>
    /// A new list and new dictionaries are built on every call, so a caller can change the result
    /// without affecting later calls.
    /// </summary>
    public System.Collections.Generic.IList<IndexedTextMap> GetMappings() =>
        new System.Collections.Generic.List<IndexedTextMap>() {
    new IndexedTextMap(StringTable.Lookup(678444564), new System.Collections.Generic.Dictionary<int, string> (){{1,StringTable.Lookup(678444798)}}),
    new IndexedTextMap(StringTable.Lookup(678444686), new System.Collections.Generic.Dictionary<int, string> (){{0,StringTable.Lookup(678444798)}}),
    new IndexedTextMap (StringTable.Lookup(678441444), new System.Collections.Generic.Dictionary<int, string> (){ {0, StringTable.Lookup(678444316) } }),
    new IndexedTextMap(StringTable.Lookup(678444420), new System.Collections.Generic.Dictionary<int, string> (){ {0, StringTable.Lookup(678444611) } })
};

    public bool IsMatch(string format)
    {
        // ToLower uses the current culture, and a null format throws here.
        var chechformat = format.ToLower();
        if (chechformat == StringTable.Lookup(678442667) || chechformat == StringTable.Lookup(678442657))
        {
            return true;
        }

        return false;
    }

    public override string ToString()
    {
        return GetName();
    }
}
