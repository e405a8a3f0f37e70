/// <summary>
/// Supplies the namespace strings for XPS markup, each returned as a constant from a property
/// override.
/// </summary>
internal sealed class XpsNamespaceProvider : XmlNamespaceSet
{
    public override string DiscardControlNamespace
    {
        get { return "http://schemas.microsoft.com/xps/2005/06/discard-control"; }
    }

    public override string DocumentStructureNamespace
    {
        get { return "http://schemas.microsoft.com/xps/2005/06/documentstructure"; }
    }

    /// <summary>
    /// XpsNamespace, XpsRelationshipNamespace and XpsResourceNamespace all return the same string,
    /// so comparing these values cannot tell them apart.
    /// </summary>
    public override string XpsNamespace
    {
        get { return "http://schemas.microsoft.com/xps/2005/06"; }
    }

    public override string XpsRelationshipNamespace
    {
        get { return "http://schemas.microsoft.com/xps/2005/06"; }
    }

    public override string XpsResourceNamespace
    {
        get { return "http://schemas.microsoft.com/xps/2005/06"; }
    }

    public override string PrintSchemaFrameworkNamespace
    {
        // The two print schema properties differ only in their last path segment.
        get { return "http://schemas.microsoft.com/windows/2003/08/printing/printsche maframework"; }
    }

    public override string PrintSchemaKeywordsNamespace
    {
        get { return "http://schemas.microsoft.com/windows/2003/08/printing/printsche makeywords"; }
    }

    public override string ResourceDictionaryKeyNamespace
    {
        get { return "http://schemas.microsoft.com/xps/2005/06/resourcedictionary-key"; }
    }

    public override string SignatureDefinitionsNamespace
    {
        get { return "http://schemas.microsoft.com/xps/2005/06/signature-definitions"; }
    }

    /// <summary>
    /// Returns the same value as DocumentStructureNamespace.
    /// </summary>
    public override string XpsDocumentStructureNamespace
    {
        get { return "http://schemas.microsoft.com/xps/2005/06/documentstructure"; }
    }
}
