using System.Xml;

/// <summary>
/// Represents the xml declaration, 'W3C xml 1.0' processing instruction node.
/// </summary>
/// <remarks>
/// The DOM allows only one XmlDeclaration node and it must be the first node in an XML document.
/// </remarks>
internal sealed class XmlDeclarationAdapter : XmlNodeWrapper, IDeclarationNode, INamed
{
    private readonly XmlDeclaration mXmlDeclaration;

    public XmlDeclarationAdapter(XmlDeclaration xmlDeclaration) : base(xmlDeclaration)
    {
        // Keeps a typed reference to the same node that was passed to the base.
        mXmlDeclaration = xmlDeclaration;
    }

    /// <summary>
    /// Gets the version of the declaration.
    /// </summary>
    public string GetVersion()
    {
        // XmlDeclaration.Version has no setter in System.Xml, so this adapter has no SetVersion.
        return mXmlDeclaration.Version;
    }

    /// <summary>
    /// Gets the encoding of the declaration.
    /// </summary>
    public string GetEncoding()
    {
        return mXmlDeclaration.Encoding;
    }

    /// <summary>
    /// Sets the encoding of the declaration.
    /// </summary>
    public void SetEncoding(string value)
    {
        mXmlDeclaration.Encoding = value;
    }

    /// <summary>
    /// Gets the standalone directive.
    /// </summary>
    public string GetStandalone()
    {
        return mXmlDeclaration.Standalone;
    }

    /// <summary>
    /// Sets the standalone directive.
    /// </summary>
    public void SetStandalone(string value)
    {
        // System.Xml accepts only "yes", "no" or an empty string here and throws ArgumentException
        // otherwise.
        mXmlDeclaration.Standalone = value;
    }
}
