/// <summary>
/// Reads its node's sibling three times when built: as the root, as the content parsed into the
/// encoding, and wrapped in a DocumentPair. The getters only return these stored values.
/// </summary>
internal sealed class MetadataPackage2
{
	private OctetStringWrapper root;

	private CssValueTerm encoding;

	private DocumentPair reader;

	public MetadataPackage2(IRowNode node)
	{
		root = (OctetStringWrapper)(object)node.Sibling();
		encoding = CssValueTerm.CreateFromObject(node.Sibling().GetContent());
		reader = new DocumentPair((IRowNode)(object)node.Sibling());
	}

	public OctetStringWrapper GetRoot()
	{
		return root;
	}

	public CssValueTerm GetEncoding()
	{
		return encoding;
	}

	public DocumentPair GetReader()
	{
		return reader;
	}
}
