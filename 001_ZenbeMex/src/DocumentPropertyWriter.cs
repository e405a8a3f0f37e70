/*
 * Serializes a document's built-in and custom properties through the ElementWriter taken from the
 * export context, built-in properties first. The built-in section is a single element. It holds
 * text values, numeric values, up to three date elements, an optional count element and a keyword
 * emitted from the document's edit statistics. The custom section is written only when
 * DocumentInfoExporter reports at least one exportable custom property. It then holds a name, type
 * code, optional link source and value for each property that passes the per-property check.
 */
using System;

internal static class DocumentPropertyWriter
{
    internal static void WriteDocumentProperties(ExportContext ctx)
    {
        // Both sections go to the same writer in this order, so the custom-properties element
        // always follows the closed built-in element.
        ElementWriter writer = ctx.GetWriter();
        SerializeBuiltInProperties(writer, ctx.GetSource().Document);
        SerializeCustomProperties(writer, ctx.GetSource().Document);
    }

    private static void SerializeBuiltInProperties(ElementWriter writer, ZenbeMex.Document doc)
    {
        writer.WriteNewLine();
        // Everything written until WriteEndElement near the end of this method lands inside this
        // element, including the count element from SerializeFrameworkProperties and the
        // statistics keyword; the brace block below only groups the calls.
        writer.WriteStartElement(StringTable.GetString(1247303734));
        {
            // Title, Subject, Author, Manager, Company and LastSavedBy go through
            // WriteEscapedElementString, while HyperlinkBase, Category, Keywords and Comments use
            // plain WriteElementString; keep that split when adding a field.
            writer.WriteEscapedElementString(StringTable.GetString(1247303714), doc.BuiltInDocumentProperties.Title);
            writer.WriteEscapedElementString(StringTable.GetString(1247303709), doc.BuiltInDocumentProperties.Subject);
            writer.WriteEscapedElementString(StringTable.GetString(1247303694), doc.BuiltInDocumentProperties.Author);
            writer.WriteEscapedElementString(StringTable.GetString(1247305720), doc.BuiltInDocumentProperties.Manager);
            writer.WriteEscapedElementString(StringTable.GetString(1247305705), doc.BuiltInDocumentProperties.Company);
            writer.WriteElementString(StringTable.GetString(1247305690), doc.BuiltInDocumentProperties.HyperlinkBase);
            writer.WriteEscapedElementString(StringTable.GetString(1247305673), doc.BuiltInDocumentProperties.LastSavedBy);
            writer.WriteElementString(StringTable.GetString(1247305657), doc.BuiltInDocumentProperties.Category);
            writer.WriteElementString(StringTable.GetString(1247305641), doc.BuiltInDocumentProperties.Keywords);
            writer.WriteElementString(StringTable.GetString(1247305625), doc.BuiltInDocumentProperties.Comments);
            // The six counts and editing time are passed to WriteAttributeString as the property
            // values themselves, not formatted strings.
            writer.WriteAttributeString(StringTable.GetString(1247296161), doc.BuiltInDocumentProperties.RevisionNumber);
            writer.WriteAttributeString(StringTable.GetString(1247296146), doc.BuiltInDocumentProperties.TotalEditingTime);
            writer.WriteAttributeString(StringTable.GetString(1247296140), doc.BuiltInDocumentProperties.Pages);
            writer.WriteAttributeString(StringTable.GetString(1247296124), doc.BuiltInDocumentProperties.Words);
            writer.WriteAttributeString(StringTable.GetString(1247296108), doc.BuiltInDocumentProperties.Characters);
            writer.WriteAttributeString(StringTable.GetString(1247296092), doc.BuiltInDocumentProperties.CharactersWithSpaces);

            // A date still equal to DateTime.MinValue produces no element at all, so unset dates
            // simply vanish from the output.
            WriteDateTimeProperty(writer, StringTable.GetString(1247305610), doc.BuiltInDocumentProperties.CreatedTime);
            WriteDateTimeProperty(writer, StringTable.GetString(1247305589), doc.BuiltInDocumentProperties.LastPrinted);
            WriteDateTimeProperty(writer, StringTable.GetString(1247305595), doc.BuiltInDocumentProperties.LastSavedTime);
        }
        // Reads GetCount from the same Statistics object before Reset is called on it below;
        // moving this call after the Reset changes which count is written.
        SerializeFrameworkProperties(writer, doc);

        EditStatistics statistics = doc.GetDocumentData().Statistics;
        statistics.Reset();
        // The keyword value is taken only after Reset has run on the statistics object.
        KeywordEmitter.Emit(writer, StringTable.GetString(1247400310), statistics.GetValue());

        writer.WriteEndElement();
        writer.WriteNewLine();
    }

    private static void SerializeFrameworkProperties(ElementWriter writer, ZenbeMex.Document doc)
    {
        // A count of zero writes nothing, so the element appears only when the count is nonzero.
        int nPRL = doc.GetDocumentData().Statistics.GetCount();
        if (nPRL != 0)
        {
            writer.WriteStartElement(StringTable.GetString(1247400280));
            writer.WriteValue(nPRL);
            writer.WriteEndElement();
        }
    }

    private static void SerializeCustomProperties(ElementWriter writer, ZenbeMex.Document doc)
    {
        // When nothing is exportable, the method returns before opening the element, so no empty
        // custom-properties element is produced.
        if (!DocumentInfoExporter.HasExportableProperties(doc.CustomDocumentProperties))
            return;

        writer.WriteStartElement(StringTable.GetString(1247400270));
        foreach (ZenbeMex.Properties.DocumentProperty prop in doc.CustomDocumentProperties)
        {
            // Properties that fail the check are skipped one by one; the element stays open for
            // the rest.
            if (DocumentInfoExporter.IsExportableProperty(prop))
            {
                writer.WriteElementString(StringTable.GetString(1247305557), prop.Name);
                // The property type is written as the code BorderStyleMapper.ToPropertyTypeCode
                // returns for it.
                writer.WriteAttributeString(StringTable.GetString(1247409650), BorderStyleMapper.ToPropertyTypeCode(prop.Type));
                // The link source element is written only when StringHelper.HasText accepts it;
                // otherwise the property has just name, type and value.
                if (StringHelper.HasText(prop.GetLinkSource()))
                    writer.WriteElementString(StringTable.GetString(1247305524), prop.GetLinkSource());
                writer.WriteElementString(StringTable.GetString(1247305541), GetPropertyStringValue(prop));
            }
        }
        writer.WriteEndElement();
    }

    /// <summary>
    /// Writes the date as six separate attributes down to whole seconds; milliseconds and
    /// DateTime.Kind are not written.
    /// </summary>
    private static void WriteDateTimeProperty(ElementWriter writer, string tagName, DateTime value)
    {
        if (value == DateTime.MinValue)
            return;

        writer.WriteStartElement(tagName);
        writer.WriteAttributeString(StringTable.GetString(1247296066), value.Year);
        writer.WriteAttributeString(StringTable.GetString(1247296056), value.Month);
        writer.WriteAttributeString(StringTable.GetString(1247296054), value.Day);
        writer.WriteAttributeString(StringTable.GetString(1247296044), value.Hour);
        writer.WriteAttributeString(StringTable.GetString(1247296026), value.Minute);
        writer.WriteAttributeString(StringTable.GetString(1247296023), value.Second);
        writer.WriteEndElement();
    }

    /// <summary>
    /// Boolean properties become one of two fixed string-table entries chosen by ToBool; every
    /// other type is written through the property's ToString.
    /// </summary>
    private static string GetPropertyStringValue(ZenbeMex.Properties.DocumentProperty documentProperty)
    {
        if (documentProperty.Type == ZenbeMex.Properties.PropertyType.Boolean)
            return documentProperty.ToBool() ? StringTable.GetString(1247029289) : StringTable.GetString(1247081335);
        else
            return documentProperty.ToString();
    }
}
