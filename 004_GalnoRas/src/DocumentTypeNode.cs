/*
 * Adapts an XmlDocumentType to the IXmlDeclaration view. The four string accessors return, in
 * order, the doctype's Name, SystemId, PublicId and InternalSubset, and LocalName is the fixed
 * text DOCTYPE.
 */
using System.Xml;

internal sealed class DocumentTypeNode : XmlNodeBase, IXmlDeclaration, IXmlNode
{
    private readonly XmlDocumentType documentType;

    public DocumentTypeNode(XmlDocumentType documentType)
        : base(documentType)
    {
        this.documentType = documentType;
    }

    public string XmlVersion()
    {
        return documentType.Name;
    }

    public string XmlEncoding()
    {
        return documentType.SystemId;
    }

    public string XmlStandalone()
    {
        return documentType.PublicId;
    }

    public string DeclarationText()
    {
        return documentType.InternalSubset;
    }

    public override string LocalName()
    {
        return "DOCTYPE";
    }
}
