/*
 * Describes a catalog entry whose extension, title and path come from StringTable and whose key is
 * null. Mappings pairs format names with small tables from an index to a sample name. IsMatch
 * accepts four extensions regardless of case, which is a narrower set than the formats listed in
 * Mappings.
 */
using System.Collections.Generic;

internal sealed class CssKeywordCatalog : IEntry
{
    public string DefaultExtension
    {
        get { return StringTable.Lookup(678438445); }
    }

    public string Title
    {
        get { return StringTable.Lookup(678444716); }
    }

    public string GetPath
    {
        get { return StringTable.Lookup(678444731); }
    }

    public string GetKey
    {
        get { return null; }
    }

    public IList<IndexedTextMap> Mappings
    {
        get
        {
            // A new list is built on every read, so changes a caller makes do not carry over to
            // later reads. Several formats share sample names, and some tables start at index 1.
            return new List<IndexedTextMap>
            {
                new IndexedTextMap("Doc", new Dictionary<int, string>{{0, "Sample1"}}),
                new IndexedTextMap("Docx", new Dictionary<int, string>{{1, "Sample2"}, {2, "Sample2"}, {3, "Sample3"}}),
                new IndexedTextMap("Rtf", new Dictionary<int, string>{{1, "Sample1"}}),
                new IndexedTextMap("Txt", new Dictionary<int, string>{{0, "Sample4"}}),
                new IndexedTextMap("Log", new Dictionary<int, string>{{0, "Sample5"}}),
                new IndexedTextMap("Json", new Dictionary<int, string>{{0, "Sample4"}}),
                new IndexedTextMap("Xml", new Dictionary<int, string>{{1, "Sample6"}, {2, "Sample4"}}),
                new IndexedTextMap("Html", new Dictionary<int, string>{{1, "Sample7"}}),
                new IndexedTextMap("Htm", new Dictionary<int, string>{{1, "Sample6"}}),
                new IndexedTextMap("Md", new Dictionary<int, string>{{0, "Sample8"}})
            };
        }
    }

    public bool IsMatch(string extension)
    {
        // ToLower uses the current culture and throws on a null extension. The comparison expects
        // no leading dot, so ".txt" does not match.
        var lower = extension.ToLower();

        if (lower == "log" || lower == "txt" || lower == "xml" || lower == "json")
        {
            return true;
        }

        return false;
    }

    public override string ToString()
    {
        return this.Title;
    }
}
