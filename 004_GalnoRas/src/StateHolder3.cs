/// <summary>
/// Mutable holder pairing a long timestamp with a text label, each with a getter and a setter.
/// </summary>
internal sealed class StateHolder3
{
	private long timestamp;

	private string label;

	public long Timestamp()
	{
		return this.timestamp;
	}

	public void Timestamp(long value)
	{
		this.timestamp = value;
	}

	public string Label()
	{
		return this.label;
	}

	public void Label(string value)
	{
		this.label = value;
	}
}
