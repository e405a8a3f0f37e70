/*
 * Reads and writes a big-endian binary layout: a four-byte signature checked against a fixed
 * resource string, 16-bit integers, UTF-8 strings with a one-byte length prefix, and byte blocks
 * with a 32-bit length prefix. After a string or block, the writer adds one zero byte when the
 * stream position is odd, and the reader skips one byte in the same case. Reads and writes
 * therefore stay aligned only when both sides see the same stream offsets. Writing and checking
 * the signature use the same resource string, so a signature written here passes ReadSignature.
 */
using System;
using System.IO;
using System.Text;

internal static class BinaryIO
{
	public static void ReadSignature(System.IO.BinaryReader reader)
	{
		if (reader == null)
			throw new ArgumentNullException(ResourceStrings2.GetString(-923763116));
		byte[] bytes = reader.ReadBytes(4);
		// The four bytes are decoded as UTF-8 and compared as text, so a short read at the end of
		// the stream gives a shorter string and fails the check.
		string signature = Encoding.UTF8.GetString(bytes, 0, bytes.Length);
		if (signature != ResourceStrings2.GetString(-923763111))
			throw new Exception(string.Format(ResourceStrings2.GetString(-923763154), ResourceStrings2.GetString(-923763111), signature));
	}

	public static System.Int16 ReadInt16(System.IO.BinaryReader reader)
	{
		if (reader == null)
			throw new ArgumentNullException(ResourceStrings2.GetString(-923762710));
		return ReadBigEndianInt16(reader);
	}

	public static System.String ReadPascalString(System.IO.BinaryReader reader)
	{
		if (reader == null)
			throw new ArgumentNullException(ResourceStrings2.GetString(-923762689));
		// The single length byte limits strings to 255 bytes. A length of zero gives an empty
		// string, but padding is still applied.
		byte length = reader.ReadByte();
		byte[] bytes = reader.ReadBytes(length);
		string value = length > 0 ? Encoding.UTF8.GetString(bytes, 0, bytes.Length) : string.Empty;
		// Example: from position 0, a length byte plus three bytes ends at position 4, so nothing
		// is skipped; with four bytes it ends at 5, and one pad byte is consumed.
		SkipPadding(reader);
		return value;
	}

	public static System.Byte[] ReadLengthPrefixedBytes(System.IO.BinaryReader reader)
	{
		if (reader == null)
			throw new ArgumentNullException(ResourceStrings2.GetString(-923762748));
		// A negative length makes ReadBytes throw ArgumentOutOfRangeException.
		int length = ReadBigEndianInt32(reader);
		byte[] data = reader.ReadBytes(length);
		SkipPadding(reader);
		return data;
	}

	public static void WriteSignature(System.IO.BinaryWriter writer)
	{
		if (writer == null)
			throw new ArgumentNullException(ResourceStrings2.GetString(-923762743));
		writer.Write(Encoding.UTF8.GetBytes(ResourceStrings2.GetString(-923763111)));
	}

	public static void WriteInt16(System.IO.BinaryWriter writer, System.Int16 value)
	{
		if (writer == null)
			throw new ArgumentNullException(ResourceStrings2.GetString(-923762722));
		writer.Write(BigEndianConverter2.GetBytesBigEndian(value));
	}

	public static void WritePascalString(System.IO.BinaryWriter writer, System.String value)
	{
		if (writer == null)
			throw new ArgumentNullException(ResourceStrings2.GetString(-923762781));
		if (value == null)
			throw new ArgumentNullException(ResourceStrings2.GetString(-923762776));
		byte[] bytes = Encoding.UTF8.GetBytes(value);
		// Encoded bytes past 255 are dropped so the count fits the one prefix byte that
		// ReadPascalString reads back.
		int length = Math.Min(bytes.Length, 255);
		writer.Write((byte)length);
		writer.Write(bytes, 0, length);
		WritePadding(writer);
	}

	public static void WriteLengthPrefixedBytes(System.IO.BinaryWriter writer, System.Byte[] value)
	{
		if (writer == null)
			throw new ArgumentNullException(ResourceStrings2.GetString(-923762755));
		if (value == null)
			throw new ArgumentNullException(ResourceStrings2.GetString(-923762814));
		writer.Write(BigEndianConverter2.GetBytesBigEndian(value.Length));
		writer.Write(value);
		WritePadding(writer);
	}

	static System.Int16 ReadBigEndianInt16(System.IO.BinaryReader reader)
	{
		return BigEndianConverter2.ReadInt16BigEndian(reader.ReadBytes(2), 0);
	}

	static System.Int32 ReadBigEndianInt32(System.IO.BinaryReader reader)
	{
		return BigEndianConverter2.ReadInt32BigEndian(reader.ReadBytes(4), 0);
	}

	static void SkipPadding(System.IO.BinaryReader reader)
	{
		if (IsOddPosition(reader.BaseStream))
			reader.ReadByte();
	}

	static void WritePadding(System.IO.BinaryWriter writer)
	{
		if (IsOddPosition(writer.BaseStream))
			writer.Write((byte)0);
	}

	static System.Boolean IsOddPosition(System.IO.Stream stream)
	{
		// Parity comes from Stream.Position, so the stream must report its position. Alignment is
		// counted from the start of the stream, not from the start of the record.
		return stream.Position % 2 > 0;
	}
}
