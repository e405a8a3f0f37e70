/*
 * Converts borders between binary streams and Border objects. Three readers decode a packed 16-bit
 * value, a four-byte record (width, style, color index, flags) and an eight-byte record (ARGB,
 * width, style, flags, pad byte). The writers emit only the two byte-record layouts; WriteBorder
 * picks one by its wide flag, and GetBorderSize gives the matching length. In both record layouts
 * a style byte of 255 means no border, and the readers consume the whole record in either case so
 * the stream stays aligned. Readers reuse the border passed in unless it is null or the shared
 * default instance, which they replace rather than change.
 */
using System.IO;
using ZenbeMex;

internal sealed class BorderSerializer
{
    /// <summary>
    /// Bits 3–5 hold a style code and bits 6–8 a width code; the other bits are ignored. For 0x0048
    /// both codes are 1, so the style becomes Double. Width codes 0, 3 and 5 leave the style as it
    /// was, but every code still sets LineWidth through PixelToPoint.
    /// </summary>
    internal static Border ReadShortBorder(BinaryReader reader, Border border)
    {
        ushort value = reader.ReadUInt16();
        int styleCode = (value & 56) >> 3;
        int widthCode = (value & 0x1C0) >> 6;
        if (border == null || ReferenceEquals(border, Border.defaultBorder))
        {
            border = new Border();
        }

        switch (widthCode)
        {
            case 1:
                border.SetLineStyle((styleCode == 0) ? LineStyle.Single : LineStyle.Double);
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

        border.LineWidth = ConvertUtil.PixelToPoint(widthCode);
        return border;
    }

    /// <summary>
    /// Unlike the other readers, this one replaces a null or default border before reading, so even
    /// the 0xFFFF case resets a fresh object.
    /// </summary>
    internal static Border ReadCompactBorder(BinaryReader reader, Border border)
    {
        if (border == null || ReferenceEquals(border, Border.defaultBorder))
        {
            border = new Border();
        }

        int value = reader.ReadUInt16();
        if (value == 0xFFFF)
        {
            return Border.ResetToNone(border);
        }

        // Bits 0–2 give the width code, bits 3–4 the style and bits 11–15 the distance from text;
        // bits 5–10 are not read. Example: 0x080A gives width code 2, style 1 and space 1, which
        // means Single with LineWidth 1.5.
        int widthCode = value & 0x7;
        int styleCode = (value & 0x18) >> 3;
        int space = (value & 0xF800) >> 11;
        if (widthCode < 6)
        {
            switch (styleCode)
            {
                case 0:
                    border.SetLineStyle(LineStyle.None);
                    break;
                case 1:
                    border.SetLineStyle(LineStyle.Single);
                    break;
                case 2:
                    border.SetLineStyle(LineStyle.Thick);
                    break;
                case 3:
                    border.SetLineStyle(LineStyle.Double);
                    break;
            }

            border.LineWidth = 0.75 * widthCode;
        }
        else if (widthCode == 6)
        {
            // Width codes 6 and 7 ignore the style bits and set a fixed style at width 0.75. Since
            // the width code is at most 7, exactly one branch runs.
            border.SetLineStyle(LineStyle.Dot);
            border.LineWidth = 0.75;
        }
        else if (widthCode == 7)
        {
            border.SetLineStyle(LineStyle.DashSmallGap);
            border.LineWidth = 0.75;
        }

        border.DistanceFromText = space;
        return border;
    }

    internal static Border ReadByteBorder(BinaryReader reader, Border border)
    {
        // When the style is 255 the color and flags bytes are still read and discarded, so four
        // bytes are consumed either way.
        int width = reader.ReadByte();
        int style = reader.ReadByte();
        if (style != 255)
        {
            if (border == null || ReferenceEquals(border, Border.defaultBorder))
            {
                border = new Border();
            }

            border.SetLineStyle((LineStyle)style);
            border.SetLineWidthRaw(width);
            border.SetColor(BorderColorCodec.FromColorIndex((ColorIndex)reader.ReadByte()));
            // Flags: bits 0–4 hold the distance from text (0–31), bit 5 is shadow and bit 6 is
            // frame; bit 7 is ignored.
            int flags = reader.ReadByte();
            border.SetSpace(flags & 0x1F);
            border.Shadow = ((flags & 32) != 0);
            border.SetFrame((flags & 64) != 0);
            return border;
        }

        reader.ReadByte();
        reader.ReadByte();
        return Border.CreateNone();
    }

    /// <summary>
    /// The ARGB value is read before the style is known, so in the none case only two more bytes
    /// remain to complete the eight-byte record.
    /// </summary>
    internal static Border ReadWideBorder(BinaryReader reader, Border border)
    {
        int argb = reader.ReadInt32();
        int width = reader.ReadByte();
        int style = reader.ReadByte();
        if (style != 255)
        {
            if (border == null || ReferenceEquals(border, Border.defaultBorder))
            {
                border = new Border();
            }

            border.SetColor(BorderColorCodec.FromArgb(argb));
            border.SetLineWidthRaw(width);
            border.SetLineStyle((LineStyle)style);
            int flags = reader.ReadByte();
            border.SetSpace(flags & 0x1F);
            border.Shadow = ((flags & 32) != 0);
            border.SetFrame((flags & 64) != 0);
            // Skips the trailing byte that WriteWideBorder writes as zero.
            reader.ReadByte();
            return border;
        }

        reader.ReadByte();
        reader.ReadByte();
        return Border.CreateNone();
    }

    /// <summary>
    /// Writes the four-byte layout that ReadByteBorder decodes. A none border becomes four 0xFF
    /// bytes, which that reader sees as style 255.
    /// </summary>
    internal static void WriteShortBorder(Border border, BinaryWriter writer, bool writeSpace)
    {
        if (border.IsNone())
        {
            writer.Write(uint.MaxValue);
            return;
        }

        writer.Write((byte)border.GetLineWidthRaw());
        writer.Write((byte)MapLineStyle(border.LineStyle, false));
        writer.Write((byte)BorderColorCodec.ToColorIndex(border.GetColor()));
        int flags = 0;
        // When writeSpace is false the distance bits stay zero, so the distance reads back as 0.
        flags |= (writeSpace ? border.GetSpace() : 0);
        flags |= ((border.Shadow ? 32 : 0) | (border.IsFrame() ? 64 : 0));
        writer.Write((byte)flags);
    }

    internal static void WriteWideBorder(Border border, BinaryWriter writer, bool writeSpace)
    {
        // Eight 0xFF bytes read back as a style byte of 255, so ReadWideBorder returns a none
        // border.
        if (border.IsNone())
        {
            writer.Write(uint.MaxValue);
            writer.Write(uint.MaxValue);
            return;
        }

        writer.Write(BorderColorCodec.ToArgb(border.GetColor()));
        writer.Write((byte)border.GetLineWidthRaw());
        writer.Write((byte)MapLineStyle(border.LineStyle, true));
        int flags = 0;
        flags |= (writeSpace ? border.GetSpace() : 0);
        flags |= ((border.Shadow ? 32 : 0) | (border.IsFrame() ? 64 : 0));
        writer.Write((byte)flags);
        writer.Write((byte)0);
    }

    /// <summary>
    /// Thick is written as Single in both layouts. Inset and Outset become Single only in the
    /// four-byte layout and are kept in the wide one.
    /// </summary>
    private static LineStyle MapLineStyle(LineStyle lineStyle, bool wide)
    {
        if (lineStyle == LineStyle.Inset || lineStyle == LineStyle.Outset)
        {
            if (!wide)
            {
                return LineStyle.Single;
            }
        }
        else if (lineStyle == LineStyle.Thick)
        {
            return LineStyle.Single;
        }

        return lineStyle;
    }

    /// <summary>
    /// A null border is written with the none encoding, so a full-width record is still produced.
    /// </summary>
    internal static void WriteBorder(Border border, BinaryWriter writer, bool writeSpace, bool wide)
    {
        if (border == null)
        {
            border = Border.CreateNone();
        }

        if (wide)
        {
            WriteWideBorder(border, writer, writeSpace);
        }
        else
        {
            WriteShortBorder(border, writer, writeSpace);
        }
    }

    internal static int GetBorderSize(bool wide)
    {
        if (!wide)
        {
            return 4;
        }

        return 8;
    }
}
