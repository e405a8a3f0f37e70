/*
 * Encodes dictionary-compressor output as either one literal byte or a 16-bit code that packs a
 * back-reference's distance and length, and decodes such codes by copying bytes already written.
 * The split between distance and length bits depends on the position through GetOffsetBits, so
 * encoding and decoding must use the same position.
 */
using System;
using System.IO;

///<summary>
///     A literal byte or a back-reference produced by the dictionary compressor.
///</summary>
internal sealed class MatchCode
{
	private readonly byte[] bytes;
	private readonly int bitCount;

	private MatchCode(byte[] bytes, int bitCount)
	{
		this.bytes = bytes;
		this.bitCount = bitCount;
	}

	internal static MatchCode FromLiteral(byte value)
	{
		return new MatchCode(new[] { value }, 1);
	}

	/// <summary>
	/// Example: position 100 gives 7 offset bits and a length cap of 514; matchPosition 90 and
	/// length 5 give distance 9 and code 9 &lt;&lt; 9 | 2 = 4610.
	/// </summary>
	internal static MatchCode FromMatch(int position, int matchPosition, int length)
	{
		var offsetBits = GetOffsetBits(position);
		var maxLength = (ushort)((0xFFFF >> offsetBits) + 3);
		var actualLength = Math.Min(length, (int)maxLength);
		var distance = (ushort)((ushort)(position - matchPosition) - 1);
		var shift = (ushort)(16 - offsetBits);
		var lengthCode = (ushort)(actualLength - 3);

		return new MatchCode(BitConverter.GetBytes((ushort)(distance << shift | lengthCode)), actualLength);
	}

	/// <summary>
	/// Bytes are copied one at a time from the MemoryStream's buffer, so a distance shorter than
	/// the length repeats bytes written in this same loop.
	/// </summary>
	internal static void CopyMatch(ushort code, int position, BinaryWriter writer)
	{
		var offsetBits = GetOffsetBits(position);
		var lengthMask = (ushort)(0xFFFF >> offsetBits);
		var distanceMask = (ushort)~lengthMask;
		var length = (code & lengthMask) + 3;
		var distanceField = code & distanceMask;
		var shift = 16 - offsetBits;
		var distance = (distanceField >> shift) + 1;
		var start = (int)writer.BaseStream.Position - distance;

		if (start < 0)
		{
			throw new ArgumentException();
		}

		for (var i = 0; i < length; i++)
		{
			var value = ((MemoryStream)writer.BaseStream).GetBuffer()[start + i];
			writer.Write(value);
		}
	}

	/// <summary>
	/// Takes the ceiling of log2(position), with a minimum of 4; positions above 4096 need 13 bits
	/// and throw.
	/// </summary>
	private static int GetOffsetBits(int position)
	{
		var bits = Math.Max((int)Math.Ceiling(Math.Log(position, 2d)), 4);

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

	internal int GetBitCount()
	{
		return bitCount;
	}

	internal bool IsLiteral()
	{
		return bytes.Length == 1;
	}
}
