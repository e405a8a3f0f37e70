/*
 * Wraps an XmlDocument as a node factory. Each Create or Add method calls the matching XmlDocument
 * factory and wraps the new node in XmlNodeBase, XmlElementWrapper, XmlDeclarationNode or
 * DocumentTypeNode. Nodes made here belong to the wrapped document but are not inserted into it,
 * so placing them is up to the caller. The same XmlDocument is passed to the base class and kept
 * in a field for these calls.
 */
using System.Xml;

internal sealed class XmlDocumentWrapper : XmlNodeBase, INodeBuilder, INode
{
    /// <summary>
    /// The document passed in is both the node wrapped by the base class and the factory used by
    /// every method below.
    /// </summary>
    public XmlDocumentWrapper(XmlDocument ownerDocument) : base(ownerDocument)
    {
        xmlDocument = ownerDocument;
    }

    public INode CreateComment(string data)
    {
        XmlComment node = xmlDocument.CreateComment(data);
        return new XmlNodeBase(node);
    }

    public INode CreateTextNode(string text)
    {
        XmlText node = xmlDocument.CreateTextNode(text);
        return new XmlNodeBase(node);
    }

    public INode CreateCDataSection(string data)
    {
        XmlCDataSection node = xmlDocument.CreateCDataSection(data);
        return new XmlNodeBase(node);
    }

    public INode AddComment(string data)
    {
        // XmlDocument.CreateWhitespace accepts only whitespace characters; any other text in data
        // makes it throw an ArgumentException.
        XmlWhitespace node = xmlDocument.CreateWhitespace(data);
        return new XmlNodeBase(node);
    }

    public INode AddCdata(string data)
    {
        // As with CreateWhitespace, data must hold only whitespace characters, or XmlDocument
        // throws an ArgumentException.
        XmlSignificantWhitespace node = xmlDocument.CreateSignificantWhitespace(data);
        return new XmlNodeBase(node);
    }

    public INode CreateXmlDeclaration(string version, string encoding, string standalone)
    {
        // Declarations and document types get their own wrapper types instead of the plain
        // XmlNodeBase.
        XmlDeclaration node = xmlDocument.CreateXmlDeclaration(version, encoding, standalone);
        return new XmlDeclarationNode(node);
    }

    public INode CreateDocumentType(string name, string publicId, string systemId, string internalSubset)
    {
        XmlDocumentType node = xmlDocument.CreateDocumentType(name, publicId, systemId, internalSubset);
        return new DocumentTypeNode(node);
    }

    public INode CreateProcessingInstruction(string target, string data)
    {
        XmlProcessingInstruction node = xmlDocument.CreateProcessingInstruction(target, data);
        return new XmlNodeBase(node);
    }

    public IElementNode AddDocument(string tagName)
    {
        // The element is created with no namespace, using tagName exactly as given.
        XmlElement node = xmlDocument.CreateElement(tagName);
        return new XmlElementWrapper(node);
    }

    public IElementNode CreateElementWithNamespace(string qualifiedName, string namespaceUri)
    {
        XmlElement node = xmlDocument.CreateElement(qualifiedName, namespaceUri);
        return new XmlElementWrapper(node);
    }

    public INode CreateAttribute(string name, string value)
    {
        // The attribute starts out empty, and its value is set afterwards through dcap on the
        // wrapper.
        XmlNodeBase attribute = new XmlNodeBase(xmlDocument.CreateAttribute(name));
        attribute.dcap(value);
        return attribute;
    }

    public INode CreateNamespacedAttribute(string name, string namespaceUri, string value)
    {
        XmlNodeBase attribute = new XmlNodeBase(xmlDocument.CreateAttribute(name, namespaceUri));
        attribute.dcap(value);
        return attribute;
    }

    public INode CreatePrefixedAttribute(string prefix, string localName, string namespaceURI, string value)
    {
        // A null or empty prefix gives an unprefixed attribute. Otherwise the parts are joined
        // with a colon, so prefix xs and localName type give xs:type in namespaceURI.
        if (string.IsNullOrEmpty(prefix))
        {
            return CreateNamespacedAttribute(localName, namespaceURI, value);
        }

        return CreateNamespacedAttribute(string.Format("{0}:{1}", prefix, localName), namespaceURI, value);
    }

    public IElementNode RootElement
    {
        get
        {
            // A document with no root element yields null rather than a wrapper around null.
            // Otherwise each read returns a new XmlElementWrapper.
            if (xmlDocument.DocumentElement == null)
            {
                return null;
            }

            return new XmlElementWrapper(xmlDocument.DocumentElement);
        }
    }

    private readonly XmlDocument xmlDocument;
}
