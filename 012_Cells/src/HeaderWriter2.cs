/*
 * Builds a record payload from a style: a 20-byte header holding flags, item count and name
 * length, followed by the style name in UTF-16 when one is set.
 */
using System;
using System.Text;

internal sealed class HeaderWriter2 : PayloadRecord
{
	internal HeaderWriter2(CellStyle3 style)
	{
		SetKind(2191);
		SetSize(20);
		if (style.GetName() != null)
		{
			// Each UTF-16 character takes two bytes, so a 5-character name grows the size from 20
			// to 30.
			SetSize((short)(GetSize() + style.GetName().Length * 2));
		}
		payload = new byte[GetSize()];
		payload[0] = 143;
		payload[1] = 8;
		byte b = 0;
		if (style.HasFirstOption())
		{
			// The first option sets bit value 2 and the second sets 4, so both together give 6.
			b = (byte)(b | 2u);
		}
		if (style.HasSecondOption())
		{
			b = (byte)(b | 4u);
		}
		payload[12] = b;
		Array.Copy(BitConverter.GetBytes(style.GetItems().Count), 0, payload, 14, 4);
		int num = 20;
		if (style.GetName() != null)
		{
			// Only the low two bytes of the name length are copied, and the name text starts right
			// after the header at offset 20.
			Array.Copy(BitConverter.GetBytes(style.GetName().Length), 0, payload, 18, 2);
			byte[] bytes = Encoding.Unicode.GetBytes(style.GetName());
			Array.Copy(bytes, 0, payload, num, bytes.Length);
		}
	}
}
