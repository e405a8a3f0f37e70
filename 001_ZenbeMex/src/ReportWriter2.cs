/// <summary>
/// Writes a drawing extension as one XML element. The element gets two fixed attributes and a part
/// name that depends on whether the export mode is FlatOpc, then the extension's id and name. After
/// those come its attribute items, a wrapper element per child, and its named content items, and
/// then the element is ended and completed. A null extension writes nothing. The context is cast to
/// AttributeWriter2 for the nested writers, so it has to implement that type or the cast throws.
/// </summary>
internal static class ReportWriter2
{
    internal static void WriteSection(DrawingExtension c, WriteContext cx)
    {
        if (c == null)
        {
            return;
        }

        DocumentWriter b = cx.GetWriter();
        b.WriteStartElement(StringTable.GetString(1247594181));

        b.WriteAttribute(StringTable.GetString(1247594153), StringTable.GetString(1247594138));

        // Passes true for the flag only when the export mode is FlatOpc.
        b.WriteAttribute(StringTable.GetString(1247594072), NamespaceRegistry.GetPartName(OpenXmlNamespace.DrawingMLMain, cx.GetWarningInfo() == ExportMode3.FlatOpc));

        // Output attributes of xml element.
        b.WriteAttribute(StringTable.GetString(1247602825), c.GetId());
        b.WriteAttribute(StringTable.GetString(1247139446), c.GetName());

        if (c.GetAttributeItems() != null)
        {
            // Output child attribute elements.
            foreach (ColorSource attrOfElem in c.GetAttributeItems())
            {
                ChartXmlWriter3.WriteChartElement(attrOfElem, (AttributeWriter2)cx);
            }
        }

        if (c.GetChildren() != null)
        {
            // Output child elements.
            foreach (DrawingExtensionChild elem in c.GetChildren())
            {
                WriteChild(elem, cx);
            }
        }

        // Called even when the content items are null; whatever happens then is up to
        // DrawingWriter.
        DrawingWriter.WriteItemsNamed(StringTable.GetString(1247037492), c.GetContentItems(), (AttributeWriter2)cx);

        b.WriteEndElement(StringTable.GetString(1247594181));
        b.CompleteElement();
    }

    private static void WriteChild(DrawingExtensionChild q, WriteContext cx)
    {
        DocumentWriter b = cx.GetWriter();
        b.WriteStartElement(StringTable.GetString(1247594058));
        // Each child's items are handed to the listeners between its own start and end tags.
        ListenerBroadcaster.NotifyAll(StringTable.GetString(1247024265), q.GetItems(), cx);
        b.WriteEndElement(StringTable.GetString(1247594058));
    }
}
