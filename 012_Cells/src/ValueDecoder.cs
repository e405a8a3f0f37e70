/*
 * Decodes a packed cell record into a row's CellEditor. CreateCell reads a kind byte at offset + 1
 * and a flag word at offset + 8. It then walks the fields from offset + 12 in ascending flag-bit
 * order, and each reader returns the next position. ReadDecimal turns a 16-byte field into a
 * double, and CountBits sizes the fields that are skipped.
 */
using System;

internal sealed class ValueDecoder : DecoderBase
{
	/// <summary>
	/// Bit 7 of byte 15 is the sign. Byte 15's low 7 bits over byte 14's top 7 bits form an
	/// exponent less 6176, and byte 14's bit 0 over bytes 13..0 forms the coefficient. With byte 15
	/// = 0x30, byte 14 = 0x40, byte 0 = 5 and the rest zero, the exponent is 6144 + 32 - 6176 = 0,
	/// giving 5.0.
	/// </summary>
	internal double ReadDecimal(byte[] data, int offset)
	{
		int exponent = ((((data[offset + 15] & 0x7F) << 7) | (data[offset + 14] >> 1)) - 6176);
		long mantissa = (long)(data[offset + 14] & 1);
		for (int i = 13; i >= 0; i--)
		{
			mantissa = mantissa * 256 + data[offset + i];
		}
		if ((data[offset + 15] & 0x80) != 0)
		{
			mantissa = -mantissa;
		}
		return (double)mantissa * Math.Pow(10.0, exponent);
	}

	internal static int CountBits(int value)
	{
		int count;
		// The argument must be nonnegative: >>= on int keeps the sign bit, so a negative value
		// never reaches zero.
		for (count = 0; value != 0; value >>= 1)
		{
			count += value & 1;
		}
		return count;
	}

	internal override CellEditor CreateCell(byte[] data, int offset, int length, Row row, int column)
	{
		LastId = -1;
		int position = offset;
		CellEditor cell = row[column];
		byte kind = data[position + 1];
		position = offset + 12;
		int flags = BitConverter.ToInt32(data, offset + 8);
		if ((flags & 1) != 0)
		{
			double value = ReadDecimal(data, position);
			cell.SetRawValue(ValueKind11.Double, value);
			position += 16;
		}
		if ((flags & 2) != 0)
		{
			position = ReadValue(data, position, cell, kind, false);
			// Each field after the first ends the walk once it reaches data.Length; length is not
			// consulted.
			if (position == data.Length)
			{
				return cell;
			}
		}
		if ((flags & 4) != 0)
		{
			position = ReadValue(data, position, cell, kind, false);
			if (position == data.Length)
			{
				return cell;
			}
		}
		if ((flags & 8) != 0)
		{
			// IsLoaded is raised first so the 0x8 field is read with it true when the 0x200 field
			// is present.
			if ((flags & 0x200) != 0)
			{
				IsLoaded = true;
			}
			position = ReadValue(data, position, cell, kind, IsLoaded);
			if (position == data.Length)
			{
				return cell;
			}
		}
		if ((flags & 0x10) != 0)
		{
			position = ReadValue(data, position, cell, kind, false);
			if (position == data.Length)
			{
				return cell;
			}
		}
		if ((flags & 0x20) != 0)
		{
			position = BindTargets(data, position, cell, 0);
			if (position == data.Length)
			{
				return cell;
			}
		}
		if ((flags & 0x40) != 0)
		{
			position = BindTargets(data, position, cell, 1);
			if (position == data.Length)
			{
				return cell;
			}
		}
		if ((flags & 0x80) != 0)
		{
			position += 4;
			if (position == data.Length)
			{
				return cell;
			}
		}
		if ((flags & 0x200) != 0)
		{
			position = ReadBlob(data, position, cell);
			if (position == data.Length)
			{
				return cell;
			}
		}
		if ((flags & 0x1000) != 0)
		{
			position = ReadCounter(data, position, cell);
			if (position == data.Length)
			{
				return cell;
			}
		}
		// Flags 0x100, 0x400 and 0x800 each skip a 4-byte field; 0x200 is left out because
		// ReadBlob already consumed it. Flags 0x500 skip 8 bytes.
		position += 4 * CountBits(flags & 0xD00);
		if ((flags & 0x2000) != 0)
		{
			// 0x2000 text is read only for kind 2 and 0x4000 text only for kind 10; other kinds
			// skip 4 bytes.
			if (kind == 2)
			{
				position = ReadText(data, position, cell);
			}
			else
			{
				position += 4;
			}
			if (position == data.Length)
			{
				return cell;
			}
		}
		if ((flags & 0x4000) != 0)
		{
			if (kind == 10)
			{
				position = ReadText(data, position, cell);
			}
			else
			{
				position += 4;
			}
			if (position == data.Length)
			{
				return cell;
			}
		}
		if ((flags & 0x8000) != 0)
		{
			position = ReadText(data, position, cell);
			if (position == data.Length)
			{
				return cell;
			}
		}
		if ((flags & 0x10000) != 0)
		{
			position = ReadText(data, position, cell);
			if (position == data.Length)
			{
				return cell;
			}
		}
		if ((flags & 0x20000) != 0)
		{
			position = ReadText(data, position, cell);
			if (position == data.Length)
			{
				return cell;
			}
		}
		if ((flags & 0x40000) != 0)
		{
			position = ReadText(data, position, cell);
			return cell;
		}
		return cell;
	}
}
