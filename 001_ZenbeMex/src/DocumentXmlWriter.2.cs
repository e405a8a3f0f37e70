/// <summary>
/// Writes a document's custom XML parts into one new package part, and writes nothing when there
/// are no custom parts or the context mode is 0. WriteDocument creates the part, makes it current
/// with BeginPart, writes one item per custom part and closes it with EndPart. WriteDataStoreItem
/// takes its writer from the context rather than a parameter, so it only makes sense between
/// BeginPart and EndPart.
/// </summary>
internal static class DocumentXmlWriter
{
    internal static void WriteDocument(ChartContext3 context)
    {
        ZenbeMex.DocumentBase document = context.GetDocument();
        if (document.GetCustomXmlParts().GetCount() == 0 || context.GetMode() == 0)
            return;

        XmlWriter writer = context.CreatePart(StringTable2.Lookup(-2076425521), StringTable2.Lookup(-2076425474), context.GetPartNames().NextName());
        context.BeginPart(writer);
        writer.WriteDocument(StringTable2.Lookup(-2076424914));

        foreach (NodeCollection3 part in document.GetCustomXmlParts())
        {
            WriteDataStoreItem(part, context);
        }
        writer.WriteEndDocument();
        context.EndPart();
    }

    private static void WriteDataStoreItem(NodeCollection3 part, ChartContext3 context)
    {
        XmlWriter writer = context.GetWriter();
        writer.WriteStartElement(StringTable2.Lookup(-2076424867));
        writer.WriteAttribute(StringTable2.Lookup(-2076424884), part.GetPrefixMappings());
        writer.WriteStartElement(StringTable2.Lookup(-2076424845));
        writer.WriteAttribute(StringTable2.Lookup(-2076424860), EnumStringConverter.NormalizeLanguageTag(part.GetSchemaUri()));
        writer.WriteOptionalAttribute(StringTable2.Lookup(-2076424817), part.GetItemId());
        // The first WriteEndElement closes the inner element and the second the outer one.
        writer.WriteEndElement();
        writer.WriteEndElement();
    }
}
