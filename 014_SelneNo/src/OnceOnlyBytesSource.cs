/// <summary>
/// Returns the source's full contents on the first TryGetBytes call only; every later call gives
/// null and returns false.
/// </summary>
internal sealed class OnceOnlyBytesSource : ByteReaderBase
{
	private bool consumed;

	public override bool TryGetBytes(out byte[] bytes)
	{
		bytes = (consumed ? null : ByteReader2.ReadAllBytes(GetSource()));
		consumed = true;
		return ((bytes != null) ? true : false);
	}

	public override void DropLeadingEntries(ObjectStack stack)
	{
		if (stack.Peek() is PropertyDictionary)
		{
			stack.Pop();
		}
	}
}
