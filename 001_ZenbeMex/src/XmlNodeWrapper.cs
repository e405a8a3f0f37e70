/*
 * Wraps an XmlNode behind INamed, exposing its name, namespace, value and parent. It also builds
 * lists of wrapped children and attributes on first read and caches them. WrapNode picks a
 * dedicated wrapper for elements, XML declarations and document types, and uses this class for
 * anything else. FindChild searches the attributes and remembers its last result in cachedMatch,
 * while CopyFrom and ReplaceCachedChild clear the cached lists so the next read rebuilds them from
 * the node.
 */
using System.Xml;

internal class XmlNodeWrapper : INamed
{
	protected System.Xml.XmlNode xmlNode;

	protected INamed cachedMatch;

	private System.Collections.Generic.List<INamed> children;

	private System.Collections.Generic.List<INamed> attributes;

	public XmlNodeWrapper(System.Xml.XmlNode node)
	{
		this.xmlNode = node;
	}

	[System.Runtime.CompilerServices.SpecialName]
	public object Node()
	{
		return this.xmlNode;
	}

	[System.Runtime.CompilerServices.SpecialName]
	public System.Xml.XmlNodeType NodeType()
	{
		return this.xmlNode.NodeType;
	}

	[System.Runtime.CompilerServices.SpecialName]
	[System.Diagnostics.CodeAnalysis.SuppressMessage("ReflectionAnalysis", "IL2026:RequiresUnreferencedCode", Justification = "<Pending>")]
	[System.Diagnostics.CodeAnalysis.SuppressMessage("ReflectionAnalysis", "IL3050:RequiresDynamicCode", Justification = "<Pending>")]
	public virtual string LocalName()
	{
		if (this.xmlNode.LocalName != null)
		{
			return this.xmlNode.LocalName;
		}
		return this.xmlNode.Name;
	}

	[System.Runtime.CompilerServices.SpecialName]
	public System.Collections.Generic.List<INamed> Children()
	{
		// Built once, so later changes to the node's children are not seen until the cache is
		// cleared. A childless node gets the static EmptyLists.eqqt, so the returned list must not
		// be modified.
		if (this.children == null)
		{
			if (!this.xmlNode.HasChildNodes)
			{
				this.children = EmptyLists.eqqt;
			}
			else
			{
				this.children = new System.Collections.Generic.List<INamed>(this.xmlNode.ChildNodes.Count);
				for (int i = 0; i < this.xmlNode.ChildNodes.Count; i++)
				{
					System.Xml.XmlNode node = this.xmlNode.ChildNodes[i];
					this.children.Add(XmlNodeWrapper.WrapNode(node));
				}
			}
		}
		return this.children;
	}

	protected virtual bool HasChildNodes()
	{
		return this.xmlNode.HasChildNodes;
	}

	internal static INamed WrapNode(System.Xml.XmlNode node)
	{
		return node.NodeType switch
		{
			System.Xml.XmlNodeType.Element => new ElementNode4((System.Xml.XmlElement)node), 
			System.Xml.XmlNodeType.XmlDeclaration => new XmlDeclarationAdapter((System.Xml.XmlDeclaration)node), 
			System.Xml.XmlNodeType.DocumentType => new DoctypeNode((System.Xml.XmlDocumentType)node), 
			_ => new XmlNodeWrapper(node), 
		};
	}

	[System.Runtime.CompilerServices.SpecialName]
	public System.Collections.Generic.List<INamed> Attributes()
	{
		if (this.attributes == null)
		{
			if (!this.HasAttributes())
			{
				this.attributes = EmptyLists.eqqt;
			}
			else
			{
				this.attributes = new System.Collections.Generic.List<INamed>(this.xmlNode.Attributes.Count);
				for (int i = 0; i < this.xmlNode.Attributes.Count; i++)
				{
					this.attributes.Add(XmlNodeWrapper.WrapNode(this.xmlNode.Attributes[i]));
				}
			}
		}
		return this.attributes;
	}

	private bool HasAttributes()
	{
		// Elements answer through HasAttributes; other node types count only a non-null, non-empty
		// Attributes collection.
		System.Xml.XmlElement xmlElement = this.xmlNode as System.Xml.XmlElement;
		if (xmlElement != null)
		{
			return xmlElement.HasAttributes;
		}
		if (this.xmlNode.Attributes != null)
		{
			return this.xmlNode.Attributes.Count > 0;
		}
		return false;
	}

	[System.Runtime.CompilerServices.SpecialName]
	public INamed Parent()
	{
		// Attributes have no ParentNode, so their owner element is used instead. A new wrapper is
		// made on each call, so two parents of the same node are not the same object.
		System.Xml.XmlNode node = (this.xmlNode as System.Xml.XmlAttribute)?.OwnerElement ?? this.xmlNode.ParentNode;
		if (node == null)
		{
			return null;
		}
		return XmlNodeWrapper.WrapNode(node);
	}

	[System.Runtime.CompilerServices.SpecialName]
	public string Value()
	{
		return this.xmlNode.Value;
	}

	[System.Runtime.CompilerServices.SpecialName]
	public void Value(string value)
	{
		this.xmlNode.Value = value;
	}

	public INamed CopyFrom(INamed source)
	{
		// source must be an XmlNodeWrapper or the cast throws InvalidCastException; the method
		// returns source, not this.
		XmlNodeWrapper wrapper = (XmlNodeWrapper)source;
		NodeCopier2.ehzf(this.xmlNode, wrapper.xmlNode);
		this.children = null;
		this.attributes = null;
		return source;
	}

	[System.Runtime.CompilerServices.SpecialName]
	public string NamespaceUri()
	{
		if (this.xmlNode.NamespaceURI != null)
		{
			return this.xmlNode.NamespaceURI;
		}
		return string.Empty;
	}

	public INamed FindChild(string localName, string namespaceUri)
	{
		// A hit needs an ordinal match on both local name and namespace URI; NamespaceUri() turns
		// null into the empty string, so an empty namespaceUri matches nodes that have no
		// namespace.
		if (this.cachedMatch != null && this.cachedMatch.LocalName() == localName && this.cachedMatch.NamespaceUri() == namespaceUri)
		{
			return this.cachedMatch;
		}
		INamed match = null;
		foreach (INamed item in this.Attributes())
		{
			if (item.LocalName() == localName && item.NamespaceUri() == namespaceUri)
			{
				match = item;
				break;
			}
		}
		// A miss caches null, so the next call scans the attributes again.
		this.cachedMatch = match;
		return match;
	}

	protected void ReplaceCachedChild(INamed child)
	{
		// The cache is swapped only for a child with the same name and namespace, and the
		// attribute list is always dropped so it is rebuilt from the node on the next read.
		if (this.cachedMatch != null && child.LocalName() == this.cachedMatch.LocalName() && child.NamespaceUri() == this.cachedMatch.NamespaceUri())
		{
			this.cachedMatch = child;
		}
		this.attributes = null;
	}
}
