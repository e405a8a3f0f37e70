using System.Xml;

/// <summary>
/// Encapsulates the XML declaration.
/// </summary>
internal sealed class XmlDeclarationNode : XmlNodeWrapper, IQualifiedNameHolder, IXmpNode
{
    /// <summary>
    /// Internal storage for node controller.
    /// </summary>
    private readonly XmlDeclaration _declaration;

    /// <summary>
    /// Initializes a new instance of the <see cref="T:XmlDeclaration"/> wrapper.
    /// </summary>
    /// <param name="nodeController">Controller to wrap.</param>
    public XmlDeclarationNode(XmlDeclaration nodeController)
        : base(nodeController)
    {
        this._declaration = nodeController;
    }

    /// <summary>
    /// Gets the version.
    /// </summary>
    /// <returns>The version.</returns>
    public string GetNamespaceUri()
    {
        // Here the namespace member returns the declaration version.
        return this._declaration.Version;
    }

    /// <summary>
    /// Gets the encoding.
    /// </summary>
    /// <returns>The encoding.</returns>
    public string GetLocalName()
    {
        // Here the local name member returns the encoding.
        return this._declaration.Encoding;
    }

    /// <summary>
    /// Sets the encoding.
    /// </summary>
    /// <param name="value">The encoding.</param>
    public void SetNamespaceUri(string value)
    {
        // Here setting the namespace sets the encoding, not the version.
        this._declaration.Encoding = value;
    }

    /// <summary>
    /// Gets the standalone.
    /// </summary>
    /// <returns>The standalone.</returns>
    public string GetQualifiedName()
    {
        // Here the qualified name member returns the standalone value.
        return this._declaration.Standalone;
    }

    /// <summary>
    /// Sets the standalone.
    /// </summary>
    /// <param name="value">The standalone.</param>
    public void SetLocalName(string value)
    {
        // Here setting the local name sets the standalone value.
        this._declaration.Standalone = value;
    }
}
