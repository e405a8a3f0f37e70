/// <summary>
/// Adapts a System.Xml.XmlDocument to IXmlDocument: each factory method asks the wrapped document
/// to create a node and returns it inside a wrapper. The created nodes belong to that document but
/// are not yet in its tree, so callers must append them. GetRootElement reads the existing document
/// element instead of creating anything.
/// </summary>
internal sealed class XmlDocumentFactory : XmlNodeWrapper, IXmlDocument, IXmlNode
{
	private readonly System.Xml.XmlDocument document;

	public XmlDocumentFactory(System.Xml.XmlDocument document)
		: base(document)
	{
		this.document = document;
	}

	public IXmlNode CreateElement(string text)
	{
		// Creates a comment node holding the text.
		return new XmlNodeWrapper(document.CreateComment(text));
	}

	public IXmlNode CreateAttribute(string text)
	{
		// Creates a text node.
		return new XmlNodeWrapper(document.CreateTextNode(text));
	}

	public IXmlNode CreateTextNode(string data)
	{
		// Creates a CDATA section.
		return new XmlNodeWrapper(document.CreateCDataSection(data));
	}

	public IXmlNode CreateComment(string text)
	{
		// Creates a whitespace node; XmlDocument throws ArgumentException if the text holds
		// anything other than space, tab, carriage return or line feed.
		return new XmlNodeWrapper(document.CreateWhitespace(text));
	}

	public IXmlNode CreateCData(string text)
	{
		// Creates a significant-whitespace node, which has the same whitespace-only rule.
		return new XmlNodeWrapper(document.CreateSignificantWhitespace(text));
	}

	public IXmlNode CreateElementNs(string version, string encoding, string standalone)
	{
		// Creates an XML declaration node from the three strings.
		return new XmlDeclarationWrapper(document.CreateXmlDeclaration(version, encoding, standalone));
	}

	public IXmlNode CreateElementFull(string name, string publicId, string systemId, string internalSubset)
	{
		// Creates a document type node.
		return new XmlDocTypeWrapper(document.CreateDocumentType(name, publicId, systemId, internalSubset));
	}

	public IXmlNode CreateElementPrefixed(string target, string data)
	{
		return new XmlNodeWrapper(document.CreateProcessingInstruction(target, data));
	}

	/// <summary>
	/// Creates a new element with the given name; it does not search for an existing one.
	/// </summary>
	public IXmlElement GetElementById(string name)
	{
		return new XmlElementWrapper(document.CreateElement(name));
	}

	public IXmlElement CreateTextNodeWithData(string qualifiedName, string namespaceUri)
	{
		return new XmlElementWrapper(document.CreateElement(qualifiedName, namespaceUri));
	}

	public IXmlNode CreateAttributeWithValue(string name, string value)
	{
		// The attribute is created empty, and its value is set through the wrapper afterwards.
		XmlNodeWrapper attribute = new XmlNodeWrapper(document.CreateAttribute(name));
		attribute.SetValue(value);
		return attribute;
	}

	public IXmlNode CreateAttributeNs(string qualifiedName, string namespaceUri, string value)
	{
		XmlNodeWrapper attribute = new XmlNodeWrapper(document.CreateAttribute(qualifiedName, namespaceUri));
		attribute.SetValue(value);
		return attribute;
	}

	public IXmlNode CreateAttributeFull(string prefix, string localName, string namespaceUri, string value)
	{
		// A null or empty prefix uses the local name alone; otherwise a StringTable format joins
		// prefix and local name into a qualified name.
		if (string.IsNullOrEmpty(prefix))
		{
			return CreateAttributeNs(localName, namespaceUri, value);
		}
		return CreateAttributeNs(string.Format(StringTable.GetString(1247188995), prefix, localName), namespaceUri, value);
	}

	[System.Runtime.CompilerServices.SpecialName]
	public IXmlElement GetRootElement()
	{
		// Returns null for a document with no root element instead of wrapping null.
		if (document.DocumentElement == null)
		{
			return null;
		}
		return new XmlElementWrapper(document.DocumentElement);
	}
}
