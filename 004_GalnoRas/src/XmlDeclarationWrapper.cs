/// <summary>
/// Exposes an XmlDeclaration through IXmlElement members. Version reads its version, NamespaceUri
/// reads and SetEncoding writes its encoding, and QualifiedName reads and SetNamespaceUri writes
/// its standalone value.
/// </summary>
internal sealed class XmlDeclarationWrapper : XmlNodeBase, IXmlElement, IXmlNode
{
	private readonly System.Xml.XmlDeclaration declaration;

	public string Version()
	{
		return declaration.Version;
	}

	public string NamespaceUri()
	{
		return declaration.Encoding;
	}

	public void SetEncoding(string value)
	{
		declaration.Encoding = value;
	}

	public string QualifiedName()
	{
		return declaration.Standalone;
	}

	public void SetNamespaceUri(string value)
	{
		declaration.Standalone = value;
	}

	public XmlDeclarationWrapper(System.Xml.XmlDeclaration node)
		: base(node)
	{
		declaration = node;
	}
}
