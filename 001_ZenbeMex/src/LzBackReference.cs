/*
 * Encodes and decodes tokens for an LZ-style compressor. A literal holds one raw byte. A
 * back-reference packs an offset and a length into one 16-bit code, and how its bits are split
 * depends on the current output position.
 */
using System;
using System.IO;

internal sealed class LzBackReference
{
	private readonly byte[] bytes;

	private readonly int length;

	private LzBackReference(byte[] bytes, int length)
	{
		this.bytes = bytes;
		this.length = length;
	}

	internal static LzBackReference FromLiteral(byte value)
	{
		return new LzBackReference(new byte[1] { value }, 1);
	}

	/// <summary>
	/// Offset bits grow with position: position 100 gives ceil(log2 100) = 7 offset bits, 9 length
	/// bits and a maximum length of 511 + 3 = 514, and longer matches are cut to that. The offset
	/// is stored minus 1 and the length minus 3.
	/// </summary>
	internal static LzBackReference FromBackReference(int position, int matchPosition, int length)
	{
		int offsetBits = GetOffsetBits(position);
		ushort maxLength = (ushort)((ushort.MaxValue >> offsetBits) + 3);
		int actualLength = Math.Min(length, maxLength);
		ushort offset = (ushort)((ushort)(position - matchPosition) - 1);
		ushort shift = (ushort)(16 - offsetBits);
		ushort lengthCode = (ushort)(actualLength - 3);
		return new LzBackReference(BitConverter.GetBytes((ushort)((offset << (int)shift) | lengthCode)), actualLength);
	}

	internal static void CopyBackReference(ushort code, int position, BinaryWriter writer)
	{
		int offsetBits = GetOffsetBits(position);
		ushort lengthMask = (ushort)(ushort.MaxValue >> offsetBits);
		ushort offsetMask = (ushort)(~lengthMask);
		int count = (code & lengthMask) + 3;
		int offsetCode = code & offsetMask;
		int shift = 16 - offsetBits;
		int offset = (offsetCode >> shift) + 1;
		int start = (int)writer.BaseStream.Position - offset;
		// Bytes are copied one at a time from the MemoryStream buffer, so a run longer than its
		// offset rereads bytes written earlier in this loop.
		for (int i = 0; i < count; i++)
		{
			byte b = ((MemoryStream)writer.BaseStream).GetBuffer()[start + i];
			writer.Write(b);
		}
	}

	/// <summary>
	/// Uses at least 4 bits; a position needing more than 12 throws.
	/// </summary>
	private static int GetOffsetBits(int position)
	{
		int bits = Math.Max((int)Math.Ceiling(Math.Log(position, 2.0)), 4);
		if (bits > 12)
		{
			throw new ArgumentException();
		}
		return bits;
	}

	internal byte[] GetBytes()
	{
		return bytes;
	}

	internal int GetLength()
	{
		return length;
	}

	/// <summary>
	/// A back-reference encodes to two bytes, so a one-byte array marks a literal.
	/// </summary>
	internal bool IsLiteral()
	{
		return bytes.Length == 1;
	}
}
