/*
 * Binary record holding a count-prefixed array of Int32 values, written big-endian as an Int16
 * count followed by each value.
 */
using ZenviNor;

[StringValue]
internal sealed class ObjectRecord : BinaryRecord
{
	private short valueCount;

	private int[] values;

	public ObjectRecord()
	{
		Level = 1069;
	}

	/// <summary>
	/// Two bytes for the count plus four per value, so a count of 3 gives 14.
	/// </summary>
	public override int GetBodyLength()
	{
		return 2 + GetValueCount() * 4;
	}

	public override int GetFlags()
	{
		return 7;
	}

	public short GetValueCount()
	{
		return valueCount;
	}

	public void SetValueCount(short value)
	{
		valueCount = value;
	}

	public int[] GetValues()
	{
		return values;
	}

	public void SetValues(int[] value)
	{
		values = value;
	}

	protected override void __n73cb3aacec2c20472b9b6f77(StreamContainer stream)
	{
		stream.Write(BigEndianConverter.Int16ToBigEndianBytes(GetValueCount()));
		for (int i = 0; i < GetValueCount(); i++)
		{
			stream.Write(BigEndianConverter.Int32ToBigEndianBytes(GetValues()[i]));
		}
	}
}
