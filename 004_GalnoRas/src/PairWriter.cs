/// <summary>
/// Reads one buffered value from the inflater and pushes it twice.
/// </summary>
internal sealed class PairWriter : ObjectFactory
{
	public override void Apply(StreamInflater writer)
	{
		int value = writer.ReadBufferedBits();
		writer.PushBits(value);
		writer.PushBits(value);
	}
}
