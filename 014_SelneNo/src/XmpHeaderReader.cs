using SelneNo.CoreExceptions;
using SelneNo.Xmp;
using System;
using System.Xml;

/// <summary>
/// Reads the xpacket header of an XMP document.
/// </summary>
internal sealed class XmpHeaderReader : PacketBase, IXmpHeaderFactory
{
    /// <summary>
    /// Finds the xpacket processing instruction of the document.
    /// </summary>
    /// <returns>The xpacket processing instruction or <c>null</c>.</returns>
    public static XmlProcessingInstruction FindXmpProcessingInstruction(XmlDocument xmlDoc)
    {
        XmlNode node = null;

        foreach (XmlNode xmlNode in xmlDoc.ChildNodes)
        {
            node = xmlNode;

            // Several whitespaces and significant whitespaces may be met too.
            // Look for the xpacket start processing instruction
            // and return it if found
            if (node.NodeType == XmlNodeType.Whitespace ||
                node.NodeType == XmlNodeType.SignificantWhitespace)
            {
                continue;
            }

            // A processing instruction with another target is skipped and the search goes on. Any
            // other node that is not whitespace, including an XML declaration or a comment, ends
            // the search.
            if (node.NodeType == XmlNodeType.ProcessingInstruction)
            {
                var xmlInstr = node as XmlProcessingInstruction;
                // The target is matched case-insensitively.
                if (xmlInstr != null && xmlInstr.Target.Equals("xpacket", StringComparison.OrdinalIgnoreCase))
                {
                    return xmlInstr;
                }
            }
            else
            {
                // A start processing instruction must be the very
                // first node in the xml data.
                // Break if we met other nodes
                break;
            }
        }

        // No xpacket start processing instruction
        return null;
    }

    /// <summary>
    /// Reads the xpacket header of the document.
    /// </summary>
    /// <param name="source">The XML document.</param>
    /// <param name="readOnly">The read-only flag.</param>
    /// <returns>The <see cref="T:SelneNo.Xmp.XmpHeaderPi"/>.</returns>
    /// <exception cref="T:System.ArgumentNullException">Input is null</exception>
    /// <exception cref="T:SelneNo.CoreExceptions.XmpException">No &lt;?xpacket?&gt; PI</exception>
    public XmpHeaderPi Load(XmlDocument source, bool readOnly)
    {
        if (source == null)
        {
            throw new ArgumentNullException(nameof(source));
        }

        XmlProcessingInstruction xpacket = FindXmpProcessingInstruction(source);

        if (xpacket == null)
        {
            // The message includes the whole document markup.
            throw new XmpException(string.Format("Not Xmp document, No &lt;?xpacket?&gt; PI: {0}", source.InnerXml));
        }

        // mandatory attributes
        string id = XmlHelper.GetPseudoAttributeValue(xpacket, "id");
        string bytes = XmlHelper.GetPseudoAttributeValue(xpacket, "bytes");

        // bytes is required only when an id is present and differs from the fixed id value. With
        // no id nothing is checked.
        if (!string.IsNullOrEmpty(id) && (id != "W5M0MpCehiHzreSzNTczkc9d" && string.IsNullOrEmpty(bytes)))
        {
            throw new XmpException(string.Format("No bytes PI: {0}", source.InnerXml));
        }

        return new XmpHeaderPi(id);
    }
}
