/*
 * Parses elements whose tag name comes from a resource string, turning each matching XML element
 * into one DwfMetadataElement.
 */
using System.Collections.Generic;
using System.Xml;

internal sealed class XmlElementReader3 : ElementParser
{

    /// <summary>
    /// Gets the tag name.
    /// </summary>
    /// <value>The tag name.</value>
    internal override string Name()
    {
        return ResourceStrings2.GetString(-923394007);
    }

    internal override IEnumerable<XmlElementNode> __n3384237b0fa745cefa02158f(XmlElement nodes)
    {
        // The returned list always holds exactly one node.
        List<XmlElementNode> returnVal = new List<XmlElementNode> { new DwfMetadataElement(nodes) };
        return returnVal;
    }
}
