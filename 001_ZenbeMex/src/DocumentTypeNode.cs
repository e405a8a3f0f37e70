using System.Xml;

/// <summary>
/// Maps the node-name members onto document type data: the system id as the prefix, the public id
/// as the namespace, the internal subset as the base URI.
/// </summary>
internal sealed class DocumentTypeNode : XmlNodeBase, INodeNames, INode
{
    /// <summary>
    /// Constructs a node that wraps the specified document type.
    /// </summary>
    /// <param name="docType">XML document type to base a new object on.</param>
    public DocumentTypeNode(XmlDocumentType docType)
        : base(docType)
    {
        mImpl = docType;
    }

    public string GetLocalName()
    {
        return mImpl.Name;
    }

    public string GetPrefix()
    {
        return mImpl.SystemId;
    }

    public string GetNamespace()
    {
        return mImpl.PublicId;
    }

    public string GetBaseUri()
    {
        return mImpl.InternalSubset;
    }

    public override string GetText()
    {
        return StringTable2.Lookup(-2076723196);
    }

    private readonly XmlDocumentType mImpl;
}
