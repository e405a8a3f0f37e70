/*
 * Writes a smart tag as an element with Uri and Element attributes and an optional property list.
 * WriteSmartTag leaves its element open, and CloseElement must be called afterwards to close it.
 */
using ZenbeMex.Markup;

internal static class SmartTagXmlWriter
{
    /// <summary>
    /// The element opened here is not closed in this method; each named efsg call elsewhere is
    /// matched by a later no-argument efsg.
    /// </summary>
    internal static void WriteSmartTag(SmartTag smartTag, XmlWriter writer)
    {
        writer.efsg(StringTable2.Lookup(-2076417540));
        writer.cmvb(StringTable2.Lookup(-2076414415), smartTag.Uri);
        writer.cmvb(StringTable2.Lookup(-2076417565), smartTag.Element);
        WriteProperties(smartTag.Properties, writer);
    }
    private static void WriteProperties(CustomXmlPropertyCollection properties, XmlWriter writer)
    {
        // An empty collection writes nothing, so no empty wrapper element appears.
        if (properties.Count == 0)
        {
            return;
        }
        writer.efsg(StringTable2.Lookup(-2076418029));
        foreach (CustomXmlProperty property in properties)
        {
            writer.efsg(StringTable2.Lookup(-2076418048));
            writer.cmvb(StringTable2.Lookup(-2076414415), property.Uri);
            writer.cmvb(StringTable2.Lookup(-2076419453), property.Name);
            writer.cmvb(StringTable2.Lookup(-2076420148), property.Value);
            writer.efsg();
        }
        writer.efsg();
    }
    internal static void CloseElement(XmlWriter writer)
    {
        writer.efsg();
    }
}
