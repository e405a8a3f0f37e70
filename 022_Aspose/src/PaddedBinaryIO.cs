/*
 * Reads and writes a 4-byte "8BPS" signature, 16-bit integers, length-prefixed strings and byte
 * arrays, using EndianConverter's big-endian helpers for integers. After a string or byte array a
 * zero byte is written whenever the stream position is odd, and the readers skip one byte in the
 * same case, so both sides must start at the same position parity to stay aligned. Every public
 * method rejects a null reader or writer with ArgumentNullException.
 */
using System;
using System.IO;
using System.Text;

internal static class PaddedBinaryIO
{
	/// <summary>
	/// A mismatch throws a general Exception naming both strings; a stream that ends early returns
	/// fewer bytes and fails the same way.
	/// </summary>
	public static void ReadSignature(BinaryReader reader)
	{
		if (reader == null)
		{
			throw new ArgumentNullException("reader");
		}
		byte[] bytes = reader.ReadBytes(4);
		string signature = Encoding.UTF8.GetString(bytes, 0, bytes.Length);
		if (signature != "8BPS")
		{
			throw new Exception(string.Format("Invalid signature: '{0}' expected but '{1}' was found", "8BPS", signature));
		}
	}

	public static short ReadInt16(BinaryReader reader)
	{
		if (reader == null)
		{
			throw new ArgumentNullException("reader");
		}
		return PaddedBinaryIO.ReadRawInt16(reader);
	}

	/// <summary>
	/// The single length byte limits strings to 255 bytes; a zero length gives an empty string, but
	/// the padding check still runs.
	/// </summary>
	public static string ReadString(BinaryReader reader)
	{
		if (reader == null)
		{
			throw new ArgumentNullException("reader");
		}
		byte length = reader.ReadByte();
		byte[] bytes = reader.ReadBytes((int)length);
		string result = ((length > 0) ? Encoding.UTF8.GetString(bytes, 0, bytes.Length) : string.Empty);
		PaddedBinaryIO.SkipPadding(reader);
		return result;
	}

	public static byte[] ReadByteArray(BinaryReader reader)
	{
		if (reader == null)
		{
			throw new ArgumentNullException("reader");
		}
		int count = PaddedBinaryIO.ReadRawInt32(reader);
		byte[] result = reader.ReadBytes(count);
		PaddedBinaryIO.SkipPadding(reader);
		return result;
	}

	public static void WriteSignature(BinaryWriter writer)
	{
		if (writer == null)
		{
			throw new ArgumentNullException("writer");
		}
		writer.Write(Encoding.UTF8.GetBytes("8BPS"));
	}

	public static void WriteInt16(BinaryWriter writer, short value)
	{
		if (writer == null)
		{
			throw new ArgumentNullException("writer");
		}
		writer.Write(EndianConverter.GetBigEndianInt16Bytes(value));
	}

	/// <summary>
	/// Longer strings are cut to their first 255 UTF-8 bytes so the length fits the one prefix
	/// byte. Example: writing "ab" at position 10 puts the length at 10, the bytes at 11-12 and a
	/// zero pad at 13, so the next field starts at 14.
	/// </summary>
	public static void WriteString(BinaryWriter writer, string value)
	{
		if (writer == null)
		{
			throw new ArgumentNullException("writer");
		}
		if (value == null)
		{
			throw new ArgumentNullException("value");
		}
		byte[] bytes = Encoding.UTF8.GetBytes(value);
		int length = Math.Min(bytes.Length, 255);
		writer.Write((byte)length);
		writer.Write(bytes, 0, length);
		PaddedBinaryIO.WritePadding(writer);
	}

	public static void WriteByteArray(BinaryWriter writer, byte[] value)
	{
		if (writer == null)
		{
			throw new ArgumentNullException("writer");
		}
		if (value == null)
		{
			throw new ArgumentNullException("value");
		}
		// The 32-bit length counts only the payload; the pad byte is not included.
		writer.Write(EndianConverter.GetBigEndianInt32Bytes(value.Length));
		writer.Write(value);
		PaddedBinaryIO.WritePadding(writer);
	}

	private static short ReadRawInt16(BinaryReader reader)
	{
		return EndianConverter.ReadBigEndianInt16(reader.ReadBytes(2), 0);
	}

	private static int ReadRawInt32(BinaryReader reader)
	{
		return EndianConverter.ReadBigEndianInt32(reader.ReadBytes(4), 0);
	}

	private static void SkipPadding(BinaryReader reader)
	{
		if (PaddedBinaryIO.IsOddPosition(reader.BaseStream))
		{
			reader.ReadByte();
		}
	}

	private static void WritePadding(BinaryWriter writer)
	{
		if (PaddedBinaryIO.IsOddPosition(writer.BaseStream))
		{
			writer.Write((byte)0);
		}
	}

	/// <summary>
	/// Uses the absolute stream position, not an offset from where the field began.
	/// </summary>
	private static bool IsOddPosition(Stream stream)
	{
		return stream.Position % 2L > 0L;
	}
}
