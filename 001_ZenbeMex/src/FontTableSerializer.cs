/*
 * Reads and writes a binary font table made of two sections: font description records, and an
 * index of embedded font blobs whose bytes live in a separate data stream. Writing stores each
 * section's start position and byte length in context.emwn.aapr and context.emwn.aarl, and reading
 * seeks to those same offsets, so the context must hold values from WriteFontTable or from the
 * loaded document. Each font record begins with a length byte that is patched on write and used on
 * read to jump to the next record. When context.emwx() is true, the shorter record layout is read
 * and the embedded fonts are skipped.
 */
using ZenbeMex.Fonts;
using System;
using System.IO;

internal static class FontTableSerializer
{
    /// <summary>
    /// A negative font-info offset is reported as a warning and nothing is read. The embedded-font
    /// section is read only when context.emwx() is false, after the fonts its entries attach to.
    /// </summary>
    internal static void ReadFontTable(ZenbeMex.Fonts.FontInfoCollection fonts, DocumentContext7 context, System.IO.BinaryReader tableReader, System.IO.BinaryReader dataReader, ZenbeMex.IWarningCallback warningCallback)
    {
        if (context.emwn.aapr.aszt < 0)
        {
            WarningHelper.dcsu(warningCallback, ZenbeMex.WarningSource.Doc, StringTable.cgza(1247578438), Array.Empty<object>());
            return;
        }

        tableReader.BaseStream.Position = context.emwn.aapr.aszt;
        ReadFontInfos(fonts, tableReader, context.emwn.aapr.aszu, warningCallback, context);
        if (context.emwx())
            return;

        tableReader.BaseStream.Position = context.emwn.aarl.aszt;
        ReadEmbeddedFonts(fonts, tableReader, context.emwn.aarl.aszu, dataReader, warningCallback);
    }

    private static void ReadFontInfos(ZenbeMex.Fonts.FontInfoCollection fonts, System.IO.BinaryReader reader, int size, ZenbeMex.IWarningCallback warningCallback, DocumentContext7 context)
    {
        if (size == 0)
            return;

        // start is taken before the count prefix, so bytesRead includes the prefix; the count
        // itself is discarded and the loop is driven by size alone.
        int start = (int)reader.BaseStream.Position;
        if (context.emwx())
            reader.ReadInt16(); // cfData: count of fonts in the table
        else
            reader.ReadInt32();

        int bytesRead = 0;
        // Records are read until the consumed bytes reach size. A zero length byte yields null
        // after consuming one byte, so the loop still advances, and a final record that crosses
        // size is read whole.
        while (bytesRead < size)
        {
            ZenbeMex.Fonts.FontInfo fontInfo = ReadFontInfo(reader, warningCallback, context);
            if (fontInfo != null)
                fonts.fgas(fontInfo);
            bytesRead = (int)reader.BaseStream.Position - start;
        }
    }

    /// <summary>
    /// Parses the embedded-font index: a header, then liveFonts entries of 12 bytes each (int32
    /// data offset, int16 font index, int16 style, uint32 marker). Each accepted entry's blob is
    /// copied out of dataReader and attached to the font at its index.
    /// </summary>
    private static void ReadEmbeddedFonts(ZenbeMex.Fonts.FontInfoCollection fonts, System.IO.BinaryReader reader, int size, System.IO.BinaryReader dataReader, ZenbeMex.IWarningCallback warningCallback)
    {
        if (size == 0)
            return;

        reader.ReadInt16(); // reserved
        int liveFonts = reader.ReadInt16(); // liveFonts
        reader.ReadInt32(); // fontsOffset
        reader.ReadInt16(); // version
        for (int i = 0; i < liveFonts; i++)
        {
            int offset = reader.ReadInt32();
            int fontIndex = reader.ReadInt16();
            // Only the low two bits are kept, although WriteEmbeddedFont stores the full zfr()
            // value in this field.
            ZenbeMex.Fonts.EmbeddedFontStyle style = (ZenbeMex.Fonts.EmbeddedFontStyle)(reader.ReadInt16() & 3);
            // A marker of 0xFFFFFFFF, which WriteEmbeddedFont writes when zfs() is false, becomes
            // hasValue false.
            bool hasValue = !(reader.ReadUInt32() == uint.MaxValue);
            long dataLength = dataReader.BaseStream.Length;
            // All four entry fields are read before any check, so skipping an entry keeps the
            // reader aligned on the next one. The offset must leave room for a four-byte length,
            // and the length must fit between offset and the end of the data stream; with a
            // 1000-byte stream, an entry at offset 900 may declare at most 100.
            if (offset < 0 || offset > dataLength - sizeof(int))
                continue;
            dataReader.BaseStream.Position = offset;
            int length = dataReader.ReadInt32();
            if (length < 0 || length > dataLength - offset)
                continue;
            // The position returns to offset, so the bytes handed on begin with the four-byte
            // length itself and span offset to offset + length.
            dataReader.BaseStream.Position = offset;
            // With no fonts read there is nothing to attach to, so every entry is dropped.
            if (fonts.Count == 0)
                continue;
            // An out-of-range index is warned about and redirected to the last font; index 7 with
            // 3 fonts attaches to font 2.
            if (fontIndex < 0 || fontIndex > fonts.Count - 1)
            {
                WarningHelper.dcsu(warningCallback, ZenbeMex.WarningSource.Doc, StringTable.cgza(1247578385), new object[]
                {
                    fontIndex
                });
                fontIndex = fonts.Count - 1;
            }
            fonts[fontIndex].ffzz(dataReader.ReadBytes(length), ZenbeMex.Fonts.EmbeddedFontFormat.EmbeddedOpenType, style, hasValue);
        }
    }

    /// <summary>
    /// Writes both sections back to back and records each one's start and byte length in the
    /// context; these are the positions ReadFontTable later seeks to.
    /// </summary>
    internal static void WriteFontTable(ZenbeMex.Fonts.FontInfoCollection fonts, DocumentContext7 context, System.IO.BinaryWriter tableWriter, System.IO.BinaryWriter dataWriter)
    {
        context.emwn.aapr.aszt = (int)tableWriter.BaseStream.Position;
        context.emwn.aapr.aszu = WriteFontInfos(fonts, tableWriter);
        context.emwn.aarl.aszt = (int)tableWriter.BaseStream.Position;
        context.emwn.aarl.aszu = WriteEmbeddedFonts(fonts, tableWriter, dataWriter);
    }

    private static int WriteFontInfos(ZenbeMex.Fonts.FontInfoCollection fonts, System.IO.BinaryWriter writer)
    {
        int start = (int)writer.BaseStream.Position;
        // The count is written as Int32, the width ReadFontInfos reads when context.emwx() is
        // false.
        writer.Write(fonts.Count);
        foreach (ZenbeMex.Fonts.FontInfo fontInfo in fonts)
        {
            WriteFontInfo(fontInfo, writer);
        }
        return (int)writer.BaseStream.Position - start;
    }

    /// <summary>
    /// The entry count is unknown until every embedding has been tried, so a zero placeholder is
    /// written and patched after the loop.
    /// </summary>
    private static int WriteEmbeddedFonts(ZenbeMex.Fonts.FontInfoCollection fonts, System.IO.BinaryWriter writer, System.IO.BinaryWriter dataWriter)
    {
        int start = (int)writer.BaseStream.Position;
        writer.Write((short)0); // reserved
        long countPosition = writer.BaseStream.Position;
        writer.Write((short)0); // cfData: # of the embedded fonts below. It is calculated later.
        // This fills the fontsOffset slot that ReadEmbeddedFonts reads and ignores.
        writer.Write(64);
        writer.Write((short)26); // version
        int num = 0;
        int index;
        // index is the font's position in fonts, the same index the reader uses to attach blobs.
        for (index = 0; index < fonts.Count; index++)
        {
            ZenbeMex.Fonts.FontInfo fontInfo = fonts[index];
            FontEmbedding[] array = fontInfo.fgad();

            if (array != null)
            {
                foreach (FontEmbedding embedding in array)
                {
                    // num counts only entries actually written; it is both the embeddedIndex
                    // passed to the next entry and the count patched into the header.
                    if (embedding != null && WriteEmbeddedFont(embedding, index, num, writer, dataWriter, fontInfo.Name))
                    {
                        ++num;
                    }
                }
            }
        }

        // Seek back, overwrite the placeholder with the final count, then restore the position so
        // the returned length covers the whole section.
        long position = writer.BaseStream.Position;
        writer.BaseStream.Position = countPosition;
        writer.Write((short)num);
        writer.BaseStream.Position = position;

        return (int)writer.BaseStream.Position - start;
    }

    /// <summary>
    /// Writes one 12-byte index entry and appends the font bytes to dataWriter. When zfo(fontName)
    /// or its zfp() yields null, it writes nothing and returns false, so the caller does not count
    /// the entry.
    /// </summary>
    private static bool WriteEmbeddedFont(FontEmbedding embedding, int fontIndex, int embeddedIndex, System.IO.BinaryWriter writer, System.IO.BinaryWriter dataWriter, string fontName)
    {
        FontEmbedding resolved = embedding.zfo(fontName);
        if (resolved == null)
            return false;

        byte[] data = resolved.zfp();
        if (data == null)
            return false;

        // The data stream position before appending is the offset ReadEmbeddedFonts will seek to.
        writer.Write((int)dataWriter.BaseStream.Position);
        writer.Write((short)fontIndex);
        //embedded subformat and font style
        writer.Write((short)embedding.zfr());
        // embeddedIndex is stored when zfs() is true, otherwise 0xFFFFFFFF, which the reader maps
        // to hasValue false.
        writer.Write(embedding.zfs() ? (uint)embeddedIndex : 0xFFFFFFFF);
        dataWriter.Write(data);
        return true;
    }

    /// <summary>
    /// Reads one font record whose first byte counts the bytes that follow it. The fixed part is
    /// flags, weight, charset and one skipped byte, plus 10 Panose and 24 signature bytes when
    /// context.emwx() is false; the rest of the record holds the name text. A zero length byte
    /// returns null.
    /// </summary>
    private static ZenbeMex.Fonts.FontInfo ReadFontInfo(System.IO.BinaryReader reader, ZenbeMex.IWarningCallback warningCallback, DocumentContext7 context)
    {
        ZenbeMex.Fonts.FontInfo fontInfo = new ZenbeMex.Fonts.FontInfo();
        int totalCount = (int)reader.BaseStream.Position;
        int num = reader.ReadByte();
        if (num == 0)
            return null;

        // Flags pack pitch in bits 0-1, TrueType in bit 2 and family in bits 4-6; 0x36 gives pitch
        // 2, TrueType true, family 3.
        int num2 = reader.ReadByte();
        fontInfo.Pitch = (ZenbeMex.Fonts.FontPitch)(num2 & 3);
        fontInfo.IsTrueType = (num2 & 4) != 0;
        fontInfo.Family = (ZenbeMex.Fonts.FontFamily)((num2 & 112) >> 4);
        fontInfo.ffzz((int)reader.ReadInt16()); //wWeight
        fontInfo.Charset = reader.ReadByte();
        // This is the byte WriteFontInfo fills with the name length plus one. It is ignored here,
        // and names are split at the first NUL instead.
        reader.ReadByte();
        if (!context.emwx())
        {
            fontInfo.Panose = new byte[10];
            reader.Read(fontInfo.Panose, 0, fontInfo.Panose.Length);
            fontInfo.ffzz(new byte[24]);
            reader.Read(fontInfo.fgah(), 0, fontInfo.fgah().Length);
        }

        //get the number of bytes read
        int numberOfByteRead = (int)reader.BaseStream.Position - totalCount;
        // Name text is read only when the length byte exceeds 41, or 7 in the short layout;
        // otherwise the reader jumps straight to the record end.
        int num3 = 41;
        if (context.emwx())
            num3 -= 34;

        string text = string.Empty;
        if (num > num3)
        {
            // count is the bytes left in the record: the record ends at totalCount + num + 1, and
            // numberOfByteRead already includes the length byte. With num 60 and 40 bytes read,
            // this gives 21.
            int count = num - numberOfByteRead + 1;
            // The code page derived from the charset is used only by the cqfl read taken when
            // context.emwx() is true.
            int codePage = CharsetMapper.cknj(fontInfo.Charset, 1252);
            text = context.emwx() ? FontNameReader.cqfl(reader, count, codePage) : FontNameReader.cqfm(reader, count);
        }
        else
        {
            // Seeking to the computed end keeps the reader on the next record even though no name
            // bytes were consumed.
            reader.BaseStream.Position = totalCount + num + 1;
        }

        // Text before the first NUL is the name and text after it is the alternate name;
        // "Arial\0Helvetica" gives Name Arial and AltName Helvetica.
        int num4 = text.IndexOf(char.MinValue);
        if (num4 < 0)
        {
            // An empty name is warned about and replaced by a default taken from the string table.
            if (!TextUtilities.HasContent(text))
            {
                WarningHelper.dcsu(warningCallback, ZenbeMex.WarningSource.Doc, StringTable.cgza(1247578346), new object[]
                {
                    StringTable.cgza(1247023730)
                });
                text = StringTable.cgza(1247023730);
            }
            fontInfo.ffzz(text);
        }
        else
        {
            string value = text.Substring(0, num4);
            string text2 = text.Substring(num4 + 1);
            // If the part before the NUL is empty, the alternate name is promoted to Name when it
            // has content, otherwise the default is used; AltName keeps the text after the NUL
            // either way.
            if (!TextUtilities.HasContent(value))
            {
                WarningHelper.dcsu(warningCallback, ZenbeMex.WarningSource.Doc, StringTable.cgza(1247578346), new object[]
                {
                    TextUtilities.HasContent(text2) ? text2 : StringTable.cgza(1247023730)
                });
                value = (TextUtilities.HasContent(text2) ? text2 : StringTable.cgza(1247023730));
            }
            fontInfo.ffzz(value);
            fontInfo.AltName = text2;
        }
        return fontInfo;
    }

    /// <summary>
    /// Writes a record in the long layout, always including Panose and signature bytes (zero-filled
    /// when absent), so it matches the read path taken when context.emwx() is false.
    /// </summary>
    private static void WriteFontInfo(ZenbeMex.Fonts.FontInfo fontInfo, System.IO.BinaryWriter writer)
    {
        int num = (int)writer.BaseStream.Position;
        // Placeholder for the record length byte, patched once the names are written.
        writer.Write((byte)0);
        int num2 = 0;
        num2 |= (int)fontInfo.Pitch;
        num2 |= (fontInfo.IsTrueType ? 4 : 0);
        num2 |= (int)fontInfo.Family << 4;
        writer.Write((byte)num2);
        writer.Write((short)fontInfo.fgaf());
        writer.Write((byte)fontInfo.Charset);

        // Name.Length + 1 when an alternate name follows, else 0; ReadFontInfo skips this byte.
        int count = TextUtilities.HasContent(fontInfo.AltName) ? fontInfo.Name.Length + 1 : 0;
        writer.Write((byte)count);
        writer.Write((fontInfo.Panose != null) ? fontInfo.Panose : EmptyPanose);
        writer.Write((fontInfo.fgah() != null) ? fontInfo.fgah() : EmptyFontSignature);

        ImageFileWriter.bamx(fontInfo.Name, writer);

        if (TextUtilities.HasContent(fontInfo.AltName))
        {
            ImageFileWriter.bamx(fontInfo.AltName, writer);
        }

        // num4 counts the bytes after the length byte. 40 fixed bytes plus 12 name bytes end 52
        // past num, giving 51, so totalCount + num + 1 in ReadFontInfo lands on the next record.
        int num3 = (int)writer.BaseStream.Position;
        int num4 = num3 - num - 1;
        writer.BaseStream.Seek(num, System.IO.SeekOrigin.Begin);
        writer.Write((byte)num4);

        writer.BaseStream.Seek(num3, System.IO.SeekOrigin.Begin);
    }

    /// <summary>
    /// Zero-filled arrays written when a font has no Panose or signature bytes, so the fixed part
    /// keeps its full length.
    /// </summary>
    private static readonly byte[] EmptyPanose = new byte[10];
    private static readonly byte[] EmptyFontSignature = new byte[24];
}
