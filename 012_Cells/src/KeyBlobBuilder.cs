/*
 * Builds a record body with type code 463 from a Cell4. It begins with a 42-byte fixed header:
 * kind codes at bytes 0 and 4, an extra value at 16, two 32-bit values at 8 and 12, a flag byte at
 * 28, and the first four bytes of each byte block at 30 and 34. A length-prefixed string follows
 * the header, then the full byte blocks. The array is sized exactly before anything is written, so
 * the size sum and the write steps must stay in step.
 */
using System;

internal sealed class KeyBlobBuilder : RecordBase3
{
	internal KeyBlobBuilder()
	{
		typeCode = 463;
	}

	internal void BuildBlob(Cell4 p)
	{
		CellKind7 valueType = p.arqz();
		byte[] ascii = p.arqm();
		byte[] unicode = p.arqo();
		byte[] rtf = null;
		// Size is 42 plus the block lengths plus 4 plus 2 per string character, or 4 alone when
		// there is no string; a 10-byte ascii block, no unicode block and the text "ab" give 42 +
		// 10 + 8 = 60.
		int num = 42;
		if (ascii != null)
		{
			num += ascii.Length;
		}
		if (unicode != null)
		{
			num += unicode.Length;
		}
		if (rtf != null)
		{
			num += rtf.Length;
		}
		string text = null;
		// A 布尔型 cell never contributes a string, so only the 4-byte slot is reserved for it.
		if (p.arqz() != CellKind7.布尔型)
		{
			text = p.arri();
		}
		if (text != null)
		{
			num += 4 + text.Length * 2;
		}
		else
		{
			num += 4;
		}
		bodyBytes = new byte[num];
		switch (valueType)
		{
		case CellKind7.日期:
			bodyBytes[0] = 5;
			bodyBytes[4] = 5;
			// A 日期 cell requires arrf() to be non-null.
			bodyBytes[16] = (byte)p.arrf().npp();
			break;
		case CellKind7.文本:
			bodyBytes[0] = 2;
			bodyBytes[4] = 0;
			break;
		case CellKind7.布尔型:
			bodyBytes[0] = 1;
			bodyBytes[4] = 0;
			bodyBytes[16] = (byte)BitCodec.camj(p.arqt());
			break;
		case CellKind7.十二位精度的实数:
			bodyBytes[0] = 3;
			bodyBytes[4] = 2;
			break;
		case CellKind7.十五位精度的实数:
			bodyBytes[0] = 4;
			bodyBytes[4] = 3;
			break;
		case CellKind7.十七位精度的实数:
			bodyBytes[0] = 6;
			bodyBytes[4] = 4;
			break;
		case CellKind7.错误:
		{
			CheckState3 checkState = p.arrh();
			Array.Copy(BitConverter.GetBytes(checkState.cabc()), 0, bodyBytes, 16, 4);
			// caba and cabb select byte 4: both give 29, caba alone 25, cabb alone 30 and neither
			// 26; byte 0 is 2 in every case.
			if (checkState.caba())
			{
				if (checkState.cabb())
				{
					bodyBytes[0] = 2;
					bodyBytes[4] = 29;
				}
				else
				{
					bodyBytes[0] = 2;
					bodyBytes[4] = 25;
				}
			}
			else if (checkState.cabb())
			{
				bodyBytes[0] = 2;
				bodyBytes[4] = 30;
			}
			else
			{
				bodyBytes[0] = 2;
				bodyBytes[4] = 26;
			}
			break;
		}
		case CellKind7.空白:
			bodyBytes[0] = 2;
			bodyBytes[4] = 7;
			break;
		case CellKind7.下边框:
			bodyBytes[0] = 2;
			bodyBytes[4] = 8;
			bodyBytes[16] = 0;
			break;
		case CellKind7.左边框:
			bodyBytes[0] = 2;
			bodyBytes[4] = 8;
			bodyBytes[16] = 1;
			break;
		case CellKind7.背景色:
			bodyBytes[0] = 2;
			bodyBytes[4] = 8;
			bodyBytes[16] = 2;
			break;
		case CellKind7.下边框颜色:
			bodyBytes[0] = 2;
			bodyBytes[4] = 8;
			bodyBytes[16] = 3;
			break;
		case CellKind7.左边框颜色:
			bodyBytes[0] = 2;
			bodyBytes[4] = 9;
			break;
		case CellKind7.右边框颜色:
			bodyBytes[0] = 2;
			bodyBytes[4] = 11;
			break;
		case CellKind7.上边框颜色:
			bodyBytes[0] = 2;
			bodyBytes[4] = 10;
			break;
		case CellKind7.背景色图案:
			bodyBytes[0] = 2;
			bodyBytes[4] = 12;
			break;
		case CellKind7.超链接:
			bodyBytes[0] = 2;
			bodyBytes[4] = 27;
			break;
		case CellKind7.格式设定:
			// Each listed FunctionKind maps to a code from 15 to 24; any other kind falls back to
			// 15, the same code as Sum.
			switch (p.arrj())
			{
			case FunctionKind.Sum:
				bodyBytes[0] = 2;
				bodyBytes[4] = 15;
				break;
			case FunctionKind.Average:
				bodyBytes[0] = 2;
				bodyBytes[4] = 16;
				break;
			case FunctionKind.Count:
				bodyBytes[0] = 2;
				bodyBytes[4] = 17;
				break;
			case FunctionKind.Max:
				bodyBytes[0] = 2;
				bodyBytes[4] = 18;
				break;
			case FunctionKind.Product:
				bodyBytes[0] = 2;
				bodyBytes[4] = 19;
				break;
			case FunctionKind.CountNums:
				bodyBytes[0] = 2;
				bodyBytes[4] = 20;
				break;
			case FunctionKind.StdDev:
				bodyBytes[0] = 2;
				bodyBytes[4] = 21;
				break;
			case FunctionKind.Var:
				bodyBytes[0] = 2;
				bodyBytes[4] = 22;
				break;
			case FunctionKind.StdDevp:
				bodyBytes[0] = 2;
				bodyBytes[4] = 23;
				break;
			case FunctionKind.Min:
				bodyBytes[0] = 2;
				bodyBytes[4] = 24;
				break;
			default:
				bodyBytes[0] = 2;
				bodyBytes[4] = 15;
				break;
			}
			break;
		}
		Array.Copy(BitConverter.GetBytes(p.arqw()), 0, bodyBytes, 8, 4);
		Array.Copy(BitConverter.GetBytes(p.arqb), 0, bodyBytes, 12, 4);
		byte b = 0;
		if (p.arqu())
		{
			b = (byte)(b | 2u);
		}
		if (p.arrf() != null && p.arrf().npo())
		{
			b = (byte)(b | 8u);
		}
		if (p.arrf() != null && p.arrf().npn())
		{
			b = (byte)(b | 0x10u);
		}
		bodyBytes[28] = b;
		if (ascii != null)
		{
			// Exactly four bytes are copied, so the ascii and unicode blocks must be at least four
			// bytes long or Array.Copy throws.
			Array.Copy(ascii, 0, bodyBytes, 30, 4);
		}
		if (unicode != null)
		{
			Array.Copy(unicode, 0, bodyBytes, 34, 4);
		}
		if (rtf != null)
		{
			Array.Copy(rtf, 0, bodyBytes, 38, 4);
		}
		int num2 = 42;
		// The string is written first at offset 42, and the returned offset is where the full
		// blocks follow.
		num2 = BinaryCodec.WriteNullableString(bodyBytes, num2, text);
		if (ascii != null)
		{
			Array.Copy(ascii, 0, bodyBytes, num2, ascii.Length);
			num2 += ascii.Length;
		}
		if (unicode != null)
		{
			Array.Copy(unicode, 0, bodyBytes, num2, unicode.Length);
			num2 += unicode.Length;
		}
		if (rtf != null)
		{
			Array.Copy(rtf, 0, bodyBytes, num2, rtf.Length);
			_ = rtf.Length;
		}
	}
}
