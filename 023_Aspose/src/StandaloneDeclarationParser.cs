/*
 * Reads a boolean flag from a processing instruction at the end of an XmlDocument. The
 * instruction's target and one named attribute are checked against resource strings, and the
 * attribute value maps to FlagOption(false) or FlagOption(true).
 */
using System;
using System.Xml;

internal sealed class StandaloneDeclarationParser : ProcessorHolder, IXmlDeclarationParser
{
    public FlagOption ParseStandalone(XmlDocument document)
    {
        if (document is null)
        {
            throw new ArgumentNullException(ResourceStrings.GetString(-1405817853));
        }
        XmlNode lastChild = document.LastChild;
        XmlNode target = null;
        // Two layouts are accepted: the instruction is the last child, or the last child is
        // whitespace with the instruction directly before it. Anything else leaves target null.
        var nodeType = lastChild.NodeType;
        switch (nodeType)
        {
            case XmlNodeType.ProcessingInstruction:
                target = lastChild;
                break;
            case XmlNodeType.Whitespace:
                if (lastChild.NodeType == XmlNodeType.Whitespace && lastChild.PreviousSibling is not null && lastChild.PreviousSibling.NodeType == XmlNodeType.ProcessingInstruction)
                {
                    target = lastChild.PreviousSibling;
                }
                break;
        }
        if (target is null)
        {
            // Every failure throws XmlParseException with the document's InnerXml in the message.
            throw new XmlParseException(string.Format(ResourceStrings.GetString(-1405817834), (object)document.InnerXml));
        }
        var xmlProcessingInstruction = (XmlProcessingInstruction)target;
        if (!xmlProcessingInstruction.Target.Equals(ResourceStrings.GetString(-1405841089), StringComparison.OrdinalIgnoreCase))
        {
            throw new XmlParseException(string.Format(ResourceStrings.GetString(-1405817777), (object)document.InnerXml));
        }
        // When the Processor call returns false, the attribute counts as absent. A value that is
        // present but empty is rejected separately below.
        if (!Processor.nPiFd(xmlProcessingInstruction, ResourceStrings.GetString(-1405644557), out var attributeValue))
        {
            throw new XmlParseException(string.Format(ResourceStrings.GetString(-1405817466), (object)document.InnerXml));
        }
        if (string.IsNullOrEmpty(attributeValue))
        {
            throw new XmlParseException(string.Format(ResourceStrings.GetString(-1405817777), (object)document.InnerXml));
        }
        // The value is lowercased, so matching ignores case, and any value other than the two
        // recognized strings throws.
        string standalone = attributeValue.ToLower();
        if (standalone == ResourceStrings.GetString(-1405732780))
        {
            return new FlagOption(false);
        }
        if (standalone == ResourceStrings.GetString(-1405732740))
        {
            return new FlagOption(true);
        }
        throw new XmlParseException(string.Format(ResourceStrings.GetString(-1405817408), (object)document.InnerXml));
    }
}
