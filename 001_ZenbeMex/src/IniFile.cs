#pragma warning disable
using System.Drawing;
using System.IO;
using System.Text;
using System.Collections.Generic;

/// <summary>
/// For internal use only. Represents substitution information for a font name.
/// </summary>
internal sealed class IniFile
{
    /// <summary>
    /// A dictionary that has the font name as key and a list of its substitution font names as value.
    /// </summary>
    private LookupTable2<List<string>> substitutions = new LookupTable2<List<string>>(false);

    /// <summary>
    /// Initializes a new instance of the <see cref="IniFile"/> class.
    /// </summary>
    internal IniFile()
    {
    }

    /// <summary>
    /// Reads substitution information from a stream.
    /// </summary>
    public static IniFile Load(Stream stream)
    {
        // Entries are collected into a fresh table and attached to the result only after the whole
        // stream has been read.
        XmlReaderWrapper reader = new XmlReaderWrapper(stream);
        LookupTable2<List<string>> table = new LookupTable2<List<string>>(false);

        // Only Document children of Root are processed; any other element is passed over.
        while (reader.bcub("Root"))
        {
            if (reader.GetLocalName() == "Document")
            {
                ReadDocument(reader, table);
            }
        }

        return new IniFile() { substitutions = table };
    }

    private static void ReadDocument(XmlReaderWrapper reader, LookupTable2<List<string>> table)
    {
        while (reader.bcub("Document"))
        {
            if (reader.GetLocalName() == "SubstFont")
            {
                string name = reader.GetAttribute("Name", string.Empty);
                List<string> names = SplitNames(reader.GetAttribute("Names", string.Empty));
                // An entry is stored only when it has a valid name and at least one substitute.
                if (StringHelper.IsValid(name) && names.Count > 0)
                    table.cpse(name, names);
            }
        }
    }

    /// <summary>
    /// Splits on commas and trims each part, so "Arial, Helvetica" gives ["Arial", "Helvetica"].
    /// This reverses what JoinNames writes.
    /// </summary>
    private static List<string> SplitNames(string text)
    {
        List<string> names = new List<string>();

        foreach (string part in text.Split(new[] { ',' }))
            if (StringHelper.IsValid(part))
                names.Add(part.Trim());
        return names;
    }

    /// <summary>
    /// Reads substitution information from an embedded resource.
    /// </summary>
    public static IniFile LoadBundled()
    {
        using (Stream stream = CultureLookup.beaq("fontSubst.xml"))
            return Load(stream);
    }

    /// <summary>
    /// Reads substitution information for Microsoft-compatible fonts from an embedded resource.
    /// </summary>
    public static IniFile LoadFallback()
    {
        using (Stream stream = CultureLookup.beaq("msComp.xml"))
            return Load(stream);
    }

    /// <summary>
    /// Reads substitution information for helper fonts from an embedded resource.
    /// </summary>
    public static IniFile LoadEmbedded()
    {
        using (Stream stream = CultureLookup.beaq("HelperFonts.xml"))
            return Load(stream);
    }


    /// <summary>
    /// Writes substitution information to a stream.
    /// </summary>
    public void Save(Stream stream)
    {
        IndentedXmlWriter writer = new IndentedXmlWriter(stream, true);
        writer.WriteStartDocument("Root");

        writer.WriteAttribute(StringTable2.Lookup(-2076910360), StringTable2.Lookup(-2076910364));
        writer.WriteStartElement("Document");

        foreach (string name in substitutions.cpsv())
        {
            List<string> names = substitutions[name];
            // Null and empty lists are skipped, so JoinNames is never called with an empty list.
            if ((names != null) && (names.Count != 0))
            {
                writer.WriteStartElement("SubstFont");
                writer.WriteAttribute("Name", name);
                writer.WriteAttribute("Names", JoinNames(names));
                writer.EndElement();
            }
        }

        writer.EndElement();
        writer.EndDocument();
    }

    /// <summary>
    /// Joins with ", " and then drops the trailing separator: ["A", "B"] builds "A, B, " and
    /// returns "A, B". Needs at least one name, otherwise the length would become negative.
    /// </summary>
    private static string JoinNames(List<string> names)
    {
        var builder = new StringBuilder();

        foreach (string name in names)
        {
            builder.Append(name);
            builder.Append(", ");
        }

        builder.Length -= 2;
        return builder.ToString();
    }

    /// <summary>
    /// Returns a list of substitution names for the given font name.
    /// </summary>
    public IEnumerable<string> GetSection(string name)
    {
        if (!StringHelper.IsValid(name)) return null;
        return substitutions[name];
    }

    /// <summary>
    /// Replaces the whole entry. The old entry is removed first, so a null or empty array leaves
    /// the name with no substitutes.
    /// </summary>
    public void SetSection(string name, string[] names)
    {
        if (!StringHelper.IsValid(name)) return;
        substitutions.cpso(name);

        if (names == null) return;
        var list = new List<string>();
        foreach (var item in names)
            list.Add(item);
        if (list.Count > 0)
            substitutions.cpse(name, list);
    }

    /// <summary>
    /// Appends only names not already present. A null array changes nothing; the entry is removed
    /// only when the merge yields no names.
    /// </summary>
    public void AddToSection(string name, string[] names)
    {
        if (!StringHelper.IsValid(name)) return;
        if (names == null) return;

        List<string> merged = MergeNames(substitutions[name], names);
        if (merged.Count > 0)
        {
            substitutions[name] = merged;
        }
        else
        {
            substitutions.cpso(name);
        }
    }

    /// <summary>
    /// An existing list is reused, so it is changed in place.
    /// </summary>
    private static List<string> MergeNames(List<string> existing, string[] names)
    {
        var list = existing == null ? new List<string>() : existing;
        foreach (var item in names)
            if (!list.Contains(item))
                list.Add(item);
        return list;
    }

    /// <summary>
    /// Finds a substitution font for the given name, falling back to the alternative name.
    /// </summary>
    public FontMatch FindFont(string name, FontStyle style, string alternativeName, FontCatalog catalog)
    {
        var match = this.FindFontFor(name, style, catalog);
        // The alternative name is tried only when the primary name gives no match.
        if (match == null && StringHelper.IsValid(alternativeName))
            match = this.FindFontFor(alternativeName, style, catalog);
        return match;
    }

    /// <summary>
    /// Returns the first substitute the catalog resolves for the style, in listed order. Returns
    /// null when none resolves or the name is invalid.
    /// </summary>
    private FontMatch FindFontFor(string name, FontStyle style, FontCatalog catalog)
    {
        if (!StringHelper.IsValid(name))
            return null;

        List<string> names = substitutions[name];

        if (names != null)
        {
            foreach (string substitute in names)
            {
                FontMatch match = catalog.eqro(substitute, style);
                if (match != null) return match;
            }
        }

        return null;
    }
}
