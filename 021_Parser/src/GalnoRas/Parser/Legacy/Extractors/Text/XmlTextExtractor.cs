/*
 * Reads an XML document as a series of text lines, one per text or CDATA node value. The base
 * class drives PrepareLine, which lazily opens an XmlReader over the shared stream, and Reset
 * drops that reader so the next read starts from the top.
 */
using System.IO;
using System.Xml;
using GalnoRas.Parser.Legacy.Extractors.Templates;

#pragma warning disable 1591

namespace GalnoRas.Parser.Legacy.Extractors.Text
{
    /// <summary>
    /// Text extractor for XML documents.
    /// </summary>
    [System.Obsolete("This class is obsolete and will be available till January 2020 (v20.1)")]
    public sealed class XmlTextExtractor : TextExtractor
    {
        public XmlTextExtractor(Stream stream, LoadOptions loadOptions) : base(stream, loadOptions)
        {
        }

        /// <summary>
        /// Resets the extractor internal state allowing to extract text from it from the start.
        /// </summary>
        public override void Reset()
        {
            SetXmlReader(null);
        }

        protected override string PrepareLine()
        {
            try
            {
                // Elements, comments, whitespace and other node kinds are skipped; returning null
                // tells the caller's loop the document is finished.
                while (GetXmlReader().Read())
                    if (GetXmlReader().NodeType == XmlNodeType.Text ||
                        GetXmlReader().NodeType == XmlNodeType.CDATA)
                        return GetXmlReader().Value;
            }
            catch (XmlException)
            {
                // Malformed XML is reported as an unsupported format instead of an XmlException.
                throw new UnsupportedDocumentFormatException();
            }
            return null;
        }

        private XmlReader GetXmlReader()
        {
            if (readerXml == null)
            {
                // A reader created after Reset must start from the beginning, because the previous
                // reader left the stream wherever it stopped.
                this.Stream.Position = 0;
                readerXml = XmlReader.Create(this.Stream);
            }
            return readerXml;
        }

        private void SetXmlReader(XmlReader value)
        {
            // With XmlReader.Create's default settings, closing the reader leaves the underlying
            // stream open, so the next reader can reuse it.
            if (readerXml != null)
                readerXml.Close();
            readerXml = value;
        }

        private XmlReader readerXml;
    }
}
