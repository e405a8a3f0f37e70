/// <summary>
/// Wraps a System.Xml.XmlDocumentType for the node interfaces. GetOwnerName returns SystemId,
/// GetTypeName returns PublicId and GetDisplayName returns InternalSubset. GetNodeName returns a
/// fixed string rather than the DOCTYPE name.
/// </summary>
internal sealed class XmlDocumentTypeNode : XmlNodeWrapper, IAttributeNode, IXmpNode
{
    private readonly System.Xml.XmlDocumentType documentType;

    public XmlDocumentTypeNode(System.Xml.XmlDocumentType documentType) : base(documentType)
    {
        this.documentType = documentType;
    }

    public string DocumentName
    {
        get
        {
            return this.documentType.Name;
        }
    }

    public string GetOwnerName()
    {
        return this.documentType.SystemId;
    }

    public string GetTypeName()
    {
        return this.documentType.PublicId;
    }

    public string GetDisplayName()
    {
        return this.documentType.InternalSubset;
    }

    public override string GetNodeName()
    {
        return StringTable.DecodeString(2109230038);
    }
}
