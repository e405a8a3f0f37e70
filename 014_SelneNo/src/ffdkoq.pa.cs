/*
 * Adapts a System.Xml XmlDeclaration to the node interfaces: the version is read-only, while
 * encoding and standalone are read and written straight through on the wrapped declaration object.
 */
using System.Runtime.CompilerServices;
using System.Xml;

internal sealed class XmlDeclarationNode : XmlNodeWrapper, IDeclarationNode, NodeBase2
{
	/// <summary>
	/// The same object passed to the base, kept with its concrete type so the declaration
	/// properties can be reached without a cast.
	/// </summary>
	private readonly XmlDeclaration xmlDeclaration;

	public XmlDeclarationNode(XmlDeclaration value)
		: base(value)
	{
		xmlDeclaration = value;
	}

	[SpecialName]
	public string GetVersion()
	{
		return xmlDeclaration.Version;
	}

	[SpecialName]
	public string GetEncoding()
	{
		return xmlDeclaration.Encoding;
	}

	[SpecialName]
	public void SetEncoding(string value)
	{
		xmlDeclaration.Encoding = value;
	}

	[SpecialName]
	public string GetStandalone()
	{
		return xmlDeclaration.Standalone;
	}

	[SpecialName]
	public void SetStandalone(string value)
	{
		xmlDeclaration.Standalone = value;
	}
}
