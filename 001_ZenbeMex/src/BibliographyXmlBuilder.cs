/*
 * Builds an XML bibliography document in a MemoryStream. The fluent Add methods collect sources
 * and extra elements, and Build writes them out in a fixed order: a root with two attributes, a
 * locale section, the extra elements, then each source's own XML. Build returns the stream rewound
 * to the start. Locale fragments are read once from an embedded resource into a static dictionary,
 * keyed by an integer attribute that each fragment carries.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using ZenbeMex.Bibliography;

internal sealed class BibliographyXmlBuilder
{
    private readonly string rootName;
    private readonly int localeId;
    private readonly List<Source> sources = new List<Source>();
    private readonly Dictionary<string, string> extraElements = new Dictionary<string, string>();
    /// <summary>
    /// Filled once by the type initializer. A repeated id in the resource makes Dictionary.Add
    /// throw, and that failure surfaces the first time the type is used.
    /// </summary>
    private static readonly Dictionary<int, string> localeFragments = LoadLocaleFragments();

    internal BibliographyXmlBuilder(string rootName, int localeId) { this.rootName = rootName; this.localeId = localeId; }

    internal Stream Build()
    {
        MemoryStream stream = new MemoryStream();
        var writer = new IndentedXmlWriter(stream, false);

        writer.WriteStartDocument(rootName);
        writer.WriteAttribute(StringTable2.Lookup(-2076779361), StringTable2.Lookup(-2076779383));
        writer.WriteAttribute(StringTable2.Lookup(-2076910360), StringTable2.Lookup(-2076779383));

        WriteLocales(writer, localeId, CollectLocaleIds());
        foreach (var entry in extraElements) { WriteExtraElement(writer, entry); }
        foreach (var source in sources) { writer.WriteRaw(source.ToXml()); }

        writer.EndDocument();
        // Rewound so the caller reads the document from its first byte rather than from the end of
        // what was written.
        stream.Position = 0;
        return stream;
    }

    /// <summary>
    /// A flag is stored with a null value, which WriteExtraElement writes as a raw line instead of
    /// an element. Passing false neither stores the flag nor removes one added earlier, and adding
    /// the same name again overwrites the earlier entry.
    /// </summary>
    internal BibliographyXmlBuilder AddFlag(string name, bool enabled) { if (enabled) { extraElements[name] = null; } return this; }
    /// <summary>
    /// A null value is ignored, so it can never turn an existing element into a flag.
    /// </summary>
    internal BibliographyXmlBuilder AddElement(string name, string value) { if (value != null) { extraElements[name] = value; } return this; }
    internal BibliographyXmlBuilder AddSource(Source source) { sources.Add(source); return this; }
    internal BibliographyXmlBuilder AddSources(IEnumerable<Source> items) { sources.AddRange(items); return this; }

    private List<int> CollectLocaleIds()
    {
        var ids = new List<int>();
        foreach (var source in sources) { if (source.HasLocaleId()) { ids.Add(source.GetLocaleId()); } }
        return ids;
    }

    private static void WriteExtraElement(IndentedXmlWriter writer, KeyValuePair<string, string> entry)
    {
        // A null value marks a flag: the key itself is written raw. Otherwise an element named by
        // the key wraps the value.
        if (entry.Value != null) { writer.WriteElementString(entry.Key, entry.Value); } else { writer.WriteRawLine(entry.Key); }
    }

    private static void WriteLocales(IndentedXmlWriter writer, int defaultLocaleId, List<int> localeIds)
    {
        writer.WriteStartElement(StringTable2.Lookup(-2076819396));
        writer.WriteIntElement(StringTable2.Lookup(-2076819409), defaultLocaleId);
        var uniqueIds = new UniqueSet<int>(localeIds);
        // The default locale is added after the ids collected from the sources, so its fragment is
        // written even when no source carries a locale id.
        uniqueIds.Add(defaultLocaleId);
        foreach (var id in uniqueIds) { WriteLocaleFragment(writer, id); }
        writer.EndElement();
    }

    private static void WriteLocaleFragment(IndentedXmlWriter writer, int id)
    {
        string fragment;
        // Ids with no loaded fragment are skipped without output or error.
        if (localeFragments.TryGetValue(id, out fragment)) { writer.WriteRaw(fragment); }
    }

    private static Dictionary<int, string> LoadLocaleFragments()
    {
        using (var resource = ResourceLoader4.OpenResource(StringTable2.Lookup(-2076819363)))
        {
            var reader = new XmlReaderWrapper(resource, true);
            string rootElement = reader.GetLocalName();
            var fragments = new Dictionary<int, string>();
            if (reader.ReadStartElement(rootElement))
            {
                // Reads each child element of the resource root as a raw fragment until the root's
                // end tag is reached.
                while (!reader.IsEndElement(rootElement))
                {
                    var fragment = reader.ReadElementValue();
                    int id = ParseLocaleId(fragment);
                    fragments.Add(id, fragment);
                }
            }
            return fragments;
        }
    }

    private static int ParseLocaleId(string fragment)
    {
        var reader = new XmlReaderWrapper(fragment, null);
        // int.Parse throws if the attribute is missing or is not an integer, which makes the
        // fragment loading fail.
        return int.Parse(reader.GetAttribute(StringTable2.Lookup(-2076782194), null));
    }
}
