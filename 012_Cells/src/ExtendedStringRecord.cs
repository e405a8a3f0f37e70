/*
 * Builds a record body from table style settings. The body holds one flag byte, four 4-byte
 * integers and up to four strings. The size is worked out first with the same null checks used
 * when writing, so the buffer fits exactly.
 */
using System;

internal sealed class ExtendedStringRecord : RecordBase3
{
	internal ExtendedStringRecord(TableStyleSettings value)
	{
		typeCode = 1083;
		// 17 bytes is the flag byte plus four 4-byte integers. Each string present adds 4 bytes
		// plus two per character, so a style name "Abc" adds 10.
		int size = 17;
		string text = value.GetKeyText();
		if (text != null)
		{
			size += text.Length * 2 + 4;
		}
		text = value.GetStyleName();
		if (text != null)
		{
			size += text.Length * 2 + 4;
		}
		text = value.GetDescription();
		if (text != null)
		{
			size += text.Length * 2 + 4;
		}
		text = value.GetStyleKey();
		// A style key equal to the pooled string is neither sized nor written. The flag test below
		// skips it under the same condition.
		if (text != null && !text.Equals(StringPool.Lookup(-187908101)))
		{
			size += text.Length * 2 + 4;
		}
		bodyBytes = new byte[size];
		// Flag bits: 1 is banded, 2 is a non-empty description, 4 is a style key other than the
		// pooled one, and 8 is row striped.
		if (value.GetBanded())
		{
			bodyBytes[0] |= 1;
		}
		if (!string.IsNullOrEmpty(value.GetDescription()))
		{
			bodyBytes[0] |= 2;
		}
		if (!string.IsNullOrEmpty(value.GetStyleKey()) && !value.GetStyleKey().Equals(StringPool.Lookup(-187908101)))
		{
			bodyBytes[0] |= 4;
		}
		if (value.IsRowStriped())
		{
			bodyBytes[0] |= 8;
		}
		// The integers start after the flag byte at offset 1. Each WriteString returns the next
		// free offset, so the strings follow in the order they were sized.
		int offset = 1;
		Array.Copy(BitConverter.GetBytes(value.GetBandSize()), 0, bodyBytes, offset, 4);
		offset += 4;
		Array.Copy(BitConverter.GetBytes(value.bobp), 0, bodyBytes, offset, 4);
		offset += 4;
		Array.Copy(BitConverter.GetBytes(value.bocc), 0, bodyBytes, offset, 4);
		offset += 4;
		Array.Copy(BitConverter.GetBytes(value.GetWeight()), 0, bodyBytes, offset, 4);
		offset += 4;
		text = value.GetKeyText();
		if (text != null)
		{
			offset = BinaryCodec.WriteString(bodyBytes, offset, text);
		}
		text = value.GetStyleName();
		if (text != null)
		{
			offset = BinaryCodec.WriteString(bodyBytes, offset, text);
		}
		text = value.GetDescription();
		if (text != null)
		{
			offset = BinaryCodec.WriteString(bodyBytes, offset, text);
		}
		text = value.GetStyleKey();
		if (text != null && !text.Equals(StringPool.Lookup(-187908101)))
		{
			offset = BinaryCodec.WriteString(bodyBytes, offset, text);
		}
	}
}
