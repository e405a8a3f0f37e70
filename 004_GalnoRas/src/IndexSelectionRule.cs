/// <summary>
/// Reads buffered bits as an index and pushes the matching LengthTable entry; a negative or
/// too-large index pushes nothing.
/// </summary>
internal sealed class IndexSelectionRule : ObjectFactory
{
	public override void Apply(StreamInflater inflater)
	{
		int num = inflater.ReadBufferedBits();
		if (num >= 0 && num < inflater.LengthTable().Length)
		{
			inflater.PushBits(inflater.LengthTable()[num]);
		}
	}
}
