/*
 * Builds a record of kind 2175 whose payload starts with a 12-byte header holding four 16-bit
 * range values taken from the emitter. Each Add method raises the size, allocates a fresh payload
 * of that size and writes one string, filter or empty entry after the header.
 */
using System;
using System.Text;

using Aspose.Cells.GridDesktop;

sealed class RecordBuilder2 : PayloadRecord
{
	internal RecordBuilder2()
	{
		SetKind((short)2175);
		SetSize((short)12);
	}

	internal void AddStringRecord(CodeEmitter2 emitter, object value)
	{
		string str = value.ToString();
		byte[] bytes = Encoding.Unicode.GetBytes(str);
		// Size is 12 + 11 + byte count. For example, "abc" is 6 UTF-16 bytes, giving 29 bytes, a
		// character count of 3 at byte 14, a marker at byte 22 and the text at bytes 23 through
		// 28. The count byte wraps above 255 characters.
		SetSize((short)(GetSize() + 11 + bytes.Length));
		payload = new byte[GetSize()];
		int pos = WriteRange(emitter.arki().bkam().bnke());
		payload[pos] = 6;
		payload[pos + 1] = 2;
		payload[pos + 2] = (byte)(bytes.Length / 2);
		// Byte 15 is set only when the text has neither '?' nor '*'.
		if (str.IndexOf('?') < 0)
		{
			if (str.IndexOf('*') < 0)
			{
				payload[pos + 3] = 1;
			}
		}
		pos += 10;
		payload[pos] = 1;
		pos++;
		Array.Copy(bytes, 0, payload, pos, bytes.Length);
	}

	internal void AddFormatRecord(CodeEmitter2 emitter, FilterItem item)
	{
		SetSize((short)(GetSize() + 24));
		payload = new byte[GetSize()];
		int pos = WriteRange(emitter.arki().bkam().bnke());
		Array.Copy(BitConverter.GetBytes((short)item.mva()), 0, payload, pos, 2);
		Array.Copy(BitConverter.GetBytes((short)item.mvb()), 0, payload, pos + 2, 2);
		Array.Copy(BitConverter.GetBytes(item.mvc()), 0, payload, pos + 4, 4);
		Array.Copy(BitConverter.GetBytes((short)item.mvd()), 0, payload, pos + 8, 2);
		Array.Copy(BitConverter.GetBytes((short)item.mve()), 0, payload, pos + 10, 2);
		Array.Copy(BitConverter.GetBytes((short)item.mvf()), 0, payload, pos + 12, 2);
		// Offset 32 holds the condition code; unlisted conditions leave it zero from the fresh
		// array.
		pos += 20;
		int code;
		switch (item.muz())
		{
			case FilterCondition.Value:
			{
				code = 1;
				break;
			}
			case FilterCondition.CellColor:
			{
				code = 2;
				break;
			}
			case FilterCondition.FontColor:
			{
				code = 3;
				break;
			}
			case FilterCondition.IconSet:
			{
				code = 4;
				break;
			}
			case FilterCondition.Dynamic:
			{
				code = 5;
				break;
			}
			default:
			{
				code = 0;
				break;
			}
		}
		if (code != 0)
			payload[pos] = (byte)code;
	}

	internal void AddEmptyRecord(CodeEmitter2 emitter)
	{
		SetSize((short)(GetSize() + 10));
		payload = new byte[GetSize()];
		int pos = WriteRange(emitter.arki().bkam().bnke());
		payload[pos] = 12;
		payload[pos + 1] = 2;
	}

	private int WriteRange(CellRange6 range)
	{
		// Byte 3 stays zero. BitConverter writes in machine byte order, and only two bytes of each
		// value are copied.
		payload[0] = 127;
		payload[1] = 8;
		payload[2] = 1;
		Array.Copy(BitConverter.GetBytes(range.bhlw), 0, payload, 4, 2);
		Array.Copy(BitConverter.GetBytes(range.bhlx), 0, payload, 6, 2);
		Array.Copy(BitConverter.GetBytes(range.bhly), 0, payload, 8, 2);
		Array.Copy(BitConverter.GetBytes(range.bhlz), 0, payload, 10, 2);
		return 12;
	}
}
