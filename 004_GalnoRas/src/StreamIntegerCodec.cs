/*
 * Writes and reads 32-bit integers as four bytes, least significant first, so 0x01020304 is
 * written as 04 03 02 01.
 */
using System.IO;

internal static class StreamIntegerCodec
{
	public static void WriteInt32(Stream cgbr, int v)
	{
		cgbr.WriteByte((byte)v);
		cgbr.WriteByte((byte)(v >> 0x08));
		cgbr.WriteByte((byte)(v >> 0x10));
		cgbr.WriteByte((byte)(v >> 0x18));
	}

    public static int ReadInt32(Stream cgbr)
    {
		return cgbr.ReadByte() | (cgbr.ReadByte() << 0x08) | (cgbr.ReadByte() << 0x10) | (cgbr.ReadByte() << 0x18);
	}
}
