/*
 * Writes the document's custom properties as a separate XML part, one element per exportable
 * property carrying a running id, the name, an optional link target and a single typed value
 * child. Nothing is written when no property qualifies. WriteCustomProperties drives the loop and
 * WritePropertyValue picks the value element from the property's type.
 */
using System;
using ZenbeMex;
using ZenbeMex.Properties;

internal static class DocumentPropertyExporter
{
    internal static void WriteCustomProperties(DocumentHolder holder) {
        // Returning here avoids creating a part when no property passes the exportable check.
        if (!DocumentPropertiesExporter.HasExportableProperties(holder.GetDocument().CustomDocumentProperties)) {
            return;
        }

        XmlWriter writer = holder.CreateWriter(StringTable2.Lookup(-2076400562), StringTable2.Lookup(-2076400533), holder.GetPart().GetContentType());
        writer.WriteStyleClose();

        // Ids start at 2 and advance only for written properties; e.g. three properties with the
        // second skipped get ids 2 and 3.
        int propertyId = 2;

        foreach (DocumentProperty property in holder.GetDocument().CustomDocumentProperties) {
            if (!DocumentPropertiesExporter.IsExportable(property)) {
                continue;
            }

            writer.WriteStartElement(StringTable2.Lookup(-2076356636));

            writer.WriteAttribute(StringTable2.Lookup(-2076357099), StringTable2.Lookup(-2076400479));
            writer.WriteAttribute(StringTable2.Lookup(-2076357119), NumberFormatter3.FormatValue(propertyId));
            writer.WriteAttribute(StringTable2.Lookup(-2076914704), property.Name);
            // The optional form is used because a property may have no link target.
            writer.WriteOptionalAttribute(StringTable2.Lookup(-2076357057), property.GetLinkTarget());

            WritePropertyValue(property, writer);

            writer.WriteEndElement();

            propertyId++;
        }

        writer.WriteEndDocument();
    }

    private static void WritePropertyValue(DocumentProperty property, ElementWriter3 writer) {
        // Each supported type writes exactly one child element holding the formatted value;
        // booleans choose between two fixed strings.
        switch (property.Type) {
            case PropertyType.Boolean:
                writer.WriteStartElement(StringTable2.Lookup(-2076400388));
                writer.WriteString(property.ToBool() ? StringTable2.Lookup(-2076897078) : StringTable2.Lookup(-2076897058));
                writer.WriteEndElement();
                break;
            case PropertyType.Number:
                writer.WriteStartElement(StringTable2.Lookup(-2076400402));
                writer.WriteString(NumberFormatter3.FormatValue(property.ToInt()));
                writer.WriteEndElement();
                break;
            case PropertyType.Double:
                writer.WriteStartElement(StringTable2.Lookup(-2076399846));
                writer.WriteString(NumberFormatter3.FormatValue(property.ToDouble()));
                writer.WriteEndElement();
                break;
            case PropertyType.String:
                writer.WriteStartElement(StringTable2.Lookup(-2076399850));
                writer.WriteText((string)property.Value);
                writer.WriteEndElement();
                break;
            case PropertyType.DateTime:
                writer.WriteStartElement(StringTable2.Lookup(-2076399866));
                writer.WriteString(NumberFormatter3.FormatDateTime(property.ToDateTime()));
                writer.WriteEndElement();
                break;
            // An unlisted type throws InvalidOperationException, ending the export partway through
            // the document.
            default:
                throw new System.InvalidOperationException(StringTable2.Lookup(-2076399820));
        }
    }
}
