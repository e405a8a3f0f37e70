/*
 * Creates System.Xml nodes through one XmlDocument and returns each in a wrapper: elements in
 * XmlElementWrapper, the declaration in XmlDeclarationNode, the document type in
 * XmlDocumentTypeNode, and everything else in XmlNodeWrapper. Nodes belong to the document but are
 * not inserted into it by these methods.
 */
using System.Xml;

internal sealed class XmlNodeFactory : XmlNodeWrapper, IPathResolver, IXmpNode
{
	private readonly XmlDocument document;

	public XmlNodeFactory(XmlDocument document)
		: base(document)
	{
		this.document = document;
	}

	public IXmpNode CreateCommentNode(string text)
	{
		return new XmlNodeWrapper(document.CreateComment(text));
	}

	/// <summary>
	/// Creates a new text node; likewise GetNodeByName makes a CDATA section, GetNodeByAlias
	/// whitespace and GetNodeByKey significant whitespace.
	/// </summary>
	public IXmpNode GetNodeByPath(string text)
	{
		return new XmlNodeWrapper(document.CreateTextNode(text));
	}

	public IXmpNode GetNodeByName(string data)
	{
		return new XmlNodeWrapper(document.CreateCDataSection(data));
	}

	public IXmpNode GetNodeByAlias(string text)
	{
		return new XmlNodeWrapper(document.CreateWhitespace(text));
	}

	public IXmpNode GetNodeByKey(string text)
	{
		return new XmlNodeWrapper(document.CreateSignificantWhitespace(text));
	}

	public IXmpNode GetNodeByQualifier(string version, string encoding, string standalone)
	{
		return new XmlDeclarationNode(document.CreateXmlDeclaration(version, encoding, standalone));
	}

	public IXmpNode GetNodeByQualifierPath(string name, string publicId, string systemId, string internalSubset)
	{
		return new XmlDocumentTypeNode(document.CreateDocumentType(name, publicId, systemId, internalSubset));
	}

	public IXmpNode CreateProcessingInstructionNode(string target, string data)
	{
		return new XmlNodeWrapper(document.CreateProcessingInstruction(target, data));
	}

	public IParentNode CreateElementNode(string elementName)
	{
		return new XmlElementWrapper(document.CreateElement(elementName));
	}

	public IParentNode CreateNamespacedElementNode(string qualifiedName, string namespaceUri)
	{
		return new XmlElementWrapper(document.CreateElement(qualifiedName, namespaceUri));
	}

	/// <summary>
	/// Creates a new attribute named name and sets its value through the wrapper; no existing node
	/// is searched.
	/// </summary>
	public IXmpNode FindNode(string name, string value)
	{
		XmlNodeWrapper obj = new XmlNodeWrapper(document.CreateAttribute(name));
		obj.SetValue(value);
		return obj;
	}

	public IXmpNode FindNodeInScope(string qualifiedName, string namespaceUri, string value)
	{
		XmlNodeWrapper obj = new XmlNodeWrapper(document.CreateAttribute(qualifiedName, namespaceUri));
		obj.SetValue(value);
		return obj;
	}

	/// <summary>
	/// Null when the document has no root element yet; otherwise a fresh wrapper on each read.
	/// </summary>
	public IParentNode RootElement
	{
		get
		{
			if (document.DocumentElement == null)
			{
				return null;
			}
			return new XmlElementWrapper(document.DocumentElement);
		}
	}
}
