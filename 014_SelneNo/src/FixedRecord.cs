/*
 * A binary record holding one int, written as four big-endian bytes, with data length 4, fixed
 * length 5 and flags 1044.
 */
using SelneNo;

internal sealed class FixedRecord : BinaryRecord
{
	private int recordValue;

	public FixedRecord()
	{
		SetFlags(1044);
	}

	public override int GetDataLength()
	{
		return 4;
	}

	public override int GetFixedLength()
	{
		return 5;
	}

	public int Value
	{
		get
		{
			return recordValue;
		}
		set
		{
			recordValue = value;
		}
	}

	protected override void WriteData(StreamContainer container)
	{
		container.Write(BigEndianConverter.GetBytesBigEndianInt32(Value));
	}
}
