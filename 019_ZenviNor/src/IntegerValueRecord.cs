/// <summary>
/// Wraps a byte buffer tagged with record kind 16; Reset reads the next 32-bit integer into the
/// stored value.
/// </summary>
internal sealed class IntegerValueRecord : ByteStreamReader3
{
	public IntegerValueRecord(byte[] buffer) : base(buffer)
	{
		SetOwner((RecordKind2)16);
	}

	public int GetValue()
	{
		return value;
	}

	public void SetValue(int value)
	{
		this.value = value;
	}

	public override void Reset()
	{
		SetValue(ReadInt32());
	}

	private int value;
}
