/*
 * Stores a DateTime as whole Unix seconds in four big-endian bytes and reads Data back the same
 * way, so sub-second parts are lost.
 */
using System;

internal sealed class TimestampCodec : BinaryRecordBase
{
	protected static byte[] ToBytes(System.DateTime value)
	{
		long seconds = UnixTime.ToUnixMilliseconds(value) / 1000;
		byte[] bytes = new byte[4];
		bytes[0] = (byte)(seconds >> 24);
		bytes[1] = (byte)(seconds >> 16);
		bytes[2] = (byte)(seconds >> 8);
		bytes[3] = (byte)seconds;
		return bytes;
	}

	public System.DateTime FromBytes()
	{
		// The bytes are read as unsigned, so values from 2^31 upward stay positive; for example,
		// 00 00 01 00 gives 256 seconds.
		long seconds = (uint)((Data[0] << 24) | (Data[1] << 16) | (Data[2] << 8) | Data[3]);
		return UnixTime.FromUnixMilliseconds(seconds * 1000);
	}
}
