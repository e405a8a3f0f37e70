/*
 * Holds a fixed table of name pairs read from the string table and answers whether a font's name
 * is one of its keys. It also writes an element with two fixed attributes, an optional attribute
 * taken from mName, and then the inner content.
 */
using System.Collections.Generic;

internal sealed class NameMapping : WidthScaler
{
    private readonly string mName;
    private static readonly Dictionary<string, string> sMappings;

    static NameMapping()
    {
        // Dictionary.Add throws on a repeated key, so every key listed here must be distinct; the
        // last pair maps a string to itself.
        sMappings = new Dictionary<string, string>();
        sMappings.Add(StringTable.Get(1247149746), StringTable.Get(1247091576));
        sMappings.Add(StringTable.Get(1247096331), StringTable.Get(1247091560));
        sMappings.Add(StringTable.Get(1247096418), StringTable.Get(1247091536));
        sMappings.Add(StringTable.Get(1247096378), StringTable.Get(1247091515));
        sMappings.Add(StringTable.Get(1247023619), StringTable.Get(1247146249));
        sMappings.Add(StringTable.Get(1247091495), StringTable.Get(1247091470));
        sMappings.Add(StringTable.Get(1247091440), StringTable.Get(1247091417));
        sMappings.Add(StringTable.Get(1247091406), StringTable.Get(1247091368));
        sMappings.Add(StringTable.Get(1247023730), StringTable.Get(1247091350));
        sMappings.Add(StringTable.Get(1247092853), StringTable.Get(1247091332));
        sMappings.Add(StringTable.Get(1247092952), StringTable.Get(1247091305));
        sMappings.Add(StringTable.Get(1247092910), StringTable.Get(1247091288));
        sMappings.Add(StringTable.Get(1247146819), StringTable.Get(1247146819));
    }

    protected override void WriteAttributes(AttributeWriter2 writer)
    {
        writer.WriteStartElement();
        writer.WriteAttribute(StringTable.Get(1247094334), StringTable.Get(1247093870));
        writer.WriteAttribute(StringTable.Get(1247093850), StringTable.Get(1247091265));
        writer.WriteOptionalAttribute(StringTable.Get(1247093835), mName);
        GetInner().Write(writer);
        writer.WriteEndElement();
    }

    internal static bool HasMapping(Font2 font)
    {
        // Matching uses the default string comparer, so it is exact and case-sensitive; only the
        // keys are checked, and the mapped values are not read here.
        return sMappings.ContainsKey(font.GetName());
    }
}
