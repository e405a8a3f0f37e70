/*
 * Element parser that wraps the given XML element in a single XmlSettingsElement and returns it as
 * a one-item list.
 */
using System.Collections.Generic;
using System.Xml;

internal sealed class ElementFactory : ElementParser
{
    internal override string Name => ResourceStrings2.GetString(-923393948);

    internal override IEnumerable<XmlElementNode> ParseElements(XmlElement element)
    {
        List<XmlElementNode> result = new List<XmlElementNode>();
        result.Add(new XmlSettingsElement(element));
        return result;
    }
}
