/// <summary>
/// Holds one unsigned 16-bit value that ReadRecord reads and widens to int.
/// </summary>
internal sealed class UInt16Reader : RecordBase3
{
	private int value;

	protected override void ReadRecord()
	{
		SetValue((int)eprf().ReadUInt16());
	}

	public int GetValue()
	{
		return value;
	}

	private void SetValue(int d)
	{
		value = d;
	}
}
