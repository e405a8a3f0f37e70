/// <summary>
/// Applies a fixed integer to a StreamInflater by passing it to PushBits.
/// </summary>
internal sealed class ValueApplier : hkz
{
	private readonly int _value;

	public ValueApplier(int value)
	{
		_value = value;
	}

	public override void Apply(StreamInflater inflater)
	{
		inflater.PushBits(_value);
	}
}
