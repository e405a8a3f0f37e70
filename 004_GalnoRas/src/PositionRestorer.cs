/// <summary>
/// Reads buffered bits and passes them to PushFromSecondSource unless an error was flagged.
/// </summary>
internal sealed class PositionRestorer : ObjectFactory
{
	public override void Apply(StreamInflater a)
	{
		int num = a.ReadBufferedBits();
		if (!a.HasError())
		{
			a.PushFromSecondSource(num);
		}
	}
}
