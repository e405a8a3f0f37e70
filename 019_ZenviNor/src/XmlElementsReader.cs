/*
 * Names itself from the resource string table. Each call returns a new list with a single
 * CadXmlAttributes node built from the element.
 */
using System.Collections.Generic;
using System.Xml;

internal sealed class XmlElementsReader : XmlElementHandler2
{
    internal override string GetName()
    {
        return ResourceStrings2.GetString(-923390326);
    }

    internal override IEnumerable<ChildElementNode> ReadChildren(XmlElement element)
    {
        List<ChildElementNode> children = new List<ChildElementNode>();
        children.Add(new CadXmlAttributes(element));
        return children;
    }
}
