/*
 * Builds an XML metadata document from the render context's document properties and writes it as
 * UTF-8 bytes before calling the base WriteTo. BuildElement nests strings into elements and drops
 * any element with empty content, so groups whose values are all missing disappear. EscapeXml
 * rewrites free-text values. WriteContent writes two fixed entries.
 */
using System;
using System.Text;

internal sealed class XmlDocumentWriter : ImageDataWriter2
{
    public XmlDocumentWriter(RenderContext3 context) : base(context)
    {
    }

    internal static string BuildElement(string name, string attributes, string content)
    {
        // Returns an empty string when the content has no text. The attributes get a separator
        // only when non-empty. An extra string is inserted inside the element when the content
        // begins with the string that opens a tag, or ends with the string that closes one, as
        // nested elements do.
        return !GeneralUtils.HasText(content) ? string.Empty : StringTable.GetString(1522931383) + name + (attributes.Length == 0 ? string.Empty : StringTable.GetString(1522931482) + attributes) + StringTable.GetString(1522931391) + (content.StartsWith(StringTable.GetString(1522931383)) ? StringTable.GetString(1522931367) : string.Empty) + content + (content.EndsWith(StringTable.GetString(1522931391)) ? StringTable.GetString(1522931367) : string.Empty) + StringTable.GetString(1522928552) + name + StringTable.GetString(1522554662);
    }

    internal static string BuildElement(string name, string content)
    {
        return BuildElement(name, string.Empty, content);
    }

    internal static string BuildElement(string name, DateTime date)
    {
        // DateTime.MinValue counts as no date and yields an empty string. Other dates are
        // formatted with a fixed pattern plus a fixed suffix.
        return date == DateTime.MinValue ? string.Empty : BuildElement(name, string.Empty, date.ToString(StringTable.GetString(1522925827)) + StringTable.GetString(1523047334));
    }

    private static string EscapeXml(string text)
    {
        // Empty text is returned as is. Otherwise three replacements run in sequence, each working
        // on the output of the previous one.
        return !GeneralUtils.HasText(text) ? text : text.Replace(StringTable.GetString(1522930756), StringTable.GetString(1522554665)).Replace(StringTable.GetString(1522931383), StringTable.GetString(1522554653)).Replace(StringTable.GetString(1522931391), StringTable.GetString(1522554630));
    }

    public override void WriteTo(IndexTableWriter writer)
    {
        // The header template is filled with the string decoded from three fixed UTF-8 bytes.
        string header = string.Format(StringTable.GetString(1522554635), Encoding.UTF8.GetString(new byte[]
        {
            239, 187,
            191
        }));

        DocumentMetadata2 metadata = ayyc.GetEdgeResource();

        string creator = BuildElement(StringTable.GetString(1522764111), StringTable.GetString(1522554830), BuildElement(StringTable.GetString(1522554754), metadata.GetModifiedDate()) + BuildElement(StringTable.GetString(1522789215), metadata.GetPrintedDate()) + BuildElement(StringTable.GetString(1522548269), EscapeXml(metadata.GetComments())));

        string recipient = BuildElement(StringTable.GetString(1522764111), StringTable.GetString(1522554489), BuildElement(StringTable.GetString(1522554430), StringTable.GetString(1522554414)) + BuildElement(StringTable.GetString(1522533165), BuildElement(StringTable.GetString(1522534013), BuildElement(StringTable.GetString(1522533938), StringTable.GetString(1522554372), EscapeXml(metadata.GetSubject())))) + BuildElement(StringTable.GetString(1522533357), BuildElement(StringTable.GetString(1522543656), BuildElement(StringTable.GetString(1522533938), EscapeXml(metadata.GetKeywords())))) + BuildElement(StringTable.GetString(1522533138), BuildElement(StringTable.GetString(1522534013), BuildElement(StringTable.GetString(1522533938), StringTable.GetString(1522554372), EscapeXml(metadata.GetAuthor())))));
        string provider = BuildElement(StringTable.GetString(1522764111), StringTable.GetString(1522554617), BuildElement(StringTable.GetString(1522532953), EscapeXml(metadata.GetManager())) + BuildElement(StringTable.GetString(1522532897), EscapeXml(metadata.GetTitle())));
        // The paper-source group is built only when IsFlagSet is true. In that case GetPaperSource
        // must recognise the configured level, or the whole write throws.
        string paperSource = ayyc.IsFlagSet() ? BuildElement(StringTable.GetString(1522764111), StringTable.GetString(1522554557), BuildElement(StringTable.GetString(1522553215), StringTable.GetString(1522928618)) + BuildElement(StringTable.GetString(1522553193), GetPaperSource(ayyc.GetOptions().djqq()))) : string.Empty;
        string properties = BuildElement(StringTable.GetString(1522765455), StringTable.GetString(1522553152), creator + recipient + provider + paperSource);
        string document = header + BuildElement(StringTable.GetString(1522532802), StringTable.GetString(1522553094), properties) + StringTable.GetString(1522553302);
        byte[] data = Encoding.UTF8.GetBytes(document);
        WriteBytes(data, 0, data.Length);
        base.WriteTo(writer);
    }

    private static string GetPaperSource(PdfComplianceLevel level)
    {
        // Only the two tray preferences are mapped; any other level throws
        // ArgumentOutOfRangeException.
        switch (level) {
        case PdfComplianceLevel.PreferTray1:
            return StringTable.GetString(1522944367);
        case PdfComplianceLevel.PreferTray2:
            return StringTable.GetString(1523047182);
        default:
            throw new ArgumentOutOfRangeException(StringTable.GetString(1522553291));
        }
    }

    internal override void WriteContent(IndexTableWriter writer)
    {
        writer.WriteEntry(StringTable.GetString(1522540900), StringTable.GetString(1522541268));
        writer.WriteEntry(StringTable.GetString(1522540648), StringTable.GetString(1522553276));
    }
}
