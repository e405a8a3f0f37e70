/*
 * Handles an XML element identified by a resource name. CreateNodes always returns exactly one
 * node, an ObjMaterialLink wrapping the element.
 */
using System.Collections.Generic;
using System.Text;

internal sealed class XmlItemCollector : XmlElementHandler2
{
    internal override string GetName()
    {
        return ResourceStrings2.GetString(-923390357);
    }
    internal override global::System.Collections.Generic.IEnumerable<ChildElementNode> CreateNodes(global::System.Xml.XmlElement a)
    {
        var b = new global::System.Collections.Generic.List<ChildElementNode>();
        b.Add(new ObjMaterialLink(a));
        return b;
    }
}
