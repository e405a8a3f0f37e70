/*
 * Packs a short into one to three bytes, and ReadShort undoes WriteShort. Bytes 250 and 253 to 255
 * act as markers, so a plain single byte only carries 0 to 249.
 */
using System;

#pragma warning disable
internal static class CompactShortCodec
{
	internal static short ReadShort(BinaryStreamReader2 reader)
	{
		short marker = reader.ReadUInt8();

		if (marker == 253)
		{
			return reader.ReadInt16Reversed();
		}

		short sign = 1;
		if (marker == 250)
		{
			sign = -1;
			marker = reader.ReadUInt8();
		}

		if (marker == 255 || marker == 254)
		{
			var low = reader.ReadUInt8();
			int multiplier = marker == 255 ? 1 : 2;
			return (short)((low + 250 * multiplier) * sign);
		}

		return (short)(marker * sign);
	}

	internal static void WriteShort(short value, BigEndianWriter writer)
	{
		// Casting to int keeps Math.Abs from overflowing on short.MinValue. Values above 755, or
		// at or below -250, take the three-byte form.
		if (Math.Abs((int)value) > 755 || value <= -250)
		{
			writer.WriteByte((byte)253);
			writer.WriteInt16((int)value);
			return;
		}

		if (value < 0)
		{
			writer.WriteByte((byte)250);
			value *= -1;
		}

		if (value < 250)
		{
			writer.WriteByte((byte)value);
			return;
		}

		// For example, 300 is written as 255, 50 and read back as 50 + 250; 600 is written as 254,
		// 100 and read back as 100 + 500.
		if (value <= 505)
		{
			writer.WriteByte((byte)255);
			writer.WriteByte((byte)(value - 250));
			return;
		}

		writer.WriteByte((byte)254);
		writer.WriteByte((byte)(value - 500));
	}
}
#pragma warning restore
