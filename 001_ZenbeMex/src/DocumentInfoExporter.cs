/*
 * Writes a document's built-in and custom properties as elements through an IFileWriter, and
 * writes two optional window settings for a hyperlink. WriteDocumentProperties emits the built-in
 * block first and the custom block second. The custom block is skipped entirely when
 * HasExportableProperties finds nothing, so no empty wrapper element is written. String values in
 * both blocks pass through TranslateStr, which changes them only when the translate flag is set.
 * Custom property names become element names through ToXmlPropName.
 */
using System;
using System.Text;
using ZenbeMex;
using ZenbeMex.Drawing;
using ZenbeMex.Properties;

internal static class DocumentInfoExporter
{
    internal static void WriteDocumentProperties(Document doc, IFileWriter writer, bool translate)
    {
        AddBuiltInProperties(doc.BuiltInDocumentProperties, writer, translate);
        AddCustomProperties(doc.CustomDocumentProperties, writer, translate);
    }

    private static void AddBuiltInProperties(BuiltInDocumentProperties props, IFileWriter writer, bool translate)
    {
        // Opens the built-in wrapper, which the EndElement at the end closes. The child elements
        // appear in the order of the calls below.
        writer.WriteStartElement(StringTable.Get(1247775553));
        AddStringProperty(writer, StringTable.Get(1247775534), props.Title, translate);
        AddStringProperty(writer, StringTable.Get(1247775512), props.Subject, translate);
        AddStringProperty(writer, StringTable.Get(1247775496), props.Author, translate);
        AddStringProperty(writer, StringTable.Get(1247775481), props.Keywords, translate);
        AddStringProperty(writer, StringTable.Get(1247775464), props.Comments, translate);
        AddStringProperty(writer, StringTable.Get(1247775452), props.LastSavedBy, translate);
        // Integer and date fields go straight to the writer with no translation. Only the string
        // fields pass through AddStringProperty.
        writer.WriteIntElement(StringTable.Get(1247775425), props.RevisionNumber);
        writer.WriteIntElement(StringTable.Get(1247775408), props.TotalEditingTime);
        writer.WriteDateElement(StringTable.Get(1247775398), props.LastPrinted);
        writer.WriteDateElement(StringTable.Get(1247775370), props.CreatedTime);
        writer.WriteDateElement(StringTable.Get(1247775354), props.LastSavedTime);
        writer.WriteIntElement(StringTable.Get(1247775336), props.Pages);
        writer.WriteIntElement(StringTable.Get(1247775322), props.Words);
        writer.WriteIntElement(StringTable.Get(1247775316), props.Characters);
        AddStringProperty(writer, StringTable.Get(1247775289), props.Category, translate);
        AddStringProperty(writer, StringTable.Get(1247775272), props.Manager, translate);
        AddStringProperty(writer, StringTable.Get(1247775256), props.Company, translate);
        AddStringProperty(writer, StringTable.Get(1247775240), props.HyperlinkBase, translate);

        // The byte count is written only when the Thumbnail entry holds no blob and its integer
        // value is positive. Otherwise that element is left out.
        DocumentProperty docPropThumbnail = props["Thumbnail"];
        if (docPropThumbnail.GetBlob() == null && docPropThumbnail.ToInt() > 0)
            writer.WriteIntElement(StringTable.Get(1247775218), props.Bytes);

        writer.WriteIntElement(StringTable.Get(1247775212), props.Lines);
        writer.WriteIntElement(StringTable.Get(1247775198), props.Paragraphs);
        writer.WriteIntElement(StringTable.Get(1247775171), props.CharactersWithSpaces);
        // Version is emitted as text from ContentFormatter.ToHexString rather than through
        // WriteIntElement.
        writer.WriteElement(StringTable.Get(1247775150), ContentFormatter.ToHexString(props.Version));
        writer.EndElement();
    }

    private static void AddStringProperty(IFileWriter writer, string name, string value, bool translate)
    {
        writer.WriteElementIfNotEmpty(name, TranslateStr(value, translate));
    }

    private static string TranslateStr(string value, bool translate)
    {
        // With translate off, the value is returned as it is, even when null. With it on, the
        // value must not be null, because Replace is called on it.
        if (!translate)
            return value;

        // Each U+011E character becomes U+00E3, and every other character is kept.
        return value.Replace("\u011E", "\u00E3");
    }

    private static void AddCustomProperties(CustomDocumentProperties props, IFileWriter writer, bool translate)
    {
        if (!HasExportableProperties(props))
            return;

        writer.WriteStartElement(StringTable.Get(1247775134));

        // Each entry is tested again, because HasExportableProperties only proved that at least
        // one entry qualifies.
        foreach (DocumentProperty docProp in props)
        {
            if (IsExportableProperty(docProp))
                AddCustomProperty(docProp, writer, translate);
        }

        writer.EndElement();
    }

    private static void AddCustomProperty(DocumentProperty prop, IFileWriter writer, bool translate)
    {
        // Each property becomes its own element named from the sanitized property name. Every case
        // writes the same attribute key, with a value that depends on the property type.
        writer.WriteStartElement(ToXmlPropName(prop.Name));

        switch (prop.Type)
        {
            case PropertyType.Boolean:
                writer.WriteAttribute(StringTable.Get(1247775101), StringTable.Get(1247136127));
                writer.Seek(prop.ToBool() ? StringTable.Get(1247029289) : StringTable.Get(1247081335));
                break;
            case PropertyType.Number:
                // Number and Double write the same attribute value, and both add the property-set
                // attribute when GetPropertySet returns text. Boolean and DateTime never write it.
                writer.WriteAttribute(StringTable.Get(1247775101), StringTable.Get(1247194453));
                if (!string.IsNullOrEmpty(prop.GetPropertySet()))
                    writer.WriteAttribute(StringTable.Get(1247103720), prop.GetPropertySet());

                writer.Seek(prop.ToString());
                break;
            case PropertyType.Double:
                writer.WriteAttribute(StringTable.Get(1247775101), StringTable.Get(1247194453));
                if (!string.IsNullOrEmpty(prop.GetPropertySet()))
                    writer.WriteAttribute(StringTable.Get(1247103720), prop.GetPropertySet());

                writer.Seek(FormatHelper.FormatDoubleInvariant(prop.ToDouble()));
                break;
            case PropertyType.String:
                writer.WriteAttribute(StringTable.Get(1247775101), StringTable.Get(1247194372));
                if (!string.IsNullOrEmpty(prop.GetPropertySet()))
                    writer.WriteAttribute(StringTable.Get(1247103720), prop.GetPropertySet());

                // Only string custom values are translated. Names, booleans, numbers and dates are
                // not.
                writer.Seek(TranslateStr(prop.ToString(), translate));
                break;
            case PropertyType.DateTime:
                writer.WriteAttribute(StringTable.Get(1247775101), StringTable.Get(1247775081));
                writer.Seek(FormatHelper.FormatDateLong(prop.ToDateTime()));
                break;
            default:
                // This is unreachable from AddCustomProperties, which filters to these five types.
                // A direct call with any other type throws.
                throw new InvalidOperationException("Cannot dump a custom property of undefined type.");
        }

        writer.EndElement();
    }

    /// <summary>
    /// Sanitizes the document properties name and prepends a special prefix to it.
    /// </summary>
    private static string ToXmlPropName(string name)
    {
        // The result always begins with the fixed prefix, so an empty name yields just that
        // prefix.
        StringBuilder sb = new StringBuilder("p.");

        for (int i = 0; i < name.Length; i++)
        {
            char ch = name[i];
            // Characters that pass are copied. Others are replaced by "_x", the FormatIntWidthD
            // text of the char code, and "_". For "2 a", '2' fails at index 0 and is escaped with
            // code 50, the space is escaped with code 32, and 'a' is kept.
            if (CanBeAsciiLetterAt(ch, i == 0))
            {
                sb.Append(ch);
            }
            else
            {
                sb.Append("_x");
                sb.Append(FormatHelper.FormatIntWidthD((int)ch));
                sb.Append('_');
            }
        }

        return sb.ToString();
    }

    private static bool CanBeAsciiLetterAt(char ch, bool isFirst)
    {
        // char.IsLetter accepts any Unicode letter, not only ASCII, so such letters are copied
        // unescaped at any position.
        if (char.IsLetter(ch) || ch == '_')
            return true;

        // Digits, '-' and '.' are allowed only after the first character.
        if (!isFirst)
        {
            if (char.IsDigit(ch) || ch == '-' || ch == '.')
                return true;
        }

        return false;
    }

    internal static bool HasExportableProperties(CustomDocumentProperties docProps)
    {
        foreach (DocumentProperty prop in docProps)
        {
            if (IsExportableProperty(prop))
                return true;
        }

        return false;
    }

    internal static bool IsExportableProperty(DocumentProperty docProp)
    {
        // Names starting with "_PID" are excluded by an ordinal comparison, so the test is
        // case-sensitive.
        if (docProp.Name.StartsWith("_PID", StringComparison.Ordinal))
            return false;

        return IsPropertyToDump(docProp.Type);
    }

    private static bool IsPropertyToDump(PropertyType type)
    {
        // These five types are exactly the ones AddCustomProperty handles, so the two lists must
        // change together.
        switch (type)
        {
            case PropertyType.Boolean:
            case PropertyType.Number:
            case PropertyType.Double:
            case PropertyType.String:
            case PropertyType.DateTime:
                return true;
            default:
                return false;
        }
    }

    internal static void WriteHyperlinkAttributes(DocumentSettings options, ElementWriter4 writer, string name)
    {
        // Each non-empty setting writes one element whose attribute array alternates keys and
        // values: the given name under one key and the setting under another. An empty or null
        // setting writes nothing.
        if (!string.IsNullOrEmpty(options.WindowStyle))
            writer.WriteStartElementAttrs(StringTable.Get(1247775033), new object[] { StringTable.Get(1247775015), name, StringTable.Get(1247635672), options.WindowStyle });

        if (!string.IsNullOrEmpty(options.WindowTitle))
            writer.WriteStartElementAttrs(StringTable.Get(1247774994), new object[] { StringTable.Get(1247775015), name, StringTable.Get(1247635672), options.WindowTitle });
    }
}
