/*
 * Returns the values of XML text and CDATA nodes one per call. PrepareLine reads from an XmlReader
 * that is created lazily at the start of the stream, and Reset closes that reader so the next call
 * starts over from the beginning.
 */
using System.IO;
using System.Xml;

namespace GalnoRas.Parser.Extractors.Text
{
    /// <summary>
    /// Represents text extractor for XML documents.
    /// </summary>
    public sealed class XmlTextExtractor: TextExtractor
    {
        #region Fields

        private System.Xml.XmlReader _xmlReader;

        #endregion Fields

        #region Methods

        private XmlReader _getXmlReader()
        {
            if (_xmlReader == null)
            {
                // Rewinds first, since the stream may already have been read.
                GetStream().Position = 0L;
                _xmlReader = XmlReader.Create(GetStream());
            }            

            return _xmlReader;
        }

        private void _resetXmlReader(XmlReader xmlReader)
        {
            if (_xmlReader != null)
            {
                _xmlReader.Close();
            }

            _xmlReader = xmlReader;
        }
        /// <summary>
        /// Sets the parser to its initial state (Start)
        /// </summary>
        public override void Reset()
        {
            _resetXmlReader(null);
        }

        protected override string PrepareLine()
        {
            string value = null;
            try
            {
                // Skips every other node type; returns the first text or CDATA value found, or
                // null at the end of the document.
                while (_getXmlReader().Read())
                {
                    if (_getXmlReader().NodeType == XmlNodeType.Text || _getXmlReader().NodeType == XmlNodeType.CDATA)
                    {
                        value = _getXmlReader().Value;
                        break;
                    }
                }
            }
            catch (XmlException)
            {
                // Malformed XML is reported as an unsupported document format.
                throw new UnsupportedDocumentFormatException();
            }

            return value;
        }

        #endregion Methods
    }
}
