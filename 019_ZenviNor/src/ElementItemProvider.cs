/// <summary>
/// Supplies a handler name from resources and turns each XML element into a new one-item list
/// holding an AttributedNode built from that element.
/// </summary>
internal sealed class ElementItemProvider : XmlElementHandler2
{
	internal override string GetName()
	{
		return ResourceStrings2.GetString(-923390435);
	}
	internal override System.Collections.Generic.IEnumerable<ChildElementNode> CreateNodes(System.Xml.XmlElement element)
	{
		System.Collections.Generic.List<ChildElementNode> list = new System.Collections.Generic.List<ChildElementNode>();
		list.Add(new AttributedNode(element));
		return list;
	}
}
