/*
 * Fixed descriptor for config-file extensions. Every accessor returns constant text, and Entries
 * builds a new list of extension-to-text maps on each call. IsMatch accepts ".cfg" or ".config"
 * regardless of case.
 */
using System.Collections.Generic;

internal sealed class FormatDescriptor3 : IEntry
{
    public FormatDescriptor3()
    {

    }

    [System.Runtime.CompilerServices.SpecialName]
    public string GetPath()
    {
        return "..";
    }

    [System.Runtime.CompilerServices.SpecialName]
    public string GetExtension()
    {
        return ".cfg";
    }

    [System.Runtime.CompilerServices.SpecialName]
    public string GetDescription()
    {
        return "config-file extension";
    }

    [System.Runtime.CompilerServices.SpecialName]
    public string GetKey()
    {
        // There is no key, so callers reading it receive null and must allow for that.
        return null;
    }

    [System.Runtime.CompilerServices.SpecialName]
    public IList<IndexedTextMap> Entries()
    {
        // A fresh list is built on every call, so a caller can change it without affecting later
        // calls. Each map is keyed by an int, which is 0 or 1 here.
        return new List<IndexedTextMap>
        {
            new IndexedTextMap(".cfg", new Dictionary<int, string>
            {
                {
                    0,
                    "Config file"
                }
            }),
            new IndexedTextMap("..cfg", new Dictionary<int, string>
            {
                {
                    0,
                    "Config file with 2 extensions"
                }
            }),
            new IndexedTextMap(".config", new Dictionary<int, string>
            {
                {
                    1,
                    "Config file"
                }
            }),
            new IndexedTextMap("..config", new Dictionary<int, string>
            {
                {
                    0,
                    "Config file with 2 extensions"
                }
            }),
            new IndexedTextMap(".txt", new Dictionary<int, string>
            {
                {
                    1,
                    "Text-file"
                }
            })
        };
    }

    public bool IsMatch(string extension)
    {
        // Lowercasing first makes ".CFG" and ".Config" match. Only these two dotted strings are
        // accepted, so "cfg" without a dot and ".txt" both return false.
        string text = extension.ToLower();
        if (text == ".cfg")
        {
            return true;
        }
        if (text == ".config")
        {
            return true;
        }
        return false;
    }

    public override string ToString()
    {
        return GetDescription();
    }
}
