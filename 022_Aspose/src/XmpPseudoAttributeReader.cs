using System;
using System.Xml;
using Aspose.PSD.CoreExceptions;

/// <summary>
/// Reads the pseudo-attributes of an <see cref="XmlProcessingInstruction"/> and returns their value provided they exist.
/// </summary>
internal sealed class XmpPseudoAttributeReader : IXmpPiParser
{
    public XmpPseudoAttributeReader()
    {
    }

    /// <see cref="IXmpPiParser.TryParse(XmlProcessingInstruction, string, out string)"/>
    public bool TryParse(XmlProcessingInstruction pi,
                    string key,
                    out string value)
    {
        // A null or empty key raises ArgumentNullException, the same as a null instruction.
        if (pi == null)
        {
            throw new ArgumentNullException(nameof(pi));
        }

        if (pi.OwnerDocument == null)
        {
            throw new ArgumentException(Resources.Exceptions.XpathSelect.XpathSelect_Select_NoOwnerDoc);
        }

        if (string.IsNullOrEmpty(key))
        {
            throw new ArgumentNullException(nameof(key));
        }
        // If the element lacks the key, GetAttribute leaves value as an empty string while the
        // method returns false. Only the XmlException path leaves it null.
        value = null;

        try
        {
            //wrap in an xml fragment, so the <?, ?> characters are treated properly
            //when parsed via an XmlReader, that forms the nodes
            System.IO.StringReader xr = new System.IO.StringReader(string.Concat("<xpathparsable>", pi.Data, "</xpathparsable>"));
            XmlReader reader = XmlReader.Create(xr);
            XmlNode node = pi.OwnerDocument.ReadNode(reader);
            XmlElement elp;
            if ((elp = node as XmlElement) != null)
            {
                value = elp.GetAttribute(key);
                return elp.HasAttribute(key);
            }
        }
        catch (XmlException)
        {
            // ignore this exception, because it means that there is no xmp data
        }

        return false;
    }

    /// <summary>
    /// Malformed input is rethrown as XmpException rather than returning false, unlike the
    /// instruction overload.
    /// </summary>
    public bool TryParse(string xmlString,
                    string key,
                    out string value)
    {
        if (string.IsNullOrEmpty(xmlString))
        {
            throw new ArgumentNullException(nameof(xmlString));
        }

        if (string.IsNullOrEmpty(key))
        {
            throw new ArgumentNullException(nameof(key));
        }

        string xmlRootNode = string.Format("<root>{0}</root>", xmlString);
        XmlDocument xmlDoc = new XmlDocument();
        // A null resolver stops LoadXml from fetching external DTDs or entities named in the input
        // string.
        xmlDoc.XmlResolver = null;

        try
        {
            xmlDoc.LoadXml(xmlRootNode);
        }
        catch (XmlException e)
        {
            throw new XmpException(@"XML string not valid", e);
        }

        XmlProcessingInstruction piN = xmlDoc.DocumentElement.FirstChild as XmlProcessingInstruction;
        return TryParse(piN, key, out value);
    }

    /// <see cref="IXmpPiParser.TryParse(XmlProcessingInstruction, string)"/>
    public bool TryParse(XmlProcessingInstruction pi, string key)
    {
        // This overload reports only whether the key exists and discards the value.
        string valueCross;
        return TryParse(pi, key, out valueCross);
    }
}
