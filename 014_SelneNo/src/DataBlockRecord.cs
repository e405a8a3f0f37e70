/*
 * Writes a 32-bit big-endian signature and version, then a 64-bit big-endian byte count, then the
 * raw bytes given to the constructor, and pads the output with Alignment.PadToAlignment.
 */
using SelneNo;

[Configuration(FormatKind.Binary)]
[Label]
internal sealed class DataBlockRecord : ImageHeaderBase
{
	[Serialized]
	private byte[] rawBytes;

	[DefaultConstructor]
	public DataBlockRecord(byte[] data)
	{
		rawBytes = data;
	}

	public override int GetVersion()
	{
		return 1668115571;
	}

	public override int GetSignature()
	{
		return 943868237;
	}

	public override int GetFlags()
	{
		return rawBytes.Length;
	}

	public override int GetReserved()
	{
		return 6;
	}

	public override void ReadFields(StreamContainer s, int contentLen)
	{
		byte[] array = BigEndianConverter.GetBytesBigEndianInt32(GetSignature());
		byte[] array2 = BigEndianConverter.GetBytesBigEndianInt32(GetVersion());
		// GetFlags returns the array length, so 5 bytes give a count written as the eight bytes 00
		// 00 00 00 00 00 00 05.
		byte[] array3 = BigEndianConverter.GetBytesBigEndianInt64(GetFlags());
		s.Write(array);
		s.Write(array2);
		s.Write(array3);
		// The position where the raw bytes start is the reference point passed to the padding
		// step.
		long position = s.Position;
		s.Write(rawBytes);
		Alignment.PadToAlignment(s, position);
	}
}
