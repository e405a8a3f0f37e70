/*
 * Builds an XML string from the document entries in list order. It writes fixed leading text, then
 * one block per entry holding its fields, then fixed closing text. An empty list gives only the
 * leading and closing text.
 */
using System.Collections.Generic;

internal sealed class ExportEntryList : List<DocumentInfo2>
{
    public string BuildXml()
    {
        System.Text.StringBuilder sb = new System.Text.StringBuilder(ResourceStrings.azv(844094749));

        sb.Append(ResourceStrings.azv(844094752));

        foreach (DocumentInfo2 currentStyle in this)
        {
            sb.Append(ResourceStrings.azv(844094893));

            // Optional fields are written only when not null; values are XML-escaped before
            // they are appended.
            if (currentStyle.Title() != null)
            {
                // SecurityElement.Escape replaces <, >, &, quotes and apostrophes with entity
                // references, so a title cannot break the surrounding markup.
                sb.Append(ResourceStrings.azv(844094532) + System.Security.SecurityElement.Escape(currentStyle.Title()) + ResourceStrings.azv(844094590));
            }

            // Non-string values go through XmlConvert so that they are written
            // culture-invariantly. For example, a bool becomes lowercase true or false, and a
            // double uses a dot separator whatever the current culture is.
            sb.Append(ResourceStrings.azv(844094483) + System.Xml.XmlConvert.ToString(currentStyle.IsEncrypted()) + ResourceStrings.azv(844094513));

            if (currentStyle.Author() != null)
            {
                sb.Append(ResourceStrings.azv(844094678) + System.Security.SecurityElement.Escape(currentStyle.Author()) + ResourceStrings.azv(844094661));
            }

            sb.Append(ResourceStrings.azv(844094667) + System.Xml.XmlConvert.ToString(currentStyle.PageCount()) + ResourceStrings.azv(844094689));
            sb.Append(ResourceStrings.azv(844094622) + System.Xml.XmlConvert.ToString(currentStyle.Ratio()) + ResourceStrings.azv(844094601));
            sb.Append(ResourceStrings.azv(844094651) + System.Xml.XmlConvert.ToString(currentStyle.FileSize()) + ResourceStrings.azv(844088144));

            if (currentStyle.Subject() != null)
            {
                sb.Append(ResourceStrings.azv(844088136) + System.Security.SecurityElement.Escape(currentStyle.Subject()) + ResourceStrings.azv(844088187));
            }

            sb.Append(ResourceStrings.azv(844088085));

            sb.Append(ResourceStrings.azv(844088076));
        }
        sb.Append(ResourceStrings.azv(844088102));
        return sb.ToString();
    }
}
