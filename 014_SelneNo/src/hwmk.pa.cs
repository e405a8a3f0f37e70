/*
 * Wraps an XmlDocument as a node factory: each method asks the document to create one kind of node
 * and wraps the result, declarations, document types and elements in their own wrapper types and
 * every other kind in the general XmlNodeWrapper. XmlDocument's Create methods leave the new node
 * detached, so callers must insert it themselves.
 */
using System.Xml;

internal sealed class XmlDocumentNode : XmlNodeWrapper, IEntityMap, NodeBase2
{
	public NodeBase2 FindEntry(string text)
	{
		return new XmlNodeWrapper(xmlDocument.CreateComment(text));
	}

	public NodeBase2 GetEntry(string data)
	{
		return new XmlNodeWrapper(xmlDocument.CreateTextNode(data));
	}

	public NodeBase2 AddEntry(string data)
	{
		return new XmlNodeWrapper(xmlDocument.CreateCDataSection(data));
	}

	public NodeBase2 RemoveEntry(string data)
	{
		return new XmlNodeWrapper(xmlDocument.CreateWhitespace(data));
	}

	public NodeBase2 UpdateEntry(string data)
	{
		return new XmlNodeWrapper(xmlDocument.CreateSignificantWhitespace(data));
	}

	public NodeBase2 CreateEntry(string version, string encoding, string standalone)
	{
		return new XmlDeclarationNode(xmlDocument.CreateXmlDeclaration(version, encoding, standalone));
	}

	/// <summary>
	/// The internal subset argument is passed on to the created document type.
	/// </summary>
	public NodeBase2 CreateLinkedEntry(string name, string publicId, string systemId, string internalSubset)
	{
		return new XmlDocumentTypeNode(xmlDocument.CreateDocumentType(name, publicId, systemId, internalSubset));
	}

	public NodeBase2 ResolveEntry(string target, string data)
	{
		return new XmlNodeWrapper(xmlDocument.CreateProcessingInstruction(target, data));
	}

	public IElementNode CreateElement(string name)
	{
		return new XmlElementNode(xmlDocument.CreateElement(name));
	}

	public IElementNode CreateElement(string prefix, string localName)
	{
		return new XmlElementNode(xmlDocument.CreateElement(prefix, localName));
	}

	public NodeBase2 CreateAttribute(string name, string value)
	{
		// The value is set through the wrapper after the attribute exists, since
		// XmlDocument.CreateAttribute takes only the name.
		var node = new XmlNodeWrapper(xmlDocument.CreateAttribute(name));
		node.SetValue(value);
		return node;
	}

	public NodeBase2 CreateAttribute(string prefix, string localName, string value)
	{
		var node = new XmlNodeWrapper(xmlDocument.CreateAttribute(prefix, localName));
		node.SetValue(value);
		return node;
	}

	public IElementNode DocumentElement
	{
		get
		{
			// A document with no root yields null; otherwise each read returns a new wrapper, so
			// two reads are not the same object.
			if (xmlDocument.DocumentElement == null)
			{
				return null;
			}
			return new XmlElementNode(xmlDocument.DocumentElement);
		}
	}

	public XmlDocumentNode(XmlDocument value)
		: base(value)
	{
		xmlDocument = value;
	}

	/// <summary>
	/// The same document passed to the base, kept typed so its Create methods can be called without
	/// casting.
	/// </summary>
	private readonly XmlDocument xmlDocument;
}
