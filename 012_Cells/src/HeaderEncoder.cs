/*
 * Packs a CellKey2 into a 16-byte Header. Bytes 0 to 9 hold Layer (or 0xFFFF when not enabled),
 * Group, Slot, Row and Column. Bytes 10 to 12 hold alignment codes, taken from Filter when present
 * and otherwise from Target. Byte 13 collects wrap, direction, order and lock bits, and byte 14
 * collects state bits. Byte 15 is never written and stays zero.
 */
using System;

internal sealed class HeaderEncoder : RecordBase3
{
	internal HeaderEncoder()
	{
		typeCode = 47;
	}
	internal void EncodeHeader(CellKey2 fmt)
	{
		Header = new byte[16];
		bool enabled = fmt.IsEnabled;
		if (!enabled)
		{
			Header[0] = 255;
			Header[1] = 255;
		}
		else
		{
			Array.Copy(BitConverter.GetBytes(fmt.Layer), 0, Header, 0, 2);
		}
		Array.Copy(BitConverter.GetBytes(fmt.Group), 0, Header, 2, 2);
		// A Slot above 4 is stored one lower, so 6 becomes 5. Slot 4 and slot 5 therefore both
		// encode as 4.
		bool flag = fmt.Slot > 4;
		if (flag)
		{
			Array.Copy(BitConverter.GetBytes(fmt.Slot - 1), 0, Header, 4, 2);
		}
		else
		{
			Array.Copy(BitConverter.GetBytes(fmt.Slot), 0, Header, 4, 2);
		}
		Array.Copy(BitConverter.GetBytes(fmt.Row), 0, Header, 6, 2);
		Array.Copy(BitConverter.GetBytes(fmt.Column), 0, Header, 8, 2);
		int num = 0;
		CellFormat7 style = fmt.Target;
		bool flag2 = fmt.Filter != null;
		if (flag2)
		{
			Header[10] = (byte)fmt.Filter.aazz();
			Header[11] = (byte)fmt.Filter.abab();
			// Byte 12 holds the horizontal code in its low bits and the vertical code shifted left
			// by 3. Bit 64 is set only on the Filter path.
			num |= BitCodec.camk(fmt.Filter.aazw);
			num |= BitCodec.camj(fmt.Filter.aazx) << 3;
			bool flag3 = fmt.Filter.abaa();
			if (flag3)
			{
				num |= 64;
			}
			Header[12] = (byte)num;
			// num is reused for byte 13: bit 1 is the abac/bmle flag, and bit 4 or bit 8 records
			// left-to-right or right-to-left direction.
			num = 0;
			bool flag4 = fmt.Filter.abac();
			if (flag4)
			{
				num |= 1;
			}
			bool flag5 = fmt.Filter.abad() == TextDirection2.LeftToRight;
			if (flag5)
			{
				num |= 4;
			}
			else
			{
				bool flag6 = fmt.Filter.abad() == TextDirection2.RightToLeft;
				if (flag6)
				{
					num |= 8;
				}
			}
		}
		else
		{
			Alignment8 horiAlign = style.bmkr();
			Alignment8 vertAlign = style.bmks();
			num |= BitCodec.camk(horiAlign);
			num |= BitCodec.camj(vertAlign) << 3;
			Header[12] = (byte)num;
			num = 0;
			bool flag7 = style.bmle();
			if (flag7)
			{
				num |= 1;
			}
			bool flag8 = style.bmlf() == TextDirection2.LeftToRight;
			if (flag8)
			{
				num |= 4;
			}
			else
			{
				bool flag9 = style.bmlf() == TextDirection2.RightToLeft;
				if (flag9)
				{
					num |= 8;
				}
			}
		}
		bool flag10 = fmt.Order != null;
		if (flag10)
		{
			bool axyq = fmt.Order.axyq;
			if (axyq)
			{
				num |= 16;
			}
			bool axyr = fmt.Order.axyr;
			if (axyr)
			{
				num |= 32;
			}
		}
		else
		{
			// With no Order object, bit 16 is set as a default and bit 32 stays clear.
			num |= 16;
		}
		bool locked = fmt.IsLocked;
		if (locked)
		{
			num |= 128;
		}
		Header[13] = (byte)num;
		num = 0;
		// The two branches use opposite senses. When enabled, a bit is set if its property is
		// true. When not enabled, a bit is set if its property is false, and bits 8 and 16
		// (IsVisible, IsDirty) are written only in this branch.
		bool enabled2 = fmt.IsEnabled;
		if (enabled2)
		{
			bool hidden = fmt.IsHidden;
			if (hidden)
			{
				num |= 1;
			}
			bool selected = fmt.IsSelected;
			if (selected)
			{
				num |= 2;
			}
			bool readOnly = fmt.IsReadOnly;
			if (readOnly)
			{
				num |= 4;
			}
			bool pinned = fmt.IsPinned;
			if (pinned)
			{
				num |= 32;
			}
		}
		else
		{
			bool flag11 = !fmt.IsHidden;
			if (flag11)
			{
				num |= 1;
			}
			bool flag12 = !fmt.IsSelected;
			if (flag12)
			{
				num |= 2;
			}
			bool flag13 = !fmt.IsReadOnly;
			if (flag13)
			{
				num |= 4;
			}
			bool flag14 = !fmt.IsVisible;
			if (flag14)
			{
				num |= 8;
			}
			bool flag15 = !fmt.IsDirty;
			if (flag15)
			{
				num |= 16;
			}
			bool flag16 = !fmt.IsPinned;
			if (flag16)
			{
				num |= 32;
			}
		}
		Header[14] = (byte)num;
	}
}
