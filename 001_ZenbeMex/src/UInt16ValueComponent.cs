/// <summary>
/// Reads one unsigned 16-bit value in ReadBody and keeps it as an int for GetValue.
/// </summary>
internal sealed class UInt16ValueComponent : ComponentBase2
{
	public UInt16ValueComponent()
	{
	}

	protected override void ReadBody()
	{
		SetValue(dvsi().ReadUInt16());
	}

	public int GetValue()
	{
		return value;
	}

	private void SetValue(int arg)
	{
		value = arg;
	}

	private int value;
}
