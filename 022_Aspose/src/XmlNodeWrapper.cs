/// <summary>
/// Adapts a System.Xml node to IXmpNode, wrapping children, attributes and parents through Wrap.
/// Wrap picks a subclass for elements, declarations and document types. The child and attribute
/// lists are built on first use and cached. AddChild appends to the underlying node and drops both
/// caches so the next read rebuilds them. GetParent creates a new wrapper on each call.
/// </summary>
internal class XmlNodeWrapper : IXmpNode
{
	private readonly System.Xml.XmlNode node;
	private System.Collections.Generic.List<IXmpNode> children;
	private System.Collections.Generic.List<IXmpNode> attributes;
	public XmlNodeWrapper(System.Xml.XmlNode node)
	{
		this.node = node;
	}
	public object GetNativeNode()
	{
		return this.node;
	}
	public System.Xml.XmlNodeType GetNodeType()
	{
		return this.node.NodeType;
	}
	public virtual string GetNodeName()
	{
		return this.node.LocalName;
	}
	public System.Collections.Generic.List<IXmpNode> Children2
	{
		get
		{
			if (this.children == null)
			{
				if (!this.node.HasChildNodes)
				{
					// Childless nodes share the list in bzc.tnb instead of allocating one.
					this.children = bzc.tnb;
				}
				else
				{
					this.children = new System.Collections.Generic.List<IXmpNode>(this.node.ChildNodes.Count);
					foreach (System.Xml.XmlNode child in this.node.ChildNodes)
					{
						this.children.Add(XmlNodeWrapper.Wrap(child));
					}
				}
			}
			return this.children;
		}
	}
	protected virtual bool HasChildren2()
	{
		return this.node.HasChildNodes;
	}
	internal static IXmpNode Wrap(System.Xml.XmlNode node)
	{
		switch (node.NodeType)
		{
		case System.Xml.XmlNodeType.Element:
			return new XmlElementWrapper((System.Xml.XmlElement)node);
		case System.Xml.XmlNodeType.XmlDeclaration:
			return new XmlDeclarationNode((System.Xml.XmlDeclaration)node);
		case System.Xml.XmlNodeType.DocumentType:
			return new XmlDocumentTypeNode((System.Xml.XmlDocumentType)node);
		default:
			return new XmlNodeWrapper(node);
		}
	}
	public System.Collections.Generic.List<IXmpNode> Attributes2
	{
		get
		{
			if (this.attributes == null)
			{
				if (!this.HasAttributeNodes())
				{
					this.attributes = bzc.tnb;
				}
				else
				{
					this.attributes = new System.Collections.Generic.List<IXmpNode>(this.node.Attributes.Count);
					foreach (System.Xml.XmlAttribute attribute in this.node.Attributes)
					{
						// Attributes match none of Wrap's special cases, so each gets a plain
						// XmlNodeWrapper.
						this.attributes.Add(XmlNodeWrapper.Wrap(attribute));
					}
				}
			}
			return this.attributes;
		}
	}
	private bool HasAttributeNodes()
	{
		System.Xml.XmlElement element = this.node as System.Xml.XmlElement;
		if (element != null)
		{
			return element.HasAttributes;
		}
		// Non-element nodes fall back to the Attributes collection; a null collection makes the
		// lifted comparison false.
		return this.node.Attributes?.Count > 0;
	}
	public IXmpNode GetParent()
	{
		System.Xml.XmlAttribute attribute = this.node as System.Xml.XmlAttribute;
		// XmlAttribute reports no ParentNode, so an attribute's owner element serves as its
		// parent.
		System.Xml.XmlNode parent = (attribute != null) ? attribute.OwnerElement : this.node.ParentNode;
		if (parent == null)
		{
			return null;
		}
		return XmlNodeWrapper.Wrap(parent);
	}
	public string GetValue()
	{
		return this.node.Value;
	}
	public void SetValue(string value)
	{
		this.node.Value = value;
	}
	public IXmpNode AddChild(IXmpNode child)
	{
		// The child must be an XmlNodeWrapper; any other IXmpNode makes this cast throw
		// InvalidCastException.
		XmlNodeWrapper wrapper = (XmlNodeWrapper)child;
		this.node.AppendChild(wrapper.node);
		this.children = null;
		this.attributes = null;
		return child;
	}
	public string GetQualifier()
	{
		return this.node.NamespaceURI;
	}
}
