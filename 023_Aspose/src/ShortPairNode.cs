/// <summary>
/// Stores two mutable signed 16-bit values, first and second, on a record built from another
/// RecordBase4 passed to the base constructor.
/// </summary>
internal sealed class ShortPairNode : RecordBase4
{
	private short firstValue;
	private short secondValue;

	internal ShortPairNode(RecordBase4 region) : base(region)
	{
	}

	internal short FirstValue
	{
		get => firstValue;
		set => firstValue = value;
	}

	internal short SecondValue
	{
		get => secondValue;
		set => secondValue = value;
	}
}
