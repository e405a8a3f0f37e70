/*
 * Reads the XMP trailer processing instruction from the end of a parsed XmlDocument and returns an
 * XmpTrailerPi saying whether the packet is read-only. It takes the last node, or the node just
 * before trailing whitespace, checks its target against a fixed name, and reads one attribute
 * through XmlAttributeParser. The lower-cased attribute value must match one of two accepted
 * modes. Every failure raises XmpException with the document's XML in the message.
 */
using System;
using System.Xml;

using Aspose.PSD.CoreExceptions;
using Aspose.PSD.Xmp;

internal sealed class XmpTrailerParser : ServiceHolder, IXmpTrailerReader
{
    public XmpTrailerParser()
    {
    }

    public XmpTrailerPi ReadTrailer(XmlDocument document)
    {
        if (document == null)
        {
            throw new ArgumentNullException(StringTable.DecodeString(2109733466));
        }

        // An empty document has no LastChild, so reading NodeType throws NullReferenceException.
        XmlNode lastNode = document.LastChild;
        XmlNode trailerNode = null;
        switch (lastNode.NodeType)
        {
            case XmlNodeType.ProcessingInstruction:
                trailerNode = lastNode;
                break;
            case XmlNodeType.Whitespace:
                // Only a single whitespace node right after the instruction is skipped; any other
                // last node leaves trailerNode null.
                if (lastNode.PreviousSibling != null && lastNode.PreviousSibling.NodeType == XmlNodeType.ProcessingInstruction)
                {
                    trailerNode = lastNode.PreviousSibling;
                }
                break;
        }

        if (trailerNode == null)
        {
            throw new XmpException(string.Format(StringTable.DecodeString(2109733441), document.InnerXml));
        }

        XmlProcessingInstruction instruction = (XmlProcessingInstruction)trailerNode;
        // The target name is compared ignoring case.
        if (!instruction.Target.Equals(StringTable.DecodeString(2109728477), StringComparison.OrdinalIgnoreCase))
        {
            throw new XmpException(string.Format(StringTable.DecodeString(2109733278), document.InnerXml));
        }

        string value;
        if (!XmlAttributeParser.TryGetValue(instruction, StringTable.DecodeString(2109589110), out value))
        {
            throw new XmpException(string.Format(StringTable.DecodeString(2109733329), document.InnerXml));
        }

        if (string.IsNullOrEmpty(value))
        {
            // An empty value gets the same message as a wrong target.
            throw new XmpException(string.Format(StringTable.DecodeString(2109733278), document.InnerXml));
        }

        // ToLower uses the current culture.
        string mode = value.ToLower();
        bool isReadOnly;
        // The first accepted mode means writable and the second means read-only.
        if (mode == StringTable.DecodeString(2109493829))
        {
            isReadOnly = false;
        }
        else if (mode == StringTable.DecodeString(2109489948))
        {
            isReadOnly = true;
        }
        else
        {
            throw new XmpException(string.Format(StringTable.DecodeString(2109733147), document.InnerXml));
        }

        return new XmpTrailerPi(isReadOnly);
    }
}
