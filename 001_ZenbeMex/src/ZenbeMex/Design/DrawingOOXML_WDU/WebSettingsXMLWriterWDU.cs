/*
 * Writes the web-settings part through a new part writer, adding optional children only when they
 * are set or differ from their defaults. Divs and the frameset are written only when the root node
 * is a Document, and divs also need writeDivs to be true. The remaining settings follow in a fixed
 * order as string, bool and int elements, and WriteEndDocument closes the part.
 */
namespace ZenbeMex.Design.DrawingOOXML_WDU
{
    internal static class WebSettingsXMLWriterWDU
    {
        internal static void Write(DocxWriterContext context, bool writeDivs)
        {
            DocumentBase writerDocumentBase = context.GetDocument();
            WebSettingsData webSettings = writerDocumentBase.GetWebSettings();
            OoxmlXmlWriter xmlWriter = context.CreatePartWriter(StringTable.Get(-746435359), StringTable.Get(-746435361), context.GetSaveOptions().GetPrettyFormat());
            xmlWriter.WriteStartDocument();
            if (writerDocumentBase.NodeType == NodeType.Document && writeDivs)
            {
                WebDivsWriter.Write((Document)writerDocumentBase, xmlWriter);
            }
            // The calls run in a fixed order (divs, name, frameset, target screen, flags, pixels,
            // encoding), and that order sets the order of children in the output.
            xmlWriter.WriteStringElement(StringTable.Get(-746435468), webSettings.Name);
            if (writerDocumentBase.NodeType == NodeType.Document)
            {
                FramesetWriter.Write((Document)writerDocumentBase, xmlWriter, true, context.GetSaveOptions().GetFramesetOption());
            }
            if (webSettings.HasTargetScreen)
            {
                xmlWriter.WriteStartElement(StringTable.Get(-746435483));
                // Under Ecma376 compliance, or when the size is None, the element is still written
                // whenever HasTargetScreen is set, but it is empty and has no size attribute.
                if (context.GetCompliance() != OoxmlComplianceKind.Ecma376 && webSettings.TargetScreenSize != TargetScreenSize.None)
                {
                    xmlWriter.WriteAttribute(StringTable.Get(-745917637), TargetScreenSizeFormatter.ToXmlValue(webSettings.TargetScreenSize));
                }
                xmlWriter.WriteEndElement();
            }
            xmlWriter.WriteBoolElement(StringTable.Get(-746435496), webSettings.OptimizeForBrowser);
            xmlWriter.WriteBoolElement(StringTable.Get(-746435510), webSettings.AllowPng);
            xmlWriter.WriteBoolElement(StringTable.Get(-746435525), webSettings.DoNotRelyOnCss);
            xmlWriter.WriteBoolElement(StringTable.Get(-746435566), webSettings.DoNotSaveAsSingleFile);
            xmlWriter.WriteBoolElement(StringTable.Get(-746435088), webSettings.DoNotOrganizeInFolder);
            xmlWriter.WriteBoolElement(StringTable.Get(-746435114), webSettings.DoNotUseLongFileNames);
            // A value of 96 is omitted, so a reader falls back to its own default; any other
            // value, such as 120, is written as an int element.
            if (webSettings.PixelsPerInch != 96)
            {
                xmlWriter.WriteIntElement(StringTable.Get(-746435148), webSettings.PixelsPerInch);
            }
            // The encoding appears only when it is not WebEncoding.Default, written as the string
            // that WebEncodingFormatter maps it to.
            if (webSettings.Encoding != WebEncoding.Default)
            {
                xmlWriter.WriteStringElement(StringTable.Get(-746435166), WebEncodingFormatter.ToXmlValue(webSettings.Encoding));
            }
            xmlWriter.WriteEndDocument();
        }
    }
}
