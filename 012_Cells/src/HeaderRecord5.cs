/*
 * Builds the payload of a record of kind 144 from up to three labels taken from a formatter's
 * commands, packing flag bits, per-label lengths and encoded label bytes. An optional extra block
 * is appended after the base record when written.
 */
using System;

internal sealed class HeaderRecord5 : PayloadRecord
{
	/// <summary>
	/// Each label case overwrites this flag, so after the loop it reflects only the last label
	/// read. A fourth command forces it to true.
	/// </summary>
	internal bool hasInvalidField;

	private byte[] extraData;

	internal HeaderRecord5()
	{
		SetKind(144);
	}

	internal bool BuildHeader(SheetRangeFormatter formatter)
	{
		if (formatter.Commands() == null || formatter.Commands().Count == 0)
		{
			return false;
		}
		string text = null;
		string text2 = null;
		string text3 = null;
		for (int i = 0; i < formatter.Commands().Count; i++)
		{
			CellFormat9 format = formatter.Commands()[i];
			if (i > 2)
			{
				hasInvalidField = true;
				break;
			}
			switch (i)
			{
			case 0:
				text = format.label;
				hasInvalidField = text == null;
				break;
			case 1:
				text2 = format.label;
				hasInvalidField = text2 == null;
				break;
			case 2:
				text3 = format.label;
				hasInvalidField = text3 == null;
				break;
			}
		}
		// Without a first label no payload is built, and the method reports false.
		if (text == null)
		{
			return false;
		}
		// Size is 6 plus, for each present label, one marker byte and its encoded bytes. For a
		// single two-byte label "AB" that gives 9: flags at 0–1, length 2 at byte 2, marker at 5,
		// text at 6–7, with byte 8 left zero.
		int num = 6;
		byte[] array = null;
		if (text != null)
		{
			array = StringCodec.Encode(text);
			num += array.Length + 1;
		}
		byte[] array2 = null;
		if (text2 != null)
		{
			array2 = StringCodec.Encode(text2);
			num += array2.Length + 1;
		}
		byte[] array3 = null;
		if (text3 != null)
		{
			array3 = StringCodec.Encode(text3);
			num += array3.Length + 1;
		}
		payload = new byte[num];
		short num2 = 0;
		if (formatter.IsVertical())
		{
			num2 = (short)(num2 | 1);
		}
		if (formatter.SkipBlanks())
		{
			num2 = (short)(num2 | 0xA);
		}
		if (formatter.mode != 0)
		{
			num2 = (short)(num2 | 0x400);
		}
		int num3 = 5;
		if (array != null)
		{
			// The stored length is the character count cast to a byte. The marker byte is set to 1
			// whenever the encoding changes the byte count relative to the characters.
			payload[2] = (byte)text.Length;
			if (array.Length != text.Length)
			{
				payload[num3] = 1;
			}
			if (formatter.FirstKind() == AlignmentKind2.Custom)
			{
				// Bit 0x2 is set if any of the three labels has a Custom alignment kind.
				num2 = (short)(num2 | 2);
			}
			num3++;
			Array.Copy(array, 0, payload, num3, array.Length);
			num3 += array.Length;
		}
		if (array2 != null)
		{
			payload[3] = (byte)text2.Length;
			if (array2.Length != text2.Length)
			{
				payload[num3] = 1;
			}
			if (formatter.SecondKind() == AlignmentKind2.Custom)
			{
				num2 = (short)(num2 | 2);
			}
			num3++;
			Array.Copy(array2, 0, payload, num3, array2.Length);
			num3 += array2.Length;
		}
		if (array3 != null)
		{
			payload[4] = (byte)text3.Length;
			if (array3.Length != text3.Length)
			{
				payload[num3] = 1;
			}
			if (formatter.ThirdKind() == AlignmentKind2.Custom)
			{
				num2 = (short)(num2 | 2);
			}
			num3++;
			Array.Copy(array3, 0, payload, num3, array3.Length);
			num3 += array3.Length;
		}
		if (formatter.flags != 0)
		{
			// The formatter's flags are shifted into bits 5 and up of the same 16-bit word before
			// it is written at bytes 0–1.
			num2 = (short)(num2 | (formatter.flags << 5));
		}
		Array.Copy(BitConverter.GetBytes(num2), 0, payload, 0, 2);
		SetSize((short)num);
		return true;
	}

	internal byte[] GetExtraData()
	{
		return extraData;
	}

	internal void SetExtraData(byte[] value)
	{
		extraData = value;
	}

	internal override void Write(ByteSink2 sink)
	{
		base.Write(sink);
		if (extraData != null)
		{
			// The extra block is framed as the integer 512, a 16-bit length and then the bytes.
			sink.WriteInt(512);
			sink.Write((short)extraData.Length);
			sink.Write(extraData);
		}
	}
}
