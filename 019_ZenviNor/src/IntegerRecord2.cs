/// <summary>
/// Record built from bytes and tagged IntegerValue; Reset reads one Int32 into it. HasIntValue
/// treats a stored zero as no value.
/// </summary>
internal sealed class IntegerRecord2 : ByteStreamReader3
{
	private int intValue;

	public IntegerRecord2(byte[] data)
		: base(data)
	{
		SetOwner(RecordKind2.IntegerValue);
	}

	public int GetIntValue()
	{
		return intValue;
	}

	public void SetIntValue(int value)
	{
		intValue = value;
	}

	public bool HasIntValue()
	{
		return intValue != 0;
	}

	public override void Reset()
	{
		SetIntValue(ReadInt32());
	}
}
