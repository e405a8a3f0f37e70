/*
 * Writes one web extension as its own package part through a PackageExporter. WriteExtension makes
 * a one-use writer, which names the part from the exporter's part counter and opens it. The writer
 * then writes the root declaration and the extension element, closes the part and returns the
 * value that StartPart gave back. The element holds the extension's attributes, its reference,
 * alternate references, properties, bindings and a relationship element for embedded data, in that
 * order.
 */
using System;
using ZenbeMex.Saving;
using ZenbeMex.WebExtensions;

internal sealed class WebExtensionWriter
{
    private WebExtensionWriter(PackageExporter d)
    {
        this.exporter = d;
    }

    internal static string WriteExtension(PackageExporter d, ArchiveEntry e, WebExtension x)
    {
        WebExtensionWriter writer = new WebExtensionWriter(d);
        return writer.WritePart(e, x);
    }

    private string WritePart(ArchiveEntry d, WebExtension e)
    {
        // The same counter value names the part and is passed to StartPart, so the counter must
        // not change between these two reads.
        string param = string.Format(StringTable2.Lookup(-2076416325), this.exporter.FormatPartIndex(this.exporter.GetPartCounter().GetValue()));
        string value;
        XmlWriter writer = this.exporter.StartPart(d, param, StringTable2.Lookup(-2076416351), this.exporter.GetPartCounter().GetValue(), out value);
        this.exporter.WriteRootDeclaration(writer);
        this.WriteExtensionElement(writer, e);
        // The declaration must come before the element and EndPart after it, since all three work
        // on the part that StartPart opened.
        this.exporter.EndPart();
        return value;
    }

    private void WriteExtensionElement(XmlWriter d, WebExtension e)
    {
        d.WriteStartDocument(StringTable2.Lookup(-2076416272));
        d.WriteAttribute(StringTable2.Lookup(-2076436198), StringTable2.Lookup(-2076436213));
        d.WriteAttribute(StringTable2.Lookup(-2076903949), e.Id);
        d.WriteTrueFlag(StringTable2.Lookup(-2076397654), e.IsFrozen);
        WebExtensionWriter.WriteReference(d, e.Reference);
        WebExtensionWriter.WriteReferences(d, e.AlternateReferences);
        WebExtensionWriter.WriteProperties(d, e.Properties);
        WebExtensionWriter.WriteBindings(d, e.Bindings);
        // The relationship element is written even when there is no embedded data, using an empty
        // EmbeddedObjectData2 in that case.
        NodeWriter.WriteRelationshipElement(e.GetEmbeddedData() ?? new EmbeddedObjectData2(), this.exporter, StringTable2.Lookup(-2076436154));
        d.WriteEndDocument();
    }

    private static void WriteReference(XmlWriter d, WebExtensionReference e)
    {
        d.WriteStartElement(StringTable2.Lookup(-2076436108));
        d.WriteAttribute(StringTable2.Lookup(-2076903949), e.Id);
        d.WriteAttribute(StringTable2.Lookup(-2076717247), e.Version);
        d.WriteAttribute(StringTable2.Lookup(-2076935674), e.Store);
        // The store type enum is written as text through EnumStringConverter, not as its number.
        d.WriteAttribute(StringTable2.Lookup(-2076398031), EnumStringConverter.FormatWebExtensionStoreType(e.StoreType));
        d.WriteEndElement(StringTable2.Lookup(-2076436108));
    }

    private static void WriteReferences(XmlWriter d, WebExtensionReferenceCollection e)
    {
        // An empty collection still yields its element, written empty, and the method returns
        // before opening a second one.
        if (WebExtensionWriter.WriteEmptyIfNone<WebExtensionReference>(e, d, StringTable2.Lookup(-2076436071)))
        {
            return;
        }
        d.WriteStartElement(StringTable2.Lookup(-2076436071));
        foreach (WebExtensionReference e2 in e)
        {
            WebExtensionWriter.WriteReference(d, e2);
        }
        d.WriteEndElement(StringTable2.Lookup(-2076436071));
    }

    private static void WriteProperties(XmlWriter d, WebExtensionPropertyCollection e)
    {
        if (WebExtensionWriter.WriteEmptyIfNone<WebExtensionProperty>(e, d, StringTable2.Lookup(-2076436092)))
        {
            return;
        }
        d.WriteStartElement(StringTable2.Lookup(-2076436092));
        foreach (WebExtensionProperty webExtensionProperty in e)
        {
            // Each property becomes one element whose attributes come from the array as name-value
            // pairs: name first, then value.
            d.WriteElementWithAttributes(StringTable2.Lookup(-2076436056), new object[]
            {
                StringTable2.Lookup(-2076914704),
                webExtensionProperty.Name,
                StringTable2.Lookup(-2076847359),
                webExtensionProperty.Value
            });
        }
        d.WriteEndElement(StringTable2.Lookup(-2076436092));
    }

    private static void WriteBindings(XmlWriter d, WebExtensionBindingCollection e)
    {
        if (WebExtensionWriter.WriteEmptyIfNone<WebExtensionBinding>(e, d, StringTable2.Lookup(-2076436002)))
        {
            return;
        }
        d.WriteStartElement(StringTable2.Lookup(-2076436002));
        foreach (WebExtensionBinding webExtensionBinding in e)
        {
            // Each binding gets id, type converted to text, and app reference attributes, in that
            // order.
            d.WriteElementWithAttributes(StringTable2.Lookup(-2076436020), new object[]
            {
                StringTable2.Lookup(-2076903949),
                webExtensionBinding.Id,
                StringTable2.Lookup(-2076907344),
                EnumStringConverter.FormatWebExtensionBindingType(webExtensionBinding.BindingType),
                StringTable2.Lookup(-2076397997),
                webExtensionBinding.AppRef
            });
        }
        d.WriteEndElement(StringTable2.Lookup(-2076436002));
    }

    private static bool WriteEmptyIfNone<T>(BaseWebExtensionCollection<T> d, XmlWriter e, string x) where T : class
    {
        // Returns whether the collection was empty, so a true result tells the caller the empty
        // element is already written.
        bool flag = d.Count == 0;
        if (flag)
        {
            e.WriteEmptyElement(x);
        }
        return flag;
    }

    private readonly PackageExporter exporter;
}
