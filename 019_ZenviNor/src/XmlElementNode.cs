using System.Xml;
using System.Collections.Generic;

/// <summary>
/// Base for nodes built from XML; children are parsed eagerly in the constructor.
/// </summary>
internal abstract class XmlElementNode
{
    private List<XmlElementNode> children;

    internal abstract void Accept(IEntityWriter2 graphics);

    /// <summary>
    /// Creates the node from an XML element and collects the nodes parsed from its child elements.
    /// </summary>
    /// <param name="element">The XML element to build this object on.</param>
    protected XmlElementNode(XmlElement element)
    {
        SetChildren(new List<XmlElementNode>());


        // Text, comment and other non-element nodes are skipped, as are elements with no
        // registered parser.
        foreach (var ele in element.ChildNodes)
        {
            if (!(ele is XmlElement childele))
                continue;

            ElementParser parser;
            if (!ElementParser.TryGetParser(childele.LocalName, out parser))
                continue;

            // A parser may return several nodes for one element, or none; all are appended in
            // document order.
            foreach (var item in parser.Parse(childele))
                GetChildren().Add(item);
        }
    }

    internal List<XmlElementNode> GetChildren()
    {
        return children;
    }

    private void SetChildren(List<XmlElementNode> value)
    {
        children = value;
    }
}
