/*
 * Turns structured-element callbacks into XML written to an in-memory stream, which
 * CreateXmlReader then exposes for reading. Each element start maps its element type to a name
 * through a chain of lookups. Hyperlinks get their link as an attribute, and emphasized text is
 * wrapped in an extra element. The writer and stream live from construction until Dispose; after
 * that IsDisposed reports true and CreateXmlReader throws.
 */
using System;
using System.Globalization;
using System.IO;
using System.Xml;

namespace GalnoRas.Parser.Legacy.Extractors
{
    [Obsolete("This class is obsolete and will be available till January 2020 (v20.1)")]
    public class XmlStructuredHandler : StructuredHandler, IDisposable
    {
        /// <summary>
        /// The writer fills this stream; CreateXmlReader rewinds it and reads from the same
        /// instance.
        /// </summary>
        private Stream stream;
        private XmlWriter writer;

        public XmlStructuredHandler()
        {
            stream = new MemoryStream();
            writer = XmlWriter.Create(stream);
        }

        public bool IsDisposed
        {
            get { return writer == null; }
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        public XmlReader CreateXmlReader()
        {
            if (writer == null)
            {
                throw new ObjectDisposedException(null);
            }

            // The flush pushes buffered output into the stream, and the rewind to 0 lets the
            // reader start at the beginning. Without these the reader would see a truncated or
            // empty document.
            writer.Flush();
            stream.Position = 0L;
            // The reader reads this same stream, so disposing the handler also disposes the
            // reader's source.
            return XmlReader.Create(stream);
        }

        protected virtual void Dispose(bool disposing)
        {
            // The null checks make a repeated Dispose do nothing. The writer is closed before the
            // stream it writes into.
            if (writer != null)
            {
                writer.Close();
                writer = null;
            }

            if (stream != null)
            {
                stream.Dispose();
                stream = null;
            }
        }

        protected override void OnStartElement(StructuredElementProperties properties)
        {
            base.OnStartElement(properties);
            // The base handler still sees a skipped element, but no XML is written for it.
            if (properties.SkipElement)
            {
                return;
            }

            writer.WriteStartElement(GetElementName(properties));
            // Only hyperlink properties add the link attribute, which goes right after the start
            // tag.
            HyperlinkProperties hyperlink = properties as HyperlinkProperties;
            if (hyperlink != null)
            {
                writer.WriteAttributeString(StringResources.Get(-1213580940), hyperlink.Link);
            }
        }

        protected override void OnEndElement()
        {
            base.OnEndElement();
            writer.WriteEndElement();
        }

        protected override void OnText(TextProperties properties, string value)
        {
            base.OnText(properties, value);
            // Emphasized text gets its own child element. Plain text goes straight into the
            // current element, and WriteValue escapes it as XML content.
            if (properties.IsEmphasized)
            {
                writer.WriteStartElement(StringResources.Get(-1213571356));
            }

            writer.WriteValue(value);
            if (properties.IsEmphasized)
            {
                writer.WriteEndElement();
            }
        }

        private static string GetElementName(StructuredElementProperties properties)
        {
            // Tries the common, paragraph, list and table names in that order. Each lookup returns
            // null for types it does not handle, and a type none of them match throws
            // InvalidOperationException.
            string name = GetCommonElementName(properties);
            if (name == null)
            {
                name = GetParagraphElementName(properties);
            }

            if (name == null)
            {
                name = GetListElementName(properties);
            }

            if (name == null)
            {
                name = GetTableElementName(properties);
            }

            if (name == null)
            {
                throw new InvalidOperationException(StringResources.Get(-1213579176));
            }

            return name;
        }

        private static string GetCommonElementName(StructuredElementProperties properties)
        {
            switch (properties.ElementType)
            {
                case StructuredElementType.Document:
                    return StringResources.Get(-1213579243);
                case StructuredElementType.Page:
                    return StringResources.Get(-1213579228);
                case StructuredElementType.Hyperlink:
                    return StringResources.Get(-1213580168);
                default:
                    return null;
            }
        }

        private static string GetParagraphElementName(StructuredElementProperties properties)
        {
            if (properties.ElementType != StructuredElementType.Paragraph)
            {
                return null;
            }

            ParagraphProperties paragraph = properties as ParagraphProperties;
            int firstHeading = (int)ParagraphStyle.Heading1;
            int lastHeading = (int)ParagraphStyle.Heading6;
            int style = (int)paragraph.Style;
            // Styles outside the Heading1 to Heading6 range get the plain paragraph name. Headings
            // get a numbered name; for example, a style two steps above Heading1 gives 2 + 1 = 3.
            if (firstHeading > style || style > lastHeading)
            {
                return StringResources.Get(-1213580320);
            }

            return string.Format(CultureInfo.CurrentCulture, StringResources.Get(-1213571347), style - firstHeading + 1);
        }

        private static string GetListElementName(StructuredElementProperties properties)
        {
            switch (properties.ElementType)
            {
                case StructuredElementType.List:
                    // Any list type other than Ordered gets the resource key that
                    // HtmlListFormatter uses for bullet lists.
                    if ((properties as ListProperties).ListType != ListType.Ordered)
                    {
                        return StringResources.Get(-1213575835);
                    }

                    return StringResources.Get(-1213575844);
                case StructuredElementType.ListItem:
                    return StringResources.Get(-1213578759);
                default:
                    return null;
            }
        }

        private static string GetTableElementName(StructuredElementProperties properties)
        {
            switch (properties.ElementType)
            {
                // Table, row and cell each map to a fixed name; every other type falls through to
                // null.
                case StructuredElementType.Table:
                    return StringResources.Get(-1213580097);
                case StructuredElementType.TableRow:
                    return StringResources.Get(-1213580414);
                case StructuredElementType.TableCell:
                    return StringResources.Get(-1213580405);
            }

            return null;
        }
    }
}
