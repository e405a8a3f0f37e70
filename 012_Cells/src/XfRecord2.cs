/*
 * Packs a CellFormat7 into a fixed 20-byte payload of kind 224, setting bit fields for protection,
 * alignment, rotation, indent, fill pattern and colors, border styles and border colors.
 * BuildRecord does the packing and returns a FormatChangeList of values the fixed fields cannot
 * hold: colors whose palette lookup reports not found, indents above 15 and gradient fills. Most
 * writes OR bits into the payload, so BuildRecord expects a fresh or ResetDefaults-cleared
 * payload. ImportLegacy instead fills the payload from a raw array, adopting it when lengths match
 * or regrouping fields from a longer one.
 */
using System;

internal sealed class XfRecord2 : PayloadRecord
{
	internal XfRecord2()
	{
		this.SetKind(224);
		this.SetSize(20);
		this.payload = new byte[20];
		this.ResetDefaults();
	}

	/// <summary>
	/// Zeroes the payload and restores the starting bytes that BuildRecord's bit operations build
	/// on, such as bit 0 of byte 4, which only an unlocked format clears.
	/// </summary>
	internal void ResetDefaults()
	{
		System.Array.Clear(this.payload, 0, this.payload.Length);
		this.payload[4] = 245;
		this.payload[5] = 255;
		this.payload[6] = 32;
		this.payload[9] = 248;
		this.payload[18] = 192;
		this.payload[19] = 32;
	}

	/// <summary>
	/// Zero leaves bytes 0 and 1 unchanged; other values are written in the platform byte order
	/// that BitConverter produces.
	/// </summary>
	internal void SetWidth(ushort width)
	{
		if (width != 0)
		{
			System.Array.Copy(BitConverter.GetBytes(width), 0, this.payload, 0, 2);
		}
	}

	/// <summary>
	/// Returns the pattern foreground index: 64 with no pattern, otherwise PatternForeColor's
	/// palette index, passing 65 for solid fills and 64 for the rest.
	/// </summary>
	internal int ResolveNumFmt(CellFormat7 format, out bool found)
	{
		found = true;
		if (format.GetPattern() == BorderStyle4.None)
		{
			return 64;
		}
		if (format.GetPattern() == BorderStyle4.Solid)
		{
			return format.PatternForeColor.ToIndex(format.GetPalette(), 65, true, out found);
		}
		return format.PatternForeColor.ToIndex(format.GetPalette(), 64, true, out found);
	}

	/// <summary>
	/// Returns the pattern background index: 65 with no pattern, 64 for solid fills, otherwise
	/// PatternBackColor's palette index with 65 passed.
	/// </summary>
	internal int ResolveStyleIndex(CellFormat7 format, out bool found)
	{
		found = true;
		BorderStyle4 pattern = format.GetPattern();
		if (pattern == BorderStyle4.None)
		{
			return 65;
		}
		if (pattern == BorderStyle4.Solid)
		{
			return 64;
		}
		return format.PatternBackColor.ToIndex(format.GetPalette(), 65, true, out found);
	}

	internal int ResolveColorIndex(CellFormat7 format, CellColor color, out bool found)
	{
		found = true;
		return color.ToIndex(format.GetPalette(), 64, true, out found);
	}

	internal FormatChangeList BuildRecord(CellFormat7 format, int index)
	{
		FormatChangeList changes = new FormatChangeList();
		// Style records store the used-attribute bits directly; other records store their
		// complement limited to the upper six bits, e.g. used bits 12 give ~12 & 252 = 240.
		if (format.IsStyle())
		{
			this.payload[9] = format.GetUsedAttributes();
		}
		else
		{
			this.payload[9] = (byte)(~format.GetUsedAttributes() & 252);
		}
		if (format.IsStyle())
		{
			this.payload[4] = 1;
			this.payload[5] = 0;
			// The parent index goes in the upper 12 bits with bit 0 set, e.g. ParentIndex 3 gives
			// 49; the value 65521, from ParentIndex 4095, is not written and the bytes stay 1 and
			// 0.
			if (format.ParentIndex != 0)
			{
				ushort parent = (ushort)((format.ParentIndex << 4) + 1);
				if (parent != 65521)
				{
					System.Array.Copy(BitConverter.GetBytes(parent), 0, this.payload, 4, 2);
				}
			}
		}
		else
		{
			this.payload[4] = 245;
			this.payload[5] = 255;
		}
		bool found = false;
		// Gradients write pattern code 1 into bits 2-7 of byte 17 and the foreground index into
		// byte 18's low seven bits, and always add the gradient to the change list.
		if (format.HasGradient())
		{
			int pattern = 1;
			pattern <<= 2;
			this.payload[17] = (byte)pattern;
			int foreIndex = this.ResolveNumFmt(format, out found);
			if (!found)
			{
				changes.AddChange(RecordKind2.ForeColor, format.PatternForeColor);
			}
			this.payload[18] &= 128;
			this.payload[18] |= (byte)foreIndex;
			GradientEditor gradient = new GradientEditor(null, null);
			gradient.SetTwoColor(GradientShadingType.Linear, format.PatternForeColor, 0.0, format.PatternBackColor, format.GetGradientStyle(), format.GetGradientVariant());
			changes.AddChange(RecordKind2.Gradient, gradient);
		}
		else
		{
			// The background index is split, bit 0 into bit 7 of byte 18 and the rest into byte
			// 19; this must precede the foreground write, whose mask of 128 keeps that bit. An
			// index of -1 writes nothing.
			if (!ColorHelper.IsEmptyColor(format.GetBackColor()) && format.GetPattern() != BorderStyle4.None)
			{
				int backIndex = this.ResolveStyleIndex(format, out found);
				if (!found)
				{
					changes.AddChange(RecordKind2.BackColor, format.PatternBackColor);
				}
				if (backIndex != -1)
				{
					int bits = (int)format.GetPattern();
					bits <<= 2;
					this.payload[17] = (byte)bits;
					bits = (backIndex & 1);
					if (bits == 1)
					{
						this.payload[18] |= 128;
					}
					else
					{
						this.payload[18] &= 127;
					}
					bits = backIndex >> 1;
					this.payload[19] = (byte)bits;
				}
			}
			if (format.GetPattern() != BorderStyle4.None)
			{
				int pattern = (int)format.GetPattern();
				pattern <<= 2;
				this.payload[17] = (byte)pattern;
				int foreIndex = this.ResolveNumFmt(format, out found);
				if (!found)
				{
					changes.AddChange(RecordKind2.ForeColor, format.PatternForeColor);
				}
				this.payload[18] &= 128;
				this.payload[18] |= (byte)foreIndex;
			}
		}
		if (format.IsPivotButton())
		{
			this.payload[19] |= 64;
		}
		this.WriteBorderColors(format, changes);
		this.WriteBorderStyles(format);
		this.WriteHorizontalAlignment(format);
		this.WriteVerticalAlignment(format);
		if (format.GetTextDirection() != TextDirection2.Automatic)
		{
			if (format.GetTextDirection() == TextDirection2.LeftToRight)
			{
				this.payload[8] |= 64;
			}
			else
			{
				this.payload[8] |= 128;
			}
		}
		if (format.GetNumberFormatIndex() != -1)
		{
			System.Array.Copy(BitConverter.GetBytes((ushort)format.GetNumberFormatIndex()), 0, this.payload, 2, 2);
		}
		if (format.IsWrapText())
		{
			this.payload[6] |= 8;
		}
		if (format.IsJustifyLastLine())
		{
			this.payload[6] |= 128;
		}
		// Negative rotations are stored as 90 minus the angle, e.g. −45 becomes 135.
		if (format.GetRotation() >= 0)
		{
			this.payload[7] = (byte)format.GetRotation();
		}
		else
		{
			this.payload[7] = (byte)(90 - format.GetRotation());
		}
		if (!format.IsLocked())
		{
			this.payload[4] &= 254;
		}
		if (format.IsHidden())
		{
			this.payload[4] |= 2;
		}
		if (format.IsQuotePrefix())
		{
			this.payload[4] |= 8;
		}
		if (format.IsShrinkToFit())
		{
			this.payload[8] |= 16;
		}
		// The indent sits in byte 8's low nibble; values above 15 are stored as 15 and the real
		// value goes to the change list.
		if (format.GetIndent() != 0)
		{
			this.payload[8] &= 240;
			if (format.GetIndent() > 15)
			{
				this.payload[8] |= 15;
				changes.AddChange(RecordKind2.Indent, (short)format.GetIndent());
			}
			else
			{
				this.payload[8] |= (byte)format.GetIndent();
			}
		}
		// Bit 1 of byte 17 is set on every record.
		this.payload[17] |= 2;
		return changes;
	}

	/// <summary>
	/// Colors are resolved only for sides with a line style; left fills byte 12's low bits, right
	/// puts its bit 0 in byte 12 bit 7 and the rest in byte 13, and top and bottom repeat this in
	/// bytes 14 and 15.
	/// </summary>
	private void WriteBorderColors(CellFormat7 format, FormatChangeList changes)
	{
		int index = -1;
		bool found = false;
		CellColor color = format.GetBorders()[BorderSide.LeftBorder].Color;
		if (format.GetBorders()[BorderSide.LeftBorder].GetLineStyle() != BorderStyle2.None)
		{
			index = this.ResolveColorIndex(format, color, out found);
			if (!found)
			{
				changes.AddChange(RecordKind2.LeftBorderColor, color);
			}
			this.payload[12] |= (byte)index;
		}
		color = format.GetBorders()[BorderSide.RightBorder].Color;
		int low;
		if (format.GetBorders()[BorderSide.RightBorder].GetLineStyle() != BorderStyle2.None)
		{
			index = this.ResolveColorIndex(format, color, out found);
			if (!found)
			{
				changes.AddChange(RecordKind2.RightBorderColor, color);
			}
			low = index & 1;
			index >>= 1;
			if (low == 0)
			{
				this.payload[12] &= 127;
			}
			else
			{
				this.payload[12] |= 128;
			}
			this.payload[13] |= (byte)index;
		}
		color = format.GetBorders()[BorderSide.TopBorder].Color;
		if (format.GetBorders()[BorderSide.TopBorder].GetLineStyle() != BorderStyle2.None)
		{
			index = this.ResolveColorIndex(format, color, out found);
			if (!found)
			{
				changes.AddChange(RecordKind2.TopBorderColor, color);
			}
			this.payload[14] |= (byte)index;
		}
		color = format.GetBorders()[BorderSide.BottomBorder].Color;
		if (format.GetBorders()[BorderSide.BottomBorder].GetLineStyle() != BorderStyle2.None)
		{
			index = this.ResolveColorIndex(format, color, out found);
			if (!found)
			{
				changes.AddChange(RecordKind2.BottomBorderColor, color);
			}
			low = (index & 1);
			if (low == 0)
			{
				this.payload[14] &= 127;
			}
			else
			{
				this.payload[14] |= 128;
			}
			index >>= 1;
			this.payload[15] |= (byte)index;
		}
		color = format.GetBorders().GetDiagonalColor();
		if (format.GetBorders().GetDiagonalStyle() != BorderStyle2.None)
		{
			index = this.ResolveColorIndex(format, color, out found);
			if (!found)
			{
				changes.AddChange(RecordKind2.DiagonalBorderColor, color);
			}
			// The low two bits go to bits 6-7 of byte 15 and the rest to byte 16; e.g. index 10
			// sets bit 7 of byte 15 and ORs 2 into byte 16.
			low = (index & 3);
			if (low != 0)
			{
				this.payload[15] |= (byte)(low << 6);
			}
			low = (index & 65532);
			this.payload[16] |= (byte)(low >> 2);
		}
	}

	/// <summary>
	/// Each line style takes a nibble: left and top in the low nibbles of bytes 10 and 11, right
	/// and bottom in the high ones.
	/// </summary>
	private void WriteBorderStyles(CellFormat7 format)
	{
		BorderSet4 borders = format.GetBorders();
		BorderStyle2 style = borders[BorderSide.LeftBorder].GetLineStyle();
		if (style != BorderStyle2.None)
		{
			this.payload[10] |= (byte)style;
		}
		style = borders[BorderSide.RightBorder].GetLineStyle();
		if (style != BorderStyle2.None)
		{
			this.payload[10] |= (byte)((byte)style << 4);
		}
		style = borders[BorderSide.TopBorder].GetLineStyle();
		if (style != BorderStyle2.None)
		{
			this.payload[11] |= (byte)style;
		}
		style = borders[BorderSide.BottomBorder].GetLineStyle();
		if (style != BorderStyle2.None)
		{
			this.payload[11] |= (byte)((byte)style << 4);
		}
		style = format.GetBorders().GetDiagonalStyle();
		if (style != BorderStyle2.None)
		{
			// The diagonal style's low three bits land in bits 5-7 of byte 16 and its bit 3 in bit
			// 0 of byte 17; e.g. style 9 gives 288, so byte 16 gains 32 and byte 17 bit 0 is set.
			int bits = (byte)style << 5;
			this.payload[16] |= (byte)bits;
			bits &= 256;
			if (bits == 0)
			{
				this.payload[17] &= 254;
			}
			else
			{
				this.payload[17] |= 1;
			}
			this.payload[13] |= (byte)(format.GetBorders().GetDiagonalFlags() << 6);
		}
	}

	/// <summary>
	/// Uses the low three bits of byte 6, General 0 up to Distributed 7; unlisted values keep the
	/// existing bits.
	/// </summary>
	private void WriteHorizontalAlignment(CellFormat7 format)
	{
		switch (format.GetHorizontalAlignment())
		{
		case Alignment8.General:
			this.payload[6] &= 248;
			break;
		case Alignment8.Left:
			this.payload[6] &= 248;
			this.payload[6] |= 1;
			break;
		case Alignment8.Center:
			this.payload[6] &= 248;
			this.payload[6] |= 2;
			break;
		case Alignment8.Right:
			this.payload[6] &= 248;
			this.payload[6] |= 3;
			break;
		case Alignment8.Fill:
			this.payload[6] &= 248;
			this.payload[6] |= 4;
			break;
		case Alignment8.Justify:
			this.payload[6] &= 248;
			this.payload[6] |= 5;
			break;
		case Alignment8.CenterAcross:
			this.payload[6] &= 248;
			this.payload[6] |= 6;
			break;
		case Alignment8.Distributed:
			this.payload[6] &= 248;
			this.payload[6] |= 7;
			break;
		}
	}

	/// <summary>
	/// Uses bits 4-6 of byte 6, which mask 143 clears, Top 0 up to Distributed 4; unlisted values
	/// keep the existing bits, 2 after ResetDefaults.
	/// </summary>
	private void WriteVerticalAlignment(CellFormat7 format)
	{
		switch (format.GetVerticalAlignment())
		{
		case Alignment8.Top:
			this.payload[6] &= 143;
			break;
		case Alignment8.Center:
			this.payload[6] &= 143;
			this.payload[6] |= 16;
			break;
		case Alignment8.Bottom:
			this.payload[6] &= 143;
			this.payload[6] |= 32;
			break;
		case Alignment8.Justify:
			this.payload[6] &= 143;
			this.payload[6] |= 48;
			break;
		case Alignment8.Distributed:
			this.payload[6] &= 143;
			this.payload[6] |= 64;
			break;
		}
	}

	/// <summary>
	/// An array of exactly 20 bytes replaces the payload by reference, so later changes to either
	/// are shared; a shorter array is ignored, and a longer one is regrouped into the existing
	/// payload.
	/// </summary>
	internal void ImportLegacy(byte[] data)
	{
		if (this.payload.Length == data.Length)
		{
			this.payload = data;
			return;
		}
		if (data.Length > this.payload.Length)
		{
			System.Array.Copy(data, 0, this.payload, 0, 7);
			for (int i = 7; i < 16; i++)
			{
				this.payload[i] = 0;
			}
			// Rotation bytes 90, 180 and 255 map to codes 2, 3 and 1; any other value leaves byte
			// 7 at zero.
			byte rotation = data[7];
			switch (rotation)
			{
			case 90:
				this.payload[7] = 2;
				break;
			default:
				if (rotation == 255)
				{
					this.payload[7] = 1;
				}
				break;
			case 180:
				this.payload[7] = 3;
				break;
			}
			// Bits 2-7 of source byte 9 are carried one by one into byte 7 beside the rotation
			// code.
			if ((data[9] & 4) != 0)
			{
				this.payload[7] |= 4;
			}
			if ((data[9] & 8) != 0)
			{
				this.payload[7] |= 8;
			}
			if ((data[9] & 16) != 0)
			{
				this.payload[7] |= 16;
			}
			if ((data[9] & 32) != 0)
			{
				this.payload[7] |= 32;
			}
			if ((data[9] & 64) != 0)
			{
				this.payload[7] |= 64;
			}
			if ((data[9] & 128) != 0)
			{
				this.payload[7] |= 128;
			}
			// Later fields are regrouped, e.g. byte 10 takes source byte 17's top six bits shifted
			// down plus byte 11's bits 4-5 moved to bits 6-7; bytes 16-19 keep their earlier
			// contents.
			this.payload[8] = data[18];
			this.payload[9] = data[19];
			byte bits = (byte)(data[17] & 252);
			bits >>= 2;
			this.payload[10] = bits;
			bits = (byte)(data[11] & 48);
			bits <<= 2;
			this.payload[10] |= bits;
			bits = (byte)(data[11] & 64);
			bits >>= 6;
			this.payload[11] = bits;
			bits = (byte)(data[12] & 128);
			if (bits != 0)
			{
				this.payload[11] |= 2;
			}
			bits = (byte)(data[13] & 63);
			bits <<= 2;
			this.payload[11] |= bits;
			bits = (byte)(data[11] & 7);
			this.payload[12] = bits;
			bits = (byte)(data[10] & 7);
			bits <<= 3;
			this.payload[12] |= bits;
			bits = (byte)(data[10] & 48);
			bits <<= 2;
			this.payload[12] |= bits;
			bits = (byte)(data[10] & 64);
			bits >>= 6;
			this.payload[13] = bits;
			bits = (byte)(data[14] & 127);
			bits <<= 1;
			this.payload[13] |= bits;
			this.payload[14] = data[12];
			this.payload[15] = data[13];
		}
	}
}
