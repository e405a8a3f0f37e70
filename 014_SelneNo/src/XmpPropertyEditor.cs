/*
 * Edits XMP metadata held in an XmlDocument, working under the first element named RDF. Lookups
 * walk the elements XmlHelper.EnumerateElements yields from that root along with each element's
 * attributes, matching first by namespace URI and then by qualified name, so a property can be
 * either a child element or an attribute. SetValue, AddValue and RemoveProperty all start from
 * SelectFirstNode; values become elements through XmlHelper.TryImportElement and fall back to text
 * or attribute values when none is produced. RegisterNamespaces walks the tree and adds a package
 * to the caller's dictionary for each prefixed namespace URI it doesn't already cover.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Xml;
using SelneNo.Xmp;

/// <summary>
/// Xmp utils class.
/// </summary>
internal sealed class XmpPropertyEditor
{
	private const string NS_META_DOTNET = "http://ns.microsoft.com/photo/1.0";
	private const string NS_MPEG7 = "http://zebra.thomson.net/2003/e11/mpeg7-2000";
	private readonly XmlDocument xmlDoc;

	/// <summary>
	/// Initializes a new instance of the <see cref="XmpPropertyEditor"/> class.
	/// </summary>
	/// <param name="xmlDoc"> <see cref="XmlDocument"/> instance. </param>
	public XmpPropertyEditor(XmlDocument xmlDoc)
	{
		ExceptionHelper.RequireNotNull(xmlDoc, nameof(xmlDoc), null);

		this.xmlDoc = xmlDoc;
	}

	/// <summary>
	/// Creates an empty root element holding one description element.
	/// </summary>
	/// <param name="prefix">Namespace prefix declared on the description element.</param>
	/// <param name="namespaceUri">Namespace URI bound to the prefix.</param>
	public XmpPropertyEditor(string prefix, string namespaceUri)
	{
		var xmlDoc = new XmlDocument { XmlResolver = null, PreserveWhitespace = false };

		// Both elements share the one fixed namespace and carry no prefix, so their Name is plain
		// RDF and Description, which is what FindRootElement and AddValue later search for by tag
		// name.
		var xmlNode = xmlDoc.CreateElement("RDF", NS_META_DOTNET);
		var descriptionNode = xmlDoc.CreateElement("Description", NS_META_DOTNET);

		// The prefix is declared as an xmlns pseudo-attribute so AddValue can later pick this
		// Description for that schema by reading the declaration back.
		XmlHelper.SetPseudoAttribute(descriptionNode, "xmlns:" + prefix, namespaceUri, null);

		xmlNode.AppendChild(descriptionNode);

		xmlDoc.AppendChild(xmlNode);

		this.xmlDoc = xmlDoc;
	}

	public XmlDocument GetDocument()
	{
		return this.xmlDoc;
	}

	public XmlElement GetDescriptionRoot()
	{
		return this.FindRootElement();
	}

	public void RegisterNamespaces(Dictionary<string, XmpPackage> NS_to_package)
	{
		// The description root's own attributes are not passed on; only its child elements, their
		// attributes and their descendants are checked.
		foreach (XmlNode node in this.GetDescriptionRoot().ChildNodes)
		{
			FixARNodes(node, NS_to_package);
		}
	}

	public void RemoveAll(string schemaUri)
	{
		// The matches are copied to a list first, because removing nodes while the lazy
		// enumeration walks the live tree would change what is being iterated.
		foreach (var node in (new List<XmlNode>(this.SelectNodesByNamespace(schemaUri))))
		{
			RemoveNode(node);
		}
	}

	public bool RemoveProperty(string propertyName, string schemaUri)
	{
		XmlNode node = this.SelectFirstNode(propertyName, schemaUri);

		if (node is null)
		{
			return false;
		}

		// RemoveNode returns null for node types other than element and attribute, which is
		// reported as false.
		return RemoveNode(node) is not null;
	}

	public IEnumerable<XmlNode> SelectNodes(string propertyName, string schemaUri)
	{
		foreach (XmlNode propertyNode in this.SelectNodesByNamespace(schemaUri))
		{
			// Name is the qualified name, so propertyName must use the same prefix as the
			// document, such as prefix:local.
			if (propertyNode.Name == propertyName)
			{
				yield return propertyNode;
			}
		}
	}

	public IEnumerable<XmlNode> SelectNodesByNamespace(string schemaUri)
	{
		foreach (XmlNode node in XmlHelper.EnumerateElements(this.GetDescriptionRoot(), false))
		{
			// An element is yielded before any matching attributes on it. A null or empty
			// schemaUri matches every node.
			if (SchemaHasNSUri(node, schemaUri))
			{
				yield return node;
			}

			XmlAttributeCollection attributes = node.Attributes;

			if (attributes is null)
			{
				continue;
			}

			foreach (XmlNode attr in attributes)
			{
				if (SchemaHasNSUri(attr, schemaUri))
				{
					yield return attr;
				}
			}
		}
	}

	public void SetValue(string propertyName, object value, string valueComment, string schemaUri)
	{
		if (value is null)
		{
			// A null value deletes the first matching property instead of storing anything.
			RemoveProperty(propertyName, schemaUri);

			return;
		}

		XmlNode propertyNode = this.SelectFirstNode(propertyName, schemaUri);

		if (propertyNode is null)
		{
			this.AddValue(propertyName, value, valueComment, schemaUri);

			return;
		}

		XmlElement valueElement;
		XmlHelper.TryImportElement(value, propertyName, schemaUri, this.GetDocument(), out valueElement);

		// The content of the imported element's first child replaces the old content; without one
		// the value is written as text.
		AssignNodeValue(propertyNode, value, valueElement != null ? valueElement.FirstChild : null);
	}

	public void AddValue(string propertyName, object value, string valueComment, string schemaUri)
	{
		XmlNode propertyNode = this.SelectFirstNode(propertyName, schemaUri);

		XmlElement valueNode;
		XmlHelper.TryImportElement(value, propertyName, schemaUri, this.GetDocument(), out valueNode);

		// If the property exists as an element and the value imports to an element, the children
		// of the imported element's first child are appended, so repeated calls accumulate items
		// rather than replacing them.
		if (propertyNode is not null && propertyNode.NodeType == XmlNodeType.Element && valueNode is not null)
		{
			// The children are copied to a list first because AppendChild moves each node out of
			// its old parent, which would shift the ChildNodes being iterated.
			var children = new List<XmlNode>();

			foreach (XmlNode child in valueNode.ChildNodes[0].ChildNodes)
			{
				children.Add(child);
			}

			foreach (XmlNode child in children)
			{
				propertyNode.AppendChild(child);
			}

			return;
		}

		// The text before the first colon is taken as the prefix; a name with no colon uses the
		// whole name.
		string[] path = propertyName.Split(':');

		string nsPrefix = "xmlns:" + path[0];

		XmlNodeList schemaNodes = this.GetDescriptionRoot().GetElementsByTagName("Description");

		// The first Description is the fallback. The loop prefers one that declares schemaUri
		// under this prefix or that lies in that namespace itself.
		XmlElement schemaNode = (XmlElement)schemaNodes[0];

		foreach (XmlNode node in schemaNodes)
		{
			XmlAttribute nsAttribute = node.Attributes?[nsPrefix];

			string attrValue = nsAttribute?.Value;

			if (attrValue == schemaUri || node.NamespaceURI == schemaUri)
			{
				schemaNode = (XmlElement)node;

				break;
			}
		}

		try
		{
			// Workaround: If namespace prefix already exists then QName constraint gets violated.
			XmlHelper.SetPseudoAttribute(schemaNode, nsPrefix, schemaUri, null);
		}
		catch
		{
			// ignored
		}

		try
		{
			if (valueNode is null)
			{
				// With no imported element, the value is written as an attribute named
				// propertyName in schemaUri.
				XmlHelper.SetPseudoAttribute(schemaNode, propertyName, value != null ? value.ToString() : null, schemaUri);
			}
			else
			{
				XmlNode element = valueNode.ChildNodes[0];

				schemaNode.AppendChild(element);
			}
		}
		catch (XmlException ex)
		{
			// Callers see a FormatException that wraps the XmlException.
			throw new FormatException("Invalid xml name", ex);
		}
	}

	public XmlNode SelectFirstNode(string propertyName, string schemaUri)
	{
		foreach (XmlNode node in this.SelectNodes(propertyName, schemaUri))
		{
			return node;
		}

		return null;
	}

	private static bool SchemaHasNSUri(XmlNode node, string uri)
	{
		if (string.IsNullOrEmpty(uri))
		{
			return true;
		}

		return node.NamespaceURI == uri;
	}

	private static void AssignNodeValue(XmlNode existingNode, object value, XmlNode convertedNode)
	{
		string textValue = null;

		if (convertedNode is null)
		{
			string text = value as string;

			// A null value becomes an empty string; any other value that is not a string uses
			// ToString.
			if (!(value is string))
			{
				text = value != null ? value.ToString() : null;

				if (text == null)
				{
					text = string.Empty;
				}
			}

			textValue = text;
		}

		switch (existingNode.NodeType)
		{
			case XmlNodeType.Attribute:
				existingNode.Value = textValue;
				return;

			case XmlNodeType.Element:
				// The old children are all removed first, so this replaces content rather than
				// adding to it. Moving the converted children empties convertedNode.
				while (existingNode.HasChildNodes)
				{
					existingNode.RemoveChild(existingNode.FirstChild);
				}

				if (convertedNode != null)
				{
					while (convertedNode.HasChildNodes)
					{
						existingNode.AppendChild(convertedNode.FirstChild);
					}
				}
				else
				{
					existingNode.InnerText = textValue;
				}

				return;
		}
	}

	private static XmlNode RemoveNode(XmlNode node)
	{
		switch (node.NodeType)
		{
			case XmlNodeType.Element:
				return node.ParentNode.RemoveChild(node);

			case XmlNodeType.Attribute:
				var attribute = (XmlAttribute)node;
				return attribute.OwnerElement.Attributes.Remove(attribute);

			default:
				return null;
		}
	}

	private static void FixARNodes(XmlNode node, Dictionary<string, XmpPackage> package)
	{
		if (node.NodeType != XmlNodeType.Element)
		{
			return;
		}

		FixARNode(node, package);

		foreach (XmlNode attr in node.Attributes)
		{
			FixARNode(attr, package);
		}

		foreach (XmlNode child in node.ChildNodes)
		{
			if (child.NodeType == XmlNodeType.Element)
			{
				FixARNodes(child, package);
			}
		}
	}

	private static void FixARNode(XmlNode node, Dictionary<string, XmpPackage> package)
	{
		string uri = node.NamespaceURI;

		// URIs already in the dictionary or in the fixed list are skipped, so each URI is added at
		// most once and Add never meets a duplicate key.
		if (package.ContainsKey(uri) ||
				uri == NS_META_DOTNET ||
				uri == NS_MPEG7 ||
				uri == "https://aspose.com/imaging")
		{
			// Skip correct namespaces
			return;
		}

		string prefix = XmlTextHelper.StripNamespacePrefix(node.Prefix);

		// A node with no prefix or no namespace produces no package.
		if (string.IsNullOrEmpty(prefix) || string.IsNullOrEmpty(uri))
		{
			return;
		}

		var meta = XmpPackageFactory.CreateXmpPackage(prefix, uri, false);

		package.Add(uri, meta);
	}

	private XmlElement FindRootElement()
	{
		// The first RDF element anywhere in the document is used; if there is none, every lookup
		// and edit throws InvalidDataException.
		foreach (XmlNode node in this.GetDocument().GetElementsByTagName("RDF"))
		{
			if (node is XmlElement element)
			{
				return element;
			}
		}

		throw new InvalidDataException("There is no 'RDF' element inside of 'XmpMeta' element");
	}
}
