/*
 * Builds an 11-byte payload. It holds the chunk type constant as 4 big-endian bytes, the year as 2
 * big-endian bytes, then month, day, hour, minute and second as one byte each. Milliseconds are
 * not stored.
 */
using System;

internal sealed class TimestampBlock : ChecksummedBlock
{
	private const uint TimeChunkType = 0x74494D45;

	private DateTime timestamp;

	public TimestampBlock()
	{
	}

	public DateTime GetTimestamp()
	{
		return timestamp;
	}

	public void SetTimestamp(DateTime value)
	{
		timestamp = value;
	}

	protected override byte[] GetPayload()
	{
		byte[] data = new byte[11];
		BigEndianConverter.WriteBytesBigEndianUInt32(TimeChunkType, data, 0);
		BigEndianConverter.WriteBytesBigEndianUInt16((ushort)timestamp.Year, data, 4);
		data[6] = (byte)timestamp.Month;
		data[7] = (byte)timestamp.Day;
		data[8] = (byte)timestamp.Hour;
		data[9] = (byte)timestamp.Minute;
		data[10] = (byte)timestamp.Second;
		return data;
	}
}
