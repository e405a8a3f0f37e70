using System;
using System.Xml;
using SelneNo.CoreExceptions;
using SelneNo.Xmp;

/// <summary>
/// XMP helper
/// </summary>
internal sealed class XmpTrailerParser : PacketBase, ahi
{
    /// <summary>
    /// Tries to find the XMP trailer processing instruction within the top-level (document) nodes.
    /// </summary>
    /// <param name="document">The XML document instance to search the XMP trailer PI within its top-level nodes.</param>
    /// <returns>The XMP trailer PI found or null.</returns>
    public static XmlProcessingInstruction FindTrailerPi(XmlDocument document)
    {
        var nodes = document.ChildNodes;
        // Scans backwards from the last top-level node. The trailer is found only if no node other
        // than whitespace or a processing instruction follows it.
        for (var nodeIndex = nodes.Count - 1; nodeIndex >= 0; nodeIndex--)
        {
            var node = nodes[nodeIndex];
            if ((node.NodeType == XmlNodeType.Whitespace)
                || (node.NodeType == XmlNodeType.SignificantWhitespace))
            {
                continue;
            }

            if (node.NodeType != XmlNodeType.ProcessingInstruction)
            {
                break; // No XMP trailer PI found since the first top-level node before reaching the PI isn't the PI or whitespace.
            }

            if (!(node is XmlProcessingInstruction pi))
            {
                continue;
            }

            // The target is compared ordinally, ignoring case.
            if (!pi.Target.Equals(StringDecoder.DecodeString(312825137), StringComparison.OrdinalIgnoreCase))
            {
                continue; // Not XMP trailer PI. Continue checking the previous XML node.
            }

            return pi; // Got XMP trailer PI.
        }

        // Null when no trailer is found.
        return default;
    }

    /// <summary>Creates the XMP trailer from the provided XML document instance.</summary>
    /// <param name="document">The document to retrieve the XMP trailer from.</param>
    /// <returns>The XMP trailer instance.</returns>
    public SelneNo.Xmp.XmpTrailerPi __nc1631c0bbf2beef213199b80(XmlDocument document)
    {
        if (document == null)
        {
            throw new ArgumentNullException(StringDecoder.DecodeString(312824848));
        }

        var pi = FindTrailerPi(document);
        if (pi == null)
        {
            throw new XmpException(string.Format(StringDecoder.DecodeString(312824871), document.InnerXml));

        }

        // A missing pseudo-attribute becomes an empty string, which matches neither value and
        // throws.
        var write = XmlHelper.GetPseudoAttributeValue(pi, StringDecoder.DecodeString(312697376)) ?? string.Empty;

        var isWriteable = false;
        // ToLower uses the current culture before the comparison.
        var lowered = write.ToLower();
        if (lowered == StringDecoder.DecodeString(312641209))
        {
            isWriteable = false;
        }
        else if (lowered == StringDecoder.DecodeString(312641113))
        {
            isWriteable = true;
        }
        else
        {
            // Any other value is rejected, and the message carries the whole document's InnerXml.
            throw new XmpException(string.Format(StringDecoder.DecodeString(312825838), document.InnerXml));
        }

        return new XmpTrailerPi(isWriteable);
    }
}
