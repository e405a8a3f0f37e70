/*
 * Splits an int into four bytes and joins them back with BitConverter, so byte0 is the low byte
 * only on little-endian machines. There, 0x01020304 gives byte3 = 0x01 and byte0 = 0x04.
 */
using System;

internal sealed class Int32ByteConverter {
	public static void SplitBytes(int value, out byte byte3, out byte byte2, out byte byte1, out byte byte0) {
		byte[] bytes = BitConverter.GetBytes(value);
		byte3 = bytes[3];
		byte2 = bytes[2];
		byte1 = bytes[1];
		byte0 = bytes[0];
	}

	public static int JoinBytes(byte byte3, byte byte2, byte byte1, byte byte0) {
		byte[] bytes = new byte[4];
		bytes[0] = byte0;
		bytes[1] = byte1;
		bytes[2] = byte2;
		bytes[3] = byte3;
		return BitConverter.ToInt32(bytes, 0);
	}
}
