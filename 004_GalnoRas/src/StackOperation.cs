/// <summary>
/// Sets up a copy from two buffered-bit reads (offset, then size), or marks the inflater exhausted
/// when fewer than 4 bits are available.
/// </summary>
internal sealed class StackOperation : ObjectFactory
{
	public override void Apply(StreamInflater inflater)
	{
		if (inflater.BitsAvailable() < 4)
		{
			inflater.MarkExhausted();
			return;
		}
		int offset = inflater.ReadBufferedBits();
		int size = inflater.ReadBufferedBits();
		inflater.SetCopy(offset, size);
	}
}
