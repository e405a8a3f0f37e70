/*
 * Wraps an XmlDocumentType as a node, returning its Name, SystemId, PublicId and InternalSubset
 * through GetText, GetFontName, GetFontStyle and GetFontSize. NodeValue always returns the same
 * StringTable entry.
 */
using System.Xml;

internal sealed class XmlDocumentTypeNode : XmlNodeWrapper, ITextSource2, NodeBase2
{
	private readonly XmlDocumentType documentType;

	public XmlDocumentTypeNode(XmlDocumentType documentType)
		: base(documentType)
	{
		this.documentType = documentType;
	}

	[global::System.Runtime.CompilerServices.SpecialName]
	public string GetText()
	{
		return documentType.Name;
	}

	[global::System.Runtime.CompilerServices.SpecialName]
	public string GetFontName()
	{
		return documentType.SystemId;
	}

	[global::System.Runtime.CompilerServices.SpecialName]
	public string GetFontStyle()
	{
		return documentType.PublicId;
	}

	[global::System.Runtime.CompilerServices.SpecialName]
	public string GetFontSize()
	{
		return documentType.InternalSubset;
	}

	public override string NodeValue
	{
		get
		{
			return StringTable.GetString(1523548839);
		}
	}
}
