/*
 * Reads the body of a CDR text object from a chunk stream and turns it into text boxes that hold
 * styled text parts. ReadObjectBody chooses a parser from loader.Version: below 500 nothing is
 * read, 500–599 and 600–699 go to the version 5 and 6 readers, 1600 and up go to
 * ReadVersion16Text, and 700–1599 are parsed inline. The parsing paths build CdrStyle copies from
 * the document's style, font, fill and outline tables. They decode character bytes with
 * ResolveEncoding, either directly or through DecodeTextRuns, and attach CdrStyleHolder parts to
 * the object's text boxes. All reads are sequential, so each skip keeps the stream aligned with
 * the next field, and a wrong skip shifts every field after it.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using SelneNo;
using SelneNo.CoreExceptions;
using SelneNo.FileFormats.Cdr.Enum;
using SelneNo.FileFormats.Cdr.Objects;
using SelneNo.FileFormats.Cdr.Types;

/// <summary>
/// Works only through the CdrObjectReader override and keeps no fields, so all state shared between
/// runs travels in locals passed by ref.
/// </summary>
internal sealed class CdrTextLoader : CdrObjectReader
{
    /// <summary>
    /// Maps a charset id taken from a style or font to the Encoding used for text that isn't
    /// UTF-16. Two ids map by code page number and the rest by a name from StringDecoder. Any id
    /// not listed, including negative ones, falls back to Encoding.ASCII.
    /// </summary>
    internal static Encoding ResolveEncoding(short charset)
    {
        switch (charset)
        {
            case 0:
                return EncodingHelper.GetEncodingByCodePage(1252);
            case 128:
                return EncodingHelper.GetEncodingByName(StringDecoder.DecodeString(312509421));
            case 129:
                return EncodingHelper.GetEncodingByCodePage(51949);
            case 134:
                return EncodingHelper.GetEncodingByName(StringDecoder.DecodeString(312509437));
            case 136:
                return EncodingHelper.GetEncodingByName(StringDecoder.DecodeString(312475723));
            case 161:
                return EncodingHelper.GetEncodingByName(StringDecoder.DecodeString(312509326));
            case 162:
                return EncodingHelper.GetEncodingByName(StringDecoder.DecodeString(312509341));
            case 163:
                return EncodingHelper.GetEncodingByName(StringDecoder.DecodeString(312509352));
            case 177:
                return EncodingHelper.GetEncodingByName(StringDecoder.DecodeString(312509367));
            case 178:
                return EncodingHelper.GetEncodingByName(StringDecoder.DecodeString(312509250));
            case 186:
                return EncodingHelper.GetEncodingByName(StringDecoder.DecodeString(312509265));
            case 204:
                return EncodingHelper.GetEncodingByName(StringDecoder.DecodeString(312509308));
            case 206:
                return EncodingHelper.GetEncodingByName(StringDecoder.DecodeString(312509195));
            case 222:
                return EncodingHelper.GetEncodingByName(StringDecoder.DecodeString(312509208));
            case 238:
                return EncodingHelper.GetEncodingByName(StringDecoder.DecodeString(312509222));
            default:
                return Encoding.ASCII;
        }
    }

    /// <summary>
    /// Parses one text chunk. In the inline path each run reads a style table, a per-character
    /// style table and a byte block, and decodes them into runs. The runs go either into the first
    /// box or, when there are several boxes, are flowed across them by DistributeText.
    /// </summary>
    protected override void ReadObjectBody(ChunkStreamReader reader, CdrImageLoader loader, CdrObject cdrObject, int chunkLength)
    {
        var textObject = cdrObject as CdrText;
        // Objects that aren't CdrText return before anything is read, so the stream position is
        // left unchanged.
        if (textObject == null)
        {
            return;
        }

        var stream = reader.GetStream();
        // pos1 marks where the body starts, so later bounds checks measure only what is left of
        // this chunk, through GetRemainingBytes(pos1, chunkLength).
        long pos1 = stream.Position;
        // Versions below 500 return without reading anything.
        if (loader.Version < 500)
        {
            return;
        }

        if (loader.Version < 600)
        {
            ReadVersion5Text(reader, loader, textObject);
            return;
        }

        if (loader.Version < 700)
        {
            ReadVersion6Text(reader, loader, textObject);
            return;
        }

        if (loader.Version >= 1600)
        {
            ReadVersion16Text(reader, loader, textObject);
            return;
        }

        // The object is passed to Texts.ctha before any field is read, so this happens even when
        // parsing later stops early.
        loader.CdrDocument.Texts.ctha(textObject);
        // The header is one byte longer from version 1500 on: 37 bytes instead of 36.
        if (loader.Version >= 1500)
        {
            stream.Seek(37L, SeekOrigin.Current);
        }
        else
        {
            stream.Seek(36L, SeekOrigin.Current);
        }

        // tblxtCount is the number of box records read further down when trans_option is false and
        // the version is 1300 or higher; below 800, a nonzero count also means 32 more bytes to
        // skip.
        var tblxtCount = reader.ReadInt32();
        if (tblxtCount != 0)
        {
            if (loader.Version < 800)
            {
                stream.Seek(32L, SeekOrigin.Current);
            }
        }

        if (loader.Version < 800)
        {
            stream.Seek(4L, SeekOrigin.Current);
        }

        // boxId becomes the id of the fallback box created when no box records were read.
        var boxId = reader.ReadInt32();
        stream.Seek(48L, SeekOrigin.Current);

        if (loader.Version >= 800)
        {
            // A nonzero sheff_count adds a 32-byte block, plus 8 more bytes from version 1300 on.
            var sheff_count = reader.ReadInt32();
            if (sheff_count != 0)
            {
                stream.Seek(32L, SeekOrigin.Current);
                if (loader.Version >= 1300)
                {
                    stream.Seek(8L, SeekOrigin.Current);
                }
            }
        }

        if (loader.Version >= 1500)
        {
            stream.Seek(12L, SeekOrigin.Current);
        }

        // When this flag is nonzero, the box records and the run count are absent, so runCount
        // stays 1 and lines stays 0.
        var trans_option = reader.ReadInt32() != 0;
        var lines = 0;
        var runCount = 1;

        if (!trans_option)
        {
            if (loader.Version >= 1300)
            {
                if (loader.Version == 1500)
                {
                    // Rewinds 72 bytes (version 1500) or 60 bytes, so the box records are read
                    // from a position that overlaps fields already skipped above.
                    stream.Seek(-72L, SeekOrigin.Current);
                }
                else
                {
                    stream.Seek(-60L, SeekOrigin.Current);
                }

                // Each box record holds a style id, a width, an absolute height and a line count,
                // separated by fixed padding.
                for (int i = 0; i < tblxtCount; i++)
                {
                    var bStyleId = reader.ReadInt32();
                    if (loader.Version == 1500)
                    {
                        stream.Seek(74L, SeekOrigin.Current);
                    }
                    else
                    {
                        stream.Seek(62L, SeekOrigin.Current);
                    }

                    var size = new PointD();
                    size.X = reader.ReadScaledLength(loader.Precision);
                    stream.Seek(4L, SeekOrigin.Current);
                    // Math.Abs keeps the height positive even when it is stored as a negative
                    // length.
                    size.Y = Math.Abs(reader.ReadScaledLength(loader.Precision));
                    stream.Seek(4L, SeekOrigin.Current);
                    lines = reader.ReadByteValue();

                    // Trailing padding depends on the exact version; any other version of 1300 or
                    // above adds none.
                    if (loader.Version == 1300)
                    {
                        stream.Seek(7L, SeekOrigin.Current);
                    }
                    else if (loader.Version == 1400)
                    {
                        stream.Seek(9L, SeekOrigin.Current);
                    }
                    else if (loader.Version == 1500)
                    {
                        stream.Seek(9L, SeekOrigin.Current);
                    }

                    var box = new CdrTextBlock(bStyleId, size, lines);
                    textObject.ctga(box);
                }
            }
            else
            {
                // Older layout: the skips add up per version before the line-count byte. For
                // version 900 that is 4 + 2 + 14 = 20 bytes, then the byte is read.
                if (loader.Version >= 800)
                {
                    stream.Seek(4L, SeekOrigin.Current);
                }

                if (loader.Version > 800)
                {
                    stream.Seek(2L, SeekOrigin.Current);
                }

                if (loader.Version >= 1400)
                {
                    stream.Seek(2L, SeekOrigin.Current);
                }

                stream.Seek(14L, SeekOrigin.Current);
                // Stream.ReadByte returns -1 at end of stream, so lines can be -1 here.
                lines = stream.ReadByte();
                stream.Seek(9L, SeekOrigin.Current);

                if (loader.Version < 800)
                {
                    stream.Seek(8L, SeekOrigin.Current);
                }
            }

            // The run count follows the box data only when trans_option is false.
            runCount = reader.ReadInt32();
        }

        PointD tmpSize;
        tmpSize = new PointD();
        int startIndex;
        startIndex = 0;
        // A run header needs at least 14 bytes; with fewer left, the remaining runs are ignored.
        for (var i = 0; i < runCount && reader.GetRemainingBytes() >= 14L; i++)
        {
            var styleId = reader.ReadInt32();
            // Both operands are plain bools, so the non-short-circuit & gives the same result as
            // &&.
            if (loader.Version >= 1300 & trans_option)
            {
                stream.Seek(1L, SeekOrigin.Current);
            }

            stream.Seek(1L, SeekOrigin.Current);
            // Each style entry takes at least 3 bytes, so the count is capped at the remaining
            // bytes divided by 3. For example, with 30 bytes left, at most 10 entries are read. A
            // negative count becomes 0.
            var styleCount = reader.ReadInt32();
            if (styleCount < 0)
            {
                styleCount = 0;
            }
            else if (styleCount > reader.GetRemainingBytes() / 3L)
            {
                styleCount = (int)(reader.GetRemainingBytes() / 3L);
            }

            var styles = new CdrStyle[styleCount];

            // This is the run's base style, from the document table or a default. Each entry below
            // copies it again, so the entries don't share one instance.
            var style = GetStyle(styleId, loader);
            for (var j = 0; j < styleCount && reader.GetRemainingBytes() >= 3L; j++)
            {
                // Two leading bytes are ignored. The bits of styleFlags then select optional
                // fields that appear in a fixed order, and extFlags exists only from version 800
                // on.
                reader.ReadByteValue();
                reader.ReadByteValue();
                var styleFlags = reader.ReadByteValue();
                byte extFlags = 0;
                if (loader.Version >= 800)
                {
                    extFlags = reader.ReadByteValue();
                }

                var copyStyle = style.Copy();
                // Bit 1: a font id whose font supplies the name and default charset, followed by a
                // charset id that overrides it when nonzero.
                if ((styleFlags & 1) != 0)
                {
                    var fontId = reader.ReadInt16();
                    if (loader.CdrDocument.Fonts.ContainsKey(fontId))
                    {
                        var font = loader.CdrDocument.Fonts[fontId];
                        copyStyle.FontName = font.FontName;
                        copyStyle.Charset = font.Encoding;
                    }

                    var charsetId = reader.ReadInt16();
                    if (charsetId != 0)
                    {
                        copyStyle.Charset = charsetId;
                    }
                }

                if ((styleFlags & 2) != 0)
                {
                    // Bit 2: the first three bytes give italic, bold and underline. Bold sets the
                    // weight to 700, otherwise 0, and the fourth byte is ignored.
                    var fontFlags = reader.ReadBytes(4);
                    copyStyle.IsItalic = fontFlags[0] != 0;
                    copyStyle.FontWeight = fontFlags[1] != 0 ? 700 : 0;
                    copyStyle.IsUnderline = fontFlags[2] != 0;
                }

                if ((styleFlags & 4) != 0)
                {
                    copyStyle.FontSize = reader.ReadScaledLength(loader.Precision);
                }

                // Bits 8, 16 and 32 each mark a 4-byte field that is skipped.
                if ((styleFlags & 8) != 0)
                {
                    stream.Seek(4L, SeekOrigin.Current);
                }

                if ((styleFlags & 16) != 0)
                {
                    stream.Seek(4L, SeekOrigin.Current);
                }

                if ((styleFlags & 32) != 0)
                {
                    stream.Seek(4L, SeekOrigin.Current);
                }

                // Bit 64: an unknown fill id leaves the copied fill in place. From version 1300
                // on, 48 more bytes follow the id.
                if ((styleFlags & 64) != 0)
                {
                    var fillId = reader.ReadInt32();
                    if (loader.CdrDocument.Fills.ContainsKey(fillId))
                    {
                        copyStyle.Fill = loader.CdrDocument.Fills[fillId];
                    }

                    if (loader.Version >= 1300)
                    {
                        stream.Seek(48L, SeekOrigin.Current);
                    }
                }

                if ((styleFlags & 128) != 0)
                {
                    var outID = reader.ReadInt32();
                    if (loader.CdrDocument.OutLines.ContainsKey(outID))
                    {
                        copyStyle.OutLine = loader.CdrDocument.OutLines[outID];
                    }
                }

                // Extended bit 8: from version 1300 on, this is a block whose length is given in
                // 2-byte units. A value of 5 skips 10 bytes, and zero or negative skips nothing.
                // Older versions have a fixed 4 bytes.
                if ((extFlags & 8) != 0)
                {
                    if (loader.Version >= 1300)
                    {
                        var skip = reader.ReadInt32() * 2;
                        if (skip > 0)
                        {
                            stream.Seek(skip, SeekOrigin.Current);
                        }
                    }
                    else
                    {
                        stream.Seek(4L, SeekOrigin.Current);
                    }
                }

                // Extended bit 32: a flag byte is read only when the bit is set, and a nonzero
                // flag means 52 more bytes.
                if ((extFlags & 32) != 0 && reader.ReadByteValue() != 0)
                {
                    stream.Seek(52L, SeekOrigin.Current);
                }

                styles[j] = copyStyle;
            }

            var charCount = reader.ReadInt32();
            // cLength keeps the unclamped count because, below version 1200, the text byte length
            // equals the declared character count. From 1200 on it is read separately further
            // down.
            var cLength = charCount;
            var charSize = loader.Version >= 1200 ? 8 : 4;
            var remaining = reader.GetRemainingBytes(pos1, chunkLength);
            // Each character style record is 8 bytes from version 1200 on and 4 bytes before. With
            // 100 bytes left in the chunk at version 1300, at most 12 records are read.
            if (charCount < 0 || charCount > remaining / charSize)
            {
                charCount = (int)(remaining / charSize);
            }

            var charStyles = new byte[charCount];
            for (var k = 0; k < charCount; k++)
            {
                long value;
                if (loader.Version >= 1200)
                {
                    // Only the low 32 bits of the 8-byte value are used.
                    value = reader.ReadLongValue() & 0xFFFFFFFFL;
                }
                else
                {
                    value = reader.ReadInt32();
                }

                // The style byte is bits 16 and up, ORed with bit 0, then cast to byte. For
                // example, 0x00040001 gives 4 | 1 = 5. An odd result makes DecodeTextRuns read
                // that run as UTF-16.
                charStyles[k] = (byte)((value >> 16) | (value & 1L));
            }

            if (loader.Version >= 1200)
            {
                cLength = reader.ReadInt32();
            }

            remaining = reader.GetRemainingBytes(pos1, chunkLength);
            // An out-of-range text length throws only when options exist and recovery is disabled.
            // Otherwise, including when there are no options, it is cut to what remains of the
            // chunk.
            if (cLength > remaining || cLength < 0)
            {
                if (loader.GetLoadOptions() != null && loader.GetLoadOptions().DataRecoveryMode == DataRecoveryMode.Disabled)
                {
                    throw new StreamReadException(StringDecoder.DecodeString(312509237));
                }

                cLength = (int)remaining;
            }

            if (cLength < 0)
            {
                cLength = 0;
            }

            var txtChunk = new byte[cLength];
            reader.ReadIntoArray(txtChunk, 0, cLength);
            // The run's base style charset is used for all its non-UTF-16 bytes, not the charsets
            // of the individual entries.
            var text = DecodeTextRuns(txtChunk, charStyles, style.Charset);
            // One byte follows each run's text and is skipped.
            stream.Seek(1L, SeekOrigin.Current);

            // With at most one box, the whole run goes into box 0. If no box exists yet, one is
            // first created from boxId and lines.
            if (textObject.CdrTextBoxes.Count <= 1)
            {
                var txt = new CdrStyleHolder();
                txt.StyleId = styleId;
                txt.Styles = styles;
                txt.Text = text;
                if (textObject.CdrTextBoxes.Count == 0)
                {
                    var box = new CdrTextBlock(boxId, default(PointD), lines);
                    textObject.ctga(box);
                }

                textObject.CdrTextBoxes[0].AddTextPart(txt);
            }
            else if (!DistributeText(text, textObject, styles, styleId, ref tmpSize, ref startIndex))
            {
                return;
            }
        }
    }

    /// <summary>
    /// Flows one run's plain text across the object's boxes, starting at box boxIndex and the
    /// vertical position left by the previous run. Each piece becomes a part with a single
    /// StyledText of style 0. Both ref values are updated, so the next run continues where this one
    /// stopped. It returns false when text or a full box needs another box and none is left.
    /// </summary>
    private bool DistributeText(TextRunList runs, CdrText textObject, CdrStyle[] styles, int styleId, ref PointD position, ref int boxIndex)
    {
        string source = runs.ToString();
        string rest = source;
        var style = styles[0];
        // Only X is reset; Y carries over from the previous run through the ref parameter.
        position.X = 0d;
        var box = textObject.CdrTextBoxes[boxIndex];
        for (var done = false; !done; done = rest.Length == 0)
        {
            // The returned count is used as the number of characters of rest that fit in the box,
            // and position moves past them.
            var fitted = CdrPathHelpers.FitTextToBounds(rest, style, box.Size, ref position);
            var part = new CdrStyleHolder();
            part.StyleId = styleId;
            part.Styles = styles;
            // The part takes a prefix of source, clamped by Math.Min to the source length.
            part.Text = new TextRunList { new StyledText(source.Substring(0, Math.Min(fitted, source.Length)), 0) };
            box.AddTextPart(part);

            if (rest != string.Empty)
            {
                rest = source.Substring(fitted);
            }

            // When everything is placed and the box still has room, continue goes to the loop
            // condition, which then ends the loop because rest is empty.
            if (rest.Length <= 0 && !(position.Y >= box.Size.Y))
            {
                continue;
            }

            // Moving to the next box restarts both the position and the source at the unplaced
            // remainder. If the last box fills exactly as the text ends, this branch still runs
            // and either advances the index or returns false.
            if (boxIndex + 1 < textObject.CdrTextBoxes.Count)
            {
                boxIndex = boxIndex + 1;
                source = rest;
                position = default(PointD);
                box = textObject.CdrTextBoxes[boxIndex];
            }
            else
            {
                return false;
            }
        }

        return true;
    }

    /// <summary>
    /// Parses the version 16+ layout: a list of box records, then runs. Each run has a style
    /// property string, per-character records that may embed bitmaps or rasterized vector images
    /// and their own property strings, a style table and a text block. Runs are placed like in the
    /// inline path, and the object is passed to Texts.ctha only when the loop completes.
    /// </summary>
    private void ReadVersion16Text(ChunkStreamReader reader, CdrImageLoader loader, CdrText textObject)
    {
        var stream = reader.GetStream();
        // A nonzero layoutFlag means the box records carry no size or name and each run header has
        // one extra byte.
        var layoutFlag = reader.ReadInt32();
        stream.Seek(37L, SeekOrigin.Current);
        var boxCount = reader.ReadInt32();
        var boxId = 0;
        for (var i = 0; i < boxCount; i++)
        {
            boxId = reader.ReadInt32();
            var box = new CdrTextBlock(boxId, new PointD(0d, 0d), 0);
            textObject.ctga(box);
            stream.Seek(48L, SeekOrigin.Current);
            // A value of 1 selects a 48-byte block; any other value selects 8 bytes.
            if (reader.ReadInt32() == 1)
            {
                stream.Seek(48L, SeekOrigin.Current);
            }
            else
            {
                stream.Seek(8L, SeekOrigin.Current);
            }

            if (layoutFlag == 0)
            {
                stream.Seek(4L, SeekOrigin.Current);
                // Height is made positive and both dimensions are converted with ToPixelUnits.
                var height = Math.Abs(CdrConversion.ToPixelUnits(reader.ReadScaledLength(loader.Precision)));
                stream.Seek(4L, SeekOrigin.Current);
                var width = CdrConversion.ToPixelUnits(reader.ReadScaledLength(loader.Precision));
                box.Size = new PointD(width, height);
                // Above version 1600 the name length counts bytes; at 1600 it counts 2-byte
                // characters, so it is doubled.
                var nameLength = reader.ReadInt32();
                if (loader.Version > 1600)
                {
                    stream.Seek(nameLength, SeekOrigin.Current);
                }
                else
                {
                    stream.Seek(nameLength * 2, SeekOrigin.Current);
                }
            }
        }

        var runCount = reader.ReadInt32();
        PointD tmpSize;
        tmpSize = new PointD();
        int startIndex;
        startIndex = 0;
        for (var i = 0; i < runCount; i++)
        {
            var styleId = reader.ReadInt32();
            stream.Seek(1L, SeekOrigin.Current);
            if (layoutFlag != 0)
            {
                stream.Seek(1L, SeekOrigin.Current);
            }

            // Below version 1700 the length counts UTF-16 code units and is doubled into bytes.
            // From 1700 on, a length of 4 is followed by 60 bytes and then the real length.
            var propLength = reader.ReadInt32();
            if (loader.Version < 1700)
            {
                propLength *= 2;
            }
            else if (propLength == 4)
            {
                stream.Seek(60L, SeekOrigin.Current);
                propLength = reader.ReadInt32();
            }

            var baseStyle = GetStyle(styleId, loader).Copy();
            ReadStyleProperties(reader, loader, propLength, baseStyle);

            // Reading the count as uint turns a negative value into a huge one that fails the size
            // check; -1 becomes 4294967295, times 8. Returning here skips the ctha call at the
            // end.
            var charCount = (uint)reader.ReadInt32();
            var remaining = reader.GetRemainingBytes();
            var offset = charCount * 8L;
            // bad chunk length check
            if (offset < 0L || remaining < offset)
            {
                return;
            }

            var runStyles = new List<CdrStyle>();
            var images = new List<StreamSegment>();
            // Each character record gets its own copy of the base style. At least 17 bytes must
            // remain for a record to be read.
            for (var j = 0; j < charCount && reader.GetRemainingBytes() >= 17L; j++)
            {
                runStyles.Add(baseStyle.Copy());
                stream.Seek(2L, SeekOrigin.Current);
                var recordType = reader.ReadInt16();
                var recordFlags = reader.ReadInt16();
                // Bit 4 of the flags marks an embedded object. Flags 6 is a bitmap and 22 is
                // vector data that gets rasterized. After either, a length in 2-byte units is
                // skipped.
                if ((recordFlags & 4) != 0)
                {
                    if (recordFlags == 6)
                    {
                        stream.Seek(16L, SeekOrigin.Current);
                        // The CdrBmp is disposed after its stream is built; the segment keeps the
                        // built stream.
                        using (var bitmap = new CdrBmp())
                        {
                            CdrBitmapReader.ReadBitmapHeader(reader, bitmap, false);
                            var bitmapStream = CdrConversion.BuildBitmapStream(bitmap, null, loader.GetMemoryManager(), loader.GetColorProfiles(), 1f);
                            bitmapStream.Position = 0L;
                            images.Add(new StreamSegment(bitmapStream, bitmap.Width, bitmap.Height));
                        }
                    }

                    if (recordFlags == 22)
                    {
                        stream.Seek(2L, SeekOrigin.Current);
                        var dataLength = reader.ReadInt32();
                        try
                        {
                            using (var buffer = reader.ReadBuffer(dataLength))
                            using (var vectorStream = CdrConversion.GetStream(buffer))
                            {
                                // On success the temporary stream belongs to the images list. On
                                // failure it is disposed, and the exception goes to the outer
                                // catch.
                                var rasterStream = new TempFileStream();
                                try
                                {
                                    var imageSize = CdrConversion.RasterizeVectorSize(vectorStream, rasterStream);
                                    rasterStream.Position = 0L;
                                    images.Add(new StreamSegment(rasterStream, imageSize.Width, imageSize.Height));
                                }
                                catch
                                {
                                    rasterStream.Dispose();
                                    throw;
                                }
                            }
                        }
                        catch
                        {
                            // an unreadable embedded image is skipped
                        }
                    }

                    var skip = reader.ReadInt32();
                    skip *= 2;
                    stream.Seek(skip, SeekOrigin.Current);
                }
                else if (recordType == 16383 && recordFlags == 17 && loader.Version >= 2200)
                {
                    var skip = reader.ReadInt32();
                    stream.Seek(skip, SeekOrigin.Current);
                }

                // A property string follows when the record type is nonzero or bit 4 is set. The
                // 16383/14572 pair has 4 more bytes before its length.
                if (recordType != 0 || (recordFlags & 4) != 0)
                {
                    if (recordType == 16383 && recordFlags == 14572)
                    {
                        stream.Seek(4L, SeekOrigin.Current);
                    }

                    var runPropLength = reader.ReadInt32();
                    if (loader.Version < 1700)
                    {
                        runPropLength *= 2;
                    }

                    // Properties are applied to this record's style copy, so they change only this
                    // character's style.
                    ReadStyleProperties(reader, loader, runPropLength, runStyles[j]);
                }
            }

            var textLength = reader.ReadInt32();
            // Each character style record is 8 bytes. The count is capped so it can't read past
            // the data, and a negative count becomes 0.
            if (textLength > reader.GetRemainingBytes() / 8L)
            {
                textLength = (int)(reader.GetRemainingBytes() / 8L);
            }

            if (textLength < 0)
            {
                textLength = 0;
            }

            var charStyles = new byte[textLength];
            for (var k = 0; k < textLength; k++)
            {
                var value = reader.ReadLongValue() & 0xFFFFFFFFL;
                charStyles[k] = (byte)((value >> 16) | (value & 1L));
            }

            var cLength = reader.ReadInt32();
            // When the text length is negative or too large, the run is dropped without adding
            // text, and the loop goes on to the next run.
            if (cLength >= 0 && reader.GetRemainingBytes() >= cLength)
            {
                var txtChunk = new byte[cLength];
                // A short read throws only when options exist and recovery is disabled.
                if (reader.ReadIntoArray(txtChunk, 0, txtChunk.Length) != cLength && loader.CdrLoadOptions != null && loader.CdrLoadOptions.DataRecoveryMode == DataRecoveryMode.Disabled)
                {
                    throw new StreamReadException(StringDecoder.DecodeString(312509237));
                }

                stream.Seek(1L, SeekOrigin.Current);
                var text = DecodeTextRuns(txtChunk, charStyles, baseStyle.Charset);
                var imageIndexes = new List<int>();
                // Runs whose text begins with a no-break space (U+00A0) are recorded by index and
                // passed on together with the images.
                if (images.Count > 0)
                {
                    for (var k = 0; k < text.Count; k++)
                    {
                        if (!string.IsNullOrEmpty(text[k].Text) && text[k].Text[0] == '\u00A0')
                        {
                            imageIndexes.Add(k);
                        }
                    }
                }

                // With at most one box, everything goes into box 0, which is created from the last
                // box id if missing. The per-character styles are kept as the part's style array.
                if (textObject.CdrTextBoxes.Count <= 1)
                {
                    var txt = new CdrStyleHolder();
                    txt.StyleId = styleId;
                    txt.Text = text;
                    txt.Styles = runStyles.ToArray();
                    txt.SetEntries(images);
                    txt.SetStyleIndexes(imageIndexes);
                    if (textObject.CdrTextBoxes.Count == 0)
                    {
                        var box = new CdrTextBlock(boxId, default(PointD), 0);
                        textObject.ctga(box);
                    }

                    textObject.CdrTextBoxes[0].AddTextPart(txt);
                }
                else if (!DistributeText(text, textObject, runStyles.ToArray(), baseStyle.Id, ref tmpSize, ref startIndex))
                {
                    return;
                }
            }
        }

        // The object is passed to Texts.ctha only after every run has been read.
        loader.CdrDocument.Texts.ctha(textObject);
    }

    /// <summary>
    /// Reads a property string of the given byte length and applies its font, outline, fill and
    /// alignment values to the style. Below version 1700 the string is UTF-16 and otherwise UTF-8.
    /// SelectorParser locates each value by a path from StringDecoder. The style's OutLine and Fill
    /// are always non-null afterwards, unless no bytes were read.
    /// </summary>
    private static void ReadStyleProperties(ChunkStreamReader reader, CdrImageLoader loader, int length, CdrStyle style)
    {
        if (length > reader.GetRemainingBytes())
        {
            length = (int)reader.GetRemainingBytes();
            // Below version 1700 an odd clamped length is cut by one so only whole UTF-16 units
            // are decoded. For example, 7 remaining bytes become 6.
            if (loader.Version < 1700)
            {
                if ((length & 1) != 0)
                {
                    length--;
                }
            }
        }

        if (length < 0)
        {
            length = 0;
        }

        var data = new byte[length];
        // If no bytes are read, the method returns before the defaults are set, so the style is
        // left unchanged.
        if (reader.ReadIntoArray(data, 0, length) == 0)
        {
            return;
        }

        string description;
        if (loader.Version < 1700)
        {
            description = Encoding.Unicode.GetString(data);
        }
        else
        {
            description = Encoding.UTF8.GetString(data);
        }

        var parser = new SelectorParser(description);
        // The defaults are created before the root path check, so they exist even when the string
        // has no matching content.
        if (style.OutLine == null)
        {
            style.OutLine = new CdrOutline();
        }

        if (style.Fill == null)
        {
            style.Fill = new CdrFill();
        }

        // Without the root path, nothing else is applied.
        if (!parser.HasPath(StringDecoder.DecodeString(312509176)))
        {
            return;
        }

        if (parser.HasPath(StringDecoder.DecodeString(312509064)))
        {
            style.FontName = parser.GetValue(StringDecoder.DecodeString(312509074));
            style.Charset = (short)CdrConversion.ParseIntOrDefault(parser.GetValue(StringDecoder.DecodeString(312509113)), 0);
            // Font size is an integer divided by 254000, then converted with ToPixelUnits. For
            // example, 508000 gives 2.0 before the conversion.
            style.FontSize = CdrConversion.ToPixelUnits(CdrConversion.ParseIntOrDefault(parser.GetValue(StringDecoder.DecodeString(312509019)), 0) / 254000d);
            style.FontWeight = CdrConversion.ParseIntOrDefault(parser.GetValue(StringDecoder.DecodeString(312509054)), 0);
            // Italic and underline are set only when the parsed value is exactly 1.
            style.IsItalic = CdrConversion.ParseIntOrDefault(parser.GetValue(StringDecoder.DecodeString(312508931)), 0) == 1;
            style.IsUnderline = CdrConversion.ParseIntOrDefault(parser.GetValue(StringDecoder.DecodeString(312508964)), 0) == 1;
        }

        var colorValue = string.Empty;
        if (parser.HasPath(StringDecoder.DecodeString(312509892)))
        {
            // The outline width is divided by 254000 but, unlike the font size, is not passed
            // through ToPixelUnits.
            var outLine = style.OutLine;
            outLine.LineType = 0;
            outLine.LineWidth = CdrConversion.ParseIntOrDefault(parser.GetValue(StringDecoder.DecodeString(312509932)), 0) / 254000d;
            colorValue = parser.GetValue(StringDecoder.DecodeString(312509838));
            var outlineColor = ColorConverter3.cikn(colorValue);
            // A color that can't be read becomes a new CdrColor, so an RGB value is always
            // computed for the outline.
            outLine.Color = outlineColor ?? new CdrColor();
            outLine.Color.RgbColorValue = ColorConverter3.cikl(outLine.Color, loader.GetColorProfiles());
        }

        if (parser.HasPath(StringDecoder.DecodeString(312509840)))
        {
            var fill = style.Fill;
            fill.FillType = (CdrFillType)(short)CdrConversion.ParseIntOrDefault(parser.GetValue(StringDecoder.DecodeString(312509885)), 0);
            // With fill type None, the colors are left as they were. Otherwise colors that can't
            // be read stay null and get no RGB value.
            if (fill.FillType != CdrFillType.None)
            {
                colorValue = parser.GetValue(StringDecoder.DecodeString(312509763));
                fill.Color1 = ColorConverter3.cikn(colorValue);
                if (fill.Color1 != null)
                {
                    fill.Color1.RgbColorValue = ColorConverter3.cikl(style.Fill.Color1, loader.GetColorProfiles());
                }
                colorValue = parser.GetValue(StringDecoder.DecodeString(312509793));
                fill.Color2 = ColorConverter3.cikn(colorValue);
                if (fill.Color2 != null)
                {
                    fill.Color2.RgbColorValue = ColorConverter3.cikl(style.Fill.Color2, loader.GetColorProfiles());
                }
            }
        }

        if (parser.HasPath(StringDecoder.DecodeString(312509725)))
        {
            style.Align = CdrConversion.ParseIntOrDefault(parser.GetValue(StringDecoder.DecodeString(312509731)), 0);
        }
    }

    /// <summary>
    /// Parses the version 5 layout: a short header, a style table and fixed-size character records.
    /// All text is decoded as one run with style 0 and placed into a single box, which is passed to
    /// ctga before the object goes to Texts.ctha.
    /// </summary>
    private void ReadVersion5Text(ChunkStreamReader reader, CdrImageLoader loader, CdrText textObject)
    {
        var stream = reader.GetStream();
        CdrFont ff = null;
        Int16 charsetIdx = 0;
        stream.Seek(4L, SeekOrigin.Current);
        // strID is a 2-byte id used as the box id.
        int strID = reader.ReadInt16();
        stream.Seek(4L, SeekOrigin.Current);
        int strStyleID = reader.ReadInt16();
        int stCount = reader.ReadInt16();
        if (stCount < 0)
        {
            stCount = 0;
        }

        // The array is twice the entry count, and entries go to even indexes only, so odd slots
        // stay null.
        var styles = new CdrStyle[stCount * 2];
        CdrFill fill;
        CdrOutline outLine;
        // An entry is read only while at least 34 bytes remain.
        for (int i = 0; i < stCount && reader.GetRemainingBytes() >= 34L; i++)
        {
            var style = GetStyle(strStyleID, loader);
            byte styleFlags = reader.ReadByteValue();
            stream.Seek(1L, SeekOrigin.Current);
            if ((styleFlags & 1) == 1)
            {
                // The font id and charset are one byte each. When flag bit 1 is clear, the same 2
                // bytes are skipped, so the entry layout stays fixed.
                Int16 ffID = reader.ReadByteValue();
                if (loader.CdrDocument.Fonts.ContainsKey(ffID))
                {
                    ff = loader.CdrDocument.Fonts[ffID];
                    style.FontName = ff.FontName;
                    style.Charset = ff.Encoding;
                }

                var charsetId = reader.ReadByteValue();
                if (charsetId != 0)
                {
                    charsetIdx = charsetId;
                    style.Charset = charsetIdx;
                }
            }
            else
            {
                stream.Seek(2L, SeekOrigin.Current);
            }

            stream.Seek(6L, SeekOrigin.Current);
            // Size, fill and outline each occupy their slot whether or not their flag bit is set;
            // absent fields are skipped by their size.
            if ((styleFlags & 4) == 4)
            {
                style.FontSize = reader.ReadScaledLength(loader.Precision);
            }
            else
            {
                stream.Seek(2L, SeekOrigin.Current);
            }

            stream.Seek(2L, SeekOrigin.Current);
            if ((styleFlags & 16) == 16)
            {
                var fillId = reader.ReadInt32();
                if (loader.CdrDocument.Fills.ContainsKey(fillId))
                {
                    fill = loader.CdrDocument.Fills[fillId];
                    style.Fill = fill;
                }
            }
            else
            {
                stream.Seek(4L, SeekOrigin.Current);
            }

            if ((styleFlags & 32) == 32)
            {
                var outID = reader.ReadInt32();
                if (loader.CdrDocument.OutLines.ContainsKey(outID))
                {
                    outLine = loader.CdrDocument.OutLines[outID];
                    style.OutLine = outLine;
                }
            }
            else
            {
                stream.Seek(4L, SeekOrigin.Current);
            }

            stream.Seek(14L, SeekOrigin.Current);
            styles[i << 1] = style;
        }

        // Each character record is 8 bytes: 4 skipped, a character byte, 1 skipped and a 2-byte
        // style. With 80 bytes left, at most 10 are read.
        int textLen = reader.ReadInt16();
        if (textLen > reader.GetRemainingBytes() / 8L)
        {
            textLen = (int)(reader.GetRemainingBytes() / 8L);
        }

        var charData = new byte[textLen];
        var styleData = new byte[textLen];

        for (int i = 0; i < textLen; i++)
        {
            stream.Seek(4L, SeekOrigin.Current);
            charData[i] = reader.ReadByteValue();
            stream.Seek(1L, SeekOrigin.Current);
            styleData[i] = (byte)(reader.ReadInt16() >> 3);
        }

        // The whole text is decoded with the charset of strStyleID's style, regardless of the
        // per-entry charsets.
        var text = ResolveEncoding(GetStyle(strStyleID, loader).Charset).GetString(charData);
        var box = new CdrTextBlock(strID, new PointD(0d, 0d), 0);
        var textObj = new CdrStyleHolder
        {
            StyleId = strStyleID,
            Text = new TextRunList { new StyledText(text, 0) },
            Styles = styles
        };
        box.AddTextPart(textObj);
        textObject.ctga(box);
        loader.CdrDocument.Texts.ctha(textObject);
    }

    /// <summary>
    /// Parses the version 6 layout: a header, a style table capped at 58 bytes per entry and
    /// character records. The result is decoded into styled runs and placed into one box, which is
    /// passed to ctga before the object goes to Texts.ctha.
    /// </summary>
    private void ReadVersion6Text(ChunkStreamReader reader, CdrImageLoader loader, CdrText textObject)
    {
        var stream = reader.GetStream();
        CdrFont ff = null;
        Int16 charsetIdx = 0;
        var headerFlag = reader.ReadInt32();
        stream.Seek(32L, SeekOrigin.Current);
        var strID = reader.ReadInt32();
        stream.Seek(48L, SeekOrigin.Current);
        stream.Seek(4L, SeekOrigin.Current);
        // A zero header flag means 8 more bytes come before the style id.
        if (headerFlag == 0)
        {
            stream.Seek(8L, SeekOrigin.Current);
        }

        var strStyleID = reader.ReadInt32();
        // The count is capped at the remaining bytes divided by 58, and a negative count becomes
        // 0.
        var stCount = reader.ReadInt32();
        if (stCount < 0)
        {
            stCount = 0;
        }
        else if (stCount > reader.GetRemainingBytes() / 58L)
        {
            stCount = (int)(reader.GetRemainingBytes() / 58L);
        }

        var styles = new CdrStyle[stCount * 2];
        CdrFill fill;
        CdrOutline outLine;
        for (int i = 0; i < stCount && reader.GetRemainingBytes() >= 58L; i++)
        {
            var style = GetStyle(strStyleID, loader);
            byte styleFlags = reader.ReadByteValue();
            stream.Seek(3L, SeekOrigin.Current);
            // Font id and charset are 2 bytes each; when flag bit 1 is clear, 4 bytes are skipped
            // instead.
            if ((styleFlags & 1) != 0)
            {
                var ffID = reader.ReadInt16();
                if (loader.CdrDocument.Fonts.ContainsKey(ffID))
                {
                    ff = loader.CdrDocument.Fonts[ffID];
                    style.FontName = ff.FontName;
                    style.Charset = ff.Encoding;
                }

                var charsetId = reader.ReadInt16();
                if (charsetId != 0)
                {
                    charsetIdx = charsetId;
                    style.Charset = charsetIdx;
                }
            }
            else
            {
                stream.Seek(4L, SeekOrigin.Current);
            }

            stream.Seek(4L, SeekOrigin.Current);
            if ((styleFlags & 4) != 0)
            {
                style.FontSize = reader.ReadScaledLength(loader.Precision);
            }
            else
            {
                stream.Seek(4L, SeekOrigin.Current);
            }

            stream.Seek(44L, SeekOrigin.Current);
            // Unlike version 5, a clear fill or outline bit consumes no bytes here.
            if ((styleFlags & 16) != 0)
            {
                var fillId = reader.ReadInt32();
                if (loader.CdrDocument.Fills.ContainsKey(fillId))
                {
                    fill = loader.CdrDocument.Fills[fillId];
                    style.Fill = fill;
                }
            }

            if ((styleFlags & 32) != 0)
            {
                var outID = reader.ReadInt32();
                if (loader.CdrDocument.OutLines.ContainsKey(outID))
                {
                    outLine = loader.CdrDocument.OutLines[outID];
                    style.OutLine = outLine;
                }
            }

            styles[i << 1] = style;
        }

        var textLen = reader.ReadInt32();
        // The count is capped at the remaining bytes divided by 12.
        if (textLen > reader.GetRemainingBytes() / 12L)
        {
            textLen = (int)(reader.GetRemainingBytes() / 12L);
        }

        var charData = new byte[textLen];
        var styleData = new byte[textLen];
        for (int i = 0; i < textLen; i++)
        {
            stream.Seek(4L, SeekOrigin.Current);
            charData[i] = reader.ReadByteValue();
            stream.Seek(5L, SeekOrigin.Current);
            // The style byte is shifted left by one, so bit 0 is always clear and every run
            // decodes one byte per character with the charset. For example, 3 becomes 6; 200
            // becomes 144 after the byte cast.
            styleData[i] = (byte)(reader.ReadByteValue() << 1);
        }

        var text = DecodeTextRuns(charData, styleData, GetStyle(strStyleID, loader).Charset);
        var box = new CdrTextBlock(strID, new PointD(0d, 0d), 0);
        var textObj = new CdrStyleHolder
        {
            StyleId = strStyleID,
            Text = text,
            Styles = styles
        };
        box.AddTextPart(textObj);
        textObject.ctga(box);
        loader.CdrDocument.Texts.ctha(textObject);
    }

    /// <summary>
    /// Splits the character bytes into runs wherever the style byte changes. A run with an odd
    /// style takes two bytes per character and decodes as UTF-16; other runs use
    /// ResolveEncoding(charset). For example, with styles [0,1] and five bytes, one byte becomes a
    /// style-0 run and the next two bytes form a style-1 run, leaving two bytes unread.
    /// </summary>
    private TextRunList DecodeTextRuns(byte[] charData, byte[] styleData, short charset)
    {
        byte currentStyle = 0;
        var buffer = new List<byte>();
        var runs = new TextRunList();
        var charIndex = 0;
        // The loop stops at the end of either array, so extra style entries or bytes are ignored.
        for (var styleIndex = 0; styleIndex < styleData.Length && charIndex < charData.Length; styleIndex++)
        {
            // currentStyle starts at 0 and a run is emitted only when its buffer has bytes, so a
            // leading change creates no empty run.
            if (styleData[styleIndex] != currentStyle)
            {
                if (buffer.Count > 0)
                {
                    string runText;
                    if ((currentStyle & 1) != 0)
                    {
                        runText = Encoding.Unicode.GetString(buffer.ToArray());
                    }
                    else
                    {
                        runText = ResolveEncoding(charset).GetString(buffer.ToArray());
                    }

                    runs.Add(new StyledText(runText, currentStyle));
                    buffer.Clear();
                }

                currentStyle = styleData[styleIndex];
            }

            buffer.Add(charData[charIndex++]);
            // An odd style takes a second byte when one is left; if the data ends first, a lone
            // byte is decoded.
            if ((currentStyle & 1) != 0 && charIndex < charData.Length)
            {
                buffer.Add(charData[charIndex++]);
            }
        }

        var lastText = string.Empty;
        if (buffer.Count > 0)
        {
            if ((currentStyle & 1) != 0)
            {
                lastText = Encoding.Unicode.GetString(buffer.ToArray());
            }
            else
            {
                lastText = ResolveEncoding(charset).GetString(buffer.ToArray());
            }
        }

        // The final run is always added, so empty input gives one run with empty text and style 0.
        runs.Add(new StyledText(lastText, currentStyle));
        return runs;
    }

    /// <summary>
    /// Returns a copy of the document style with this id, or a new default style if the id is
    /// unknown. Callers can therefore modify the result without touching the shared table.
    /// </summary>
    private CdrStyle GetStyle(int styleId, CdrImageLoader loader)
    {
        if (loader.CdrDocument.Styles.ContainsKey(styleId))
        {
            return loader.CdrDocument.Styles[styleId].Copy();
        }

        return new CdrStyle();
    }
}
