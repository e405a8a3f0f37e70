/*
 * XML element handler whose name comes from a resource string. Its child sequence is a new
 * one-item list that holds the given element itself, wrapped in an XmlNamedItem.
 */
using System.Collections.Generic;
using System.Xml;

internal sealed class LayerHandler : XmlElementHandler2
{
    internal override string GetName()
    {
        return ResourceStrings2.GetString(-923390460);
    }
    internal override IEnumerable<ChildElementNode> __n3384237b0fa745cefa02158f(XmlElement documentSequence)
    {
        List<ChildElementNode> result = new List<ChildElementNode>();
        result.Add(new XmlNamedItem(documentSequence));
        return result;
    }
}
