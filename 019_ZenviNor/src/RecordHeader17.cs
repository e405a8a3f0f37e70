/*
 * Writes a fixed 10-byte big-endian record body: a 2-byte major version, a 1-byte minor version,
 * one zero byte, a 4-byte data length and 2-byte flags. This matches GetBodyLength. The
 * constructor sets Level to 10000, and GetFlags always returns 5, separate from the stored flags.
 */
using System.Runtime.CompilerServices;
using ZenviNor;

[StringValue]
internal sealed class RecordHeader17 : BinaryRecord
{
	private short majorVersion;

	private byte minorVersion;

	private int dataLength;

	private short flags;

	public RecordHeader17()
	{
		Level = 10000;
	}

	[SpecialName]
	public override int GetBodyLength()
	{
		return 10;
	}

	[SpecialName]
	public override int GetFlags()
	{
		return 5;
	}

	public short GetMajorVersion()
	{
		return majorVersion;
	}

	public void SetMajorVersion(short value)
	{
		majorVersion = value;
	}

	public byte GetMinorVersion()
	{
		return minorVersion;
	}

	public void SetMinorVersion(byte value)
	{
		minorVersion = value;
	}

	public int GetDataLength()
	{
		return dataLength;
	}

	public void SetDataLength(int value)
	{
		dataLength = value;
	}

	public short GetFlags18()
	{
		return flags;
	}

	public void SetFlags(short value)
	{
		flags = value;
	}

	protected override void WriteBody(StreamContainer stm)
	{
		stm.Write(BigEndianConverter.Int16ToBigEndianBytes(GetMajorVersion()));
		stm.WriteByte(GetMinorVersion());
		// This zero byte keeps the data length at an even offset and the body at exactly 10 bytes.
		stm.WriteByte(0);
		stm.Write(BigEndianConverter.Int32ToBigEndianBytes(GetDataLength()));
		stm.Write(BigEndianConverter.Int16ToBigEndianBytes(GetFlags18()));
	}
}
