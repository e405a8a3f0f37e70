/// <summary>
/// Reads three records in a row from an iterator: an IntegerValue node, a Binding made from the
/// second record's data handle, and an LlfResult over the third, which must itself be an iterator.
/// </summary>
internal sealed class NodeInfo2
{
	private IntegerValue node;

	private Binding formatting;

	private LlfResult layout;

	public NodeInfo2(IRecordIterator iterator)
	{
		node = (IntegerValue)iterator.Next();
		formatting = Binding.eelf(iterator.Next().GetDataHandle());
		layout = new LlfResult((IRecordIterator)iterator.Next());
	}

	public IntegerValue GetNode()
	{
		return node;
	}

	public Binding GetFormatting()
	{
		return formatting;
	}

	public LlfResult GetLayout()
	{
		return layout;
	}
}
