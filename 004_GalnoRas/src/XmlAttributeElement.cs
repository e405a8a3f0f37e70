/// <summary>
/// Adapts an XmlElement so child nodes are attached as attributes: AddNode expects a node whose Tag
/// is an XmlAttribute and sets it on the element, replacing any attribute of the same name, before
/// calling cdeg.
/// </summary>
internal sealed class XmlAttributeElement : XmlNodeBase, IXmlBuilderStep, IXmlNode
{
	private readonly System.Xml.XmlElement element;

	public XmlAttributeElement(System.Xml.XmlElement element)
		: base(element)
	{
		this.element = element;
	}

	public void AddNode(IXmlNode node)
	{
		System.Xml.XmlAttribute contentNode = (System.Xml.XmlAttribute)((XmlNodeBase)node).Tag();
		element.SetAttributeNode(contentNode);
		this.cdeg(node);
	}

	public string AddText(string namespaceUri)
	{
		return element.GetPrefixOfNamespace(namespaceUri);
	}

	public bool IsComplete()
	{
		return element.IsEmpty;
	}
}
