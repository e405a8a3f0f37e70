/*
 * Reads and writes border settings in several fixed binary layouts through BinaryReader and
 * BinaryWriter. Each reader fills the passed border in place, or a new one when that border is
 * null or the shared Border.Empty, and some layouts use an all-ones marker for a nil border. The
 * writers produce a 4-byte layout and an 8-byte layout with a leading colour, chosen by
 * WriteBorderVersioned, and GetBorderSize returns the matching byte count. Line styles are
 * normalized on write.
 */
using System.IO;

namespace ZenbeMex.Rtf.Parser;

internal sealed class BorderReader
{
	internal static Border ReadBorderWord(BinaryReader reader, Border border)
	{
		ushort value = reader.ReadUInt16();
		// Bits 3-5 carry the style and bits 6-8 the width; for example 0x48 gives style 1 and
		// width 1, which maps to Double.
		int styleBits = (value & 0x38) >> 3;
		int widthBits = (value & 0x1C0) >> 6;
		if (border == null || object.ReferenceEquals(border, Border.Empty))
		{
			border = new Border();
		}
		// Width codes 0, 3 and 5 leave the line style as it was, though the width is still set
		// from the code below.
		switch (widthBits)
		{
		case 1:
			border.SetLineStyle((styleBits == 0) ? LineStyle.Single : LineStyle.Double);
			break;
		case 2:
			border.SetLineStyle(LineStyle.Thick);
			break;
		case 4:
			border.SetLineStyle(LineStyle.Thick);
			break;
		case 6:
			border.SetLineStyle(LineStyle.Dot);
			break;
		case 7:
			border.SetLineStyle(LineStyle.Hairline);
			break;
		}
		border.LineWidth = ConvertUtil.PixelToPoint(widthBits);
		return border;
	}

	internal static Border ReadBorderPacked(BinaryReader reader, Border border)
	{
		if (border == null || object.ReferenceEquals(border, Border.Empty))
		{
			border = new Border();
		}
		int value = reader.ReadUInt16();
		if (value == 65535)
		{
			return Border.MakeNil(border);
		}
		int width = value & 7;
		int style = (value & 0x18) >> 3;
		int space = (value & 0xF800) >> 11;
		// Widths 6 and 7 stand for fixed patterned lines of 0.75 points and ignore the style bits.
		if (width < 6)
		{
			if (style == 0)
			{
				border.SetLineStyle(LineStyle.None);
			}
			else if (style == 1)
			{
				border.SetLineStyle(LineStyle.Single);
			}
			else if (style == 2)
			{
				border.SetLineStyle(LineStyle.Thick);
			}
			else if (style == 3)
			{
				border.SetLineStyle(LineStyle.Double);
			}
			border.LineWidth = 0.75 * (double)width;
		}
		else if (width == 6)
		{
			border.SetLineStyle(LineStyle.Dot);
			border.LineWidth = 0.75;
		}
		else if (width == 7)
		{
			border.SetLineStyle(LineStyle.DashSmallGap);
			border.LineWidth = 0.75;
		}
		border.DistanceFromText = space;
		return border;
	}

	internal static Border ReadBorderByte(BinaryReader reader, Border border)
	{
		int widthCode = reader.ReadByte();
		int style = reader.ReadByte();
		// A style byte of 255 marks nil; the two remaining bytes are still read so the stream
		// stays aligned on the 4-byte record.
		if (style != 255)
		{
			if (border == null || object.ReferenceEquals(border, Border.Empty))
			{
				border = new Border();
			}
			border.SetLineStyle((LineStyle)style);
			border.SetWidthCode(widthCode);
			border.SetColor(ColorPalette.FromIndexedColor((HighlightColorCode)reader.ReadByte()));
			int flags = reader.ReadByte();
			// Flag byte layout: bits 0-4 space, bit 5 shadow, bit 6 frame.
			border.SetSpace(flags & 0x1F);
			border.Shadow = (flags & 0x20) != 0;
			border.SetFrame((flags & 0x40) != 0);
			return border;
		}
		reader.ReadByte();
		reader.ReadByte();
		return Border.CreateNil();
	}

	internal static Border ReadBorderInt(BinaryReader reader, Border border)
	{
		// 8-byte record: colour int, width code, style, flags and one unused byte; a nil record
		// still consumes all 8 bytes.
		int color = reader.ReadInt32();
		int widthCode = reader.ReadByte();
		int style = reader.ReadByte();
		if (style != 255)
		{
			if (border == null || object.ReferenceEquals(border, Border.Empty))
			{
				border = new Border();
			}
			border.SetColor(ColorPalette.UnpackColor(color));
			border.SetWidthCode(widthCode);
			border.SetLineStyle((LineStyle)style);
			int flags = reader.ReadByte();
			border.SetSpace(flags & 0x1F);
			border.Shadow = (flags & 0x20) != 0;
			border.SetFrame((flags & 0x40) != 0);
			reader.ReadByte();
			return border;
		}
		reader.ReadByte();
		reader.ReadByte();
		return Border.CreateNil();
	}

	internal static void WriteBorder(Border border, BinaryWriter writer, bool writeSpace)
	{
		if (border.IsNil())
		{
			// Four 0xFF bytes put 255 in the style position, which ReadBorderByte reads back as
			// nil.
			writer.Write(uint.MaxValue);
			return;
		}
		writer.Write((byte)border.GetWidthCode());
		writer.Write((byte)(int)NormalizeLineStyle(border.LineStyle, false));
		writer.Write((byte)ColorPalette.ToIndexedColor(border.GetColor()));
		int flags = 0;
		// Space is written as 0 when writeSpace is false, so a reader then sees space 0.
		flags |= (writeSpace ? border.GetSpace() : 0);
		flags = (flags | (border.Shadow ? 32 : 0)) | (border.HasFrame() ? 64 : 0);
		writer.Write((byte)flags);
	}

	internal static void WriteBorderPacked(Border border, BinaryWriter writer, bool writeSpace)
	{
		if (border.IsNil())
		{
			// Eight 0xFF bytes put 255 in the style position, which ReadBorderInt reads back as
			// nil.
			writer.Write(uint.MaxValue);
			writer.Write(uint.MaxValue);
			return;
		}
		writer.Write(ColorPalette.PackColor(border.GetColor()));
		writer.Write((byte)border.GetWidthCode());
		writer.Write((byte)(int)NormalizeLineStyle(border.LineStyle, true));
		int flags = 0;
		flags |= (writeSpace ? border.GetSpace() : 0);
		flags = (flags | (border.Shadow ? 32 : 0)) | (border.HasFrame() ? 64 : 0);
		writer.Write((byte)flags);
		writer.Write((byte)0);
	}

	private static LineStyle NormalizeLineStyle(LineStyle style, bool allowInsetOutset)
	{
		// Inset and Outset survive only in the 8-byte layout and become Single in the 4-byte one,
		// while Thick always becomes Single.
		if (style == LineStyle.Inset || style == LineStyle.Outset)
		{
			if (!allowInsetOutset)
			{
				return LineStyle.Single;
			}
			return style;
		}
		if (style == LineStyle.Thick)
		{
			return LineStyle.Single;
		}
		return style;
	}

	internal static void WriteBorderVersioned(Border border, BinaryWriter writer, bool writeSpace, bool isPacked)
	{
		// A null border is written as nil, so every call still emits a full record.
		if (border == null)
		{
			border = Border.CreateNil();
		}
		if (isPacked)
		{
			WriteBorderPacked(border, writer, writeSpace);
			return;
		}
		WriteBorder(border, writer, writeSpace);
	}

	internal static int GetBorderSize(bool isPacked)
	{
		if (!isPacked)
		{
			return 4;
		}
		return 8;
	}
}
