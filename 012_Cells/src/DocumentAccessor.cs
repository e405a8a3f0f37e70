/// <summary>
/// Exposes a DocumentModel through ResourceAccessorBase by forwarding each getter to the model and
/// wrapping some results, so ResolveOptions yields the same object as GetOptions.
/// </summary>
internal sealed class DocumentAccessor : ResourceAccessorBase
{
	internal readonly DocumentModel Document;
	public DocumentAccessor(DocumentModel a)
	{
		Document = a;
	}
	public int GetPageCount()
	{
		return Document.akpo().abwz() + 1;
	}
	public PageLayout2 GetLayout()
	{
		return new PageLayout2(Document.akpp());
	}
	public System.DateTime GetModifiedDate()
	{
		return Document.akpq().rzr();
	}
	public RowDataAdapter[] GetChildren()
	{
		ElementSet elements = Document.akpr();
		// The result array has one adapter per element, in the same order as the element set.
		RowDataAdapter[] array = new RowDataAdapter[elements.Count()];
		for (int i = 0; i != array.Length; i++)
		{
			array[i] = new RowDataAdapter(ItemHelper.bxhk(elements[i]));
		}
		return array;
	}
	public AlertData GetOptions()
	{
		return Document.akps();
	}

	protected override AlertData ResolveOptions()
	{
		return GetOptions();
	}
}
