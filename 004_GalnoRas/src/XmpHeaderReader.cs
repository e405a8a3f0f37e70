/*
 * Checks the xpacket processing instruction that opens an XMP packet and returns a header holding
 * its id. The checks run in order: the document is non-null, its first child is a processing
 * instruction, the target is xpacket in any case, and begin holds a byte order mark. A missing
 * instruction returns null unless a header is required. A missing mark is accepted when
 * allowMissingBom is set. Each error message includes the document's full inner XML.
 */
using GalnoRas.Metadata.Exceptions;
using GalnoRas.Metadata.Standards.Xmp;
using System;
using System.Globalization;
using System.Linq;
using System.Xml;
internal sealed class XmpHeaderReader : ProviderBase, IXmpHeaderReader
{
    public XmpHeaderPI ReadHeader(XmlDocument xmlDocument, bool headerRequired, bool allowMissingBom)
    {
        if (xmlDocument == null)
        {
            throw new ArgumentNullException("xmlDocument");
        }
        if (xmlDocument.FirstChild.NodeType != XmlNodeType.ProcessingInstruction)
        {
            if (!headerRequired)
            {
                return null;
            }
            throw new XmpException(string.Format(CultureInfo.InvariantCulture, "Invalid xmp header. Xmp package should start from PI header. XMP: {0}", xmlDocument.InnerXml));
        }
        XmlProcessingInstruction xmlProcessingInstruction = (XmlProcessingInstruction)xmlDocument.FirstChild;
        // The comparison ignores case, so "XPACKET" is also accepted.
        if (!xmlProcessingInstruction.Target.Equals("xpacket", StringComparison.OrdinalIgnoreCase))
        {
            throw new XmpException(string.Format(CultureInfo.InvariantCulture, "Invalid xmp header. Xmp package should start from xpacket PI. XMP: {0}", xmlDocument.InnerXml));
        }
        bool bomFound = false;
        // The TryGetAttribute results are not checked, and the begin test below treats a null or
        // empty value as having no mark.
        provider.TryGetAttribute(xmlProcessingInstruction, "begin", out string begin);
        provider.TryGetAttribute(xmlProcessingInstruction, "id", out string id);
        // Only a begin value of exactly the single character U+FEFF counts as a byte order mark.
        if (!string.IsNullOrEmpty(begin) && begin == "\ufeff")
        {
            bomFound = true;
        }
        if (!bomFound && !allowMissingBom)
        {
            throw new XmpException(string.Format(CultureInfo.InvariantCulture, "Invalid xmp header. Byte order marker not found. XMP: {0}", xmlDocument.InnerXml));
        }
        // The id is passed on as read and may be null or empty.
        return new XmpHeaderPI(id);
    }
}
