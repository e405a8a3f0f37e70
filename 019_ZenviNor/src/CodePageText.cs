/*
 * Reads a checksum, a length and text bytes from a binary stream and decodes them with the code
 * page given at construction; ReadFrom must run before ToText.
 */
using System;
using System.IO;
using System.Text;

internal sealed class CodePageText
{
	private readonly int codePage;

	private uint checksum;

	private int length;

	private byte[] data;

	public CodePageText(int codePage)
	{
		this.codePage = codePage;
	}

	public uint GetChecksum()
	{
		return checksum;
	}

	public void SetChecksum(uint value)
	{
		checksum = value;
	}

	public int GetLength()
	{
		return length;
	}

	public void SetLength(int value)
	{
		length = value;
	}

	public string ToText()
	{
		return Decode().Replace("\0", string.Empty);
	}

	public void ReadFrom(BinaryReader reader)
	{
		SetChecksum(reader.ReadUInt32());
		SetLength(reader.ReadInt32());
		// Code page 1200 is UTF-16 little-endian, so there the length counts two-byte units; other
		// pages count bytes.
		if (codePage != 1200)
		{
			data = ReadAvailable(reader, GetLength());
			return;
		}
		data = ReadAvailable(reader, (long)GetLength() * 2);
		// Odd UTF-16 lengths are padded to four bytes: length 3 reads 6 bytes, then skips 2 more.
		int padding = GetLength() % 2;
		if (padding > 0)
		{
			reader.ReadBytes(padding * 2);
		}
	}

	private string Decode()
	{
		return Encoding.GetEncoding(codePage).GetString(data);
	}

	private static byte[] ReadAvailable(BinaryReader reader, long count)
	{
		if (count < 0)
		{
			throw new ArgumentOutOfRangeException("count");
		}
		using (MemoryStream buffer = new MemoryStream())
		{
			// Reads at most 81920 bytes per call and stops at end of stream, so data may be
			// shorter than count.
			while (count > 0)
			{
				byte[] part = reader.ReadBytes((int)Math.Min(count, 81920L));
				if (part.Length == 0)
				{
					break;
				}
				buffer.Write(part, 0, part.Length);
				count -= part.Length;
			}
			return buffer.ToArray();
		}
	}
}
