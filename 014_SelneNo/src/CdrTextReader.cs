/*
 * Reads text-object records from a versioned binary stream into CdrText objects. ProcessRecord
 * chooses a layout by cdr.Version: 500–599, 600–699 and 1600 and up go to their own readers,
 * 700–1599 is parsed inline, and anything below 500 adds nothing. Each path skips fixed-size
 * fields, reads frames as ShapeSegmentGroup entries, then reads per-paragraph style runs,
 * per-character descriptor flags and raw text bytes. DecodeText splits the bytes into runs by
 * flag. Paragraphs go to the first frame when there is at most one frame; otherwise DistributeText
 * spreads them across frames, carrying position and frame index between paragraphs.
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
/// Holds no fields; all parsing state travels in arguments and ref parameters, so one instance can
/// process any number of records.
/// </summary>
internal sealed class CdrTextReader : RecordProcessorBase {
    public CdrTextReader() {
    }

    /// <summary>
    /// Maps a charset id taken from a style run to an Encoding, for DecodeText runs whose flag bit
    /// 0 is clear. Ids 0x0000 and 0x0081 use fixed code pages 1252 and 51949, and the other listed
    /// ids are looked up by a name from StringTable. Any unlisted id, including negative shorts,
    /// falls back to Encoding.ASCII.
    /// </summary>
    internal static Encoding GetCodePageEncoding(short charset) {
        switch (charset) {
            case 0x0000: return EncodingHelper.GetEncodingByCodePage(1252);
            case 0x0080: return EncodingHelper.GetEncodingByName(StringTable.GetString(1522915431));
            case 0x0081: return EncodingHelper.GetEncodingByCodePage(51949);
            case 0x0086: return EncodingHelper.GetEncodingByName(StringTable.GetString(1522915415));
            case 0x0088: return EncodingHelper.GetEncodingByName(StringTable.GetString(1522883748));
            case 0x00A1: return EncodingHelper.GetEncodingByName(StringTable.GetString(1522915418));
            case 0x00A2: return EncodingHelper.GetEncodingByName(StringTable.GetString(1522915383));
            case 0x00A3: return EncodingHelper.GetEncodingByName(StringTable.GetString(1522915360));
            case 0x00B1: return EncodingHelper.GetEncodingByName(StringTable.GetString(1522915357));
            case 0x00B2: return EncodingHelper.GetEncodingByName(StringTable.GetString(1522915342));
            case 0x00BA: return EncodingHelper.GetEncodingByName(StringTable.GetString(1522915579));
            case 0x00CC: return EncodingHelper.GetEncodingByName(StringTable.GetString(1522915540));
            case 0x00CE: return EncodingHelper.GetEncodingByName(StringTable.GetString(1522915521));
            case 0x00DE: return EncodingHelper.GetEncodingByName(StringTable.GetString(1522915504));
            case 0x00EE: return EncodingHelper.GetEncodingByName(StringTable.GetString(1522915490));
        }
        return Encoding.ASCII;
    }

    /// <summary>
    /// Objects that are not CdrText are ignored without consuming any bytes, so the stream position
    /// is left unchanged for the caller.
    /// </summary>
    protected override void ProcessRecord(CdrBinaryReader reader, CdrReader cdr, CdrObject obj, int recordLength) {
        CdrText text = obj as CdrText;
        if (text == null) {
            return;
        }

        // Marks where the record body starts, so that later GetRemainingInSegment calls can bound
        // descriptor and text reads by recordLength rather than by the whole stream.
        long startPosition = reader.GetStream().Position;
        if (cdr.Version < 500) {
            return;
        }

        if (cdr.Version < 600) {
            ReadTextVersion5(reader, cdr, text);
            return;
        }

        if (cdr.Version < 700) {
            ReadTextVersion6(reader, cdr, text);
            return;
        }

        if (cdr.Version >= 1600) {
            ReadTextVersion16(reader, cdr, text);
            return;
        }

        // In the 700–1599 path the text is registered before parsing, so it stays in the document
        // even when the paragraph loop stops early because DistributeText returned false.
        cdr.Document.Texts.AddText(text);
        // The leading block is one byte longer from version 1500 onward: 37 bytes rather than 36.
        if (cdr.Version >= 1500) {
            reader.GetStream().Seek(37, SeekOrigin.Current);
        } else {
            reader.GetStream().Seek(36, SeekOrigin.Current);
        }

        // frameCount also drives the frame-list loop for 1300 and up; below 800, a nonzero count
        // means 32 extra bytes follow.
        int frameCount = reader.ReadInt32();
        if (frameCount != 0 && cdr.Version < 800) {
            reader.GetStream().Seek(32, SeekOrigin.Current);
        }

        if (cdr.Version < 800) {
            reader.GetStream().Seek(4, SeekOrigin.Current);
        }

        // Kept as a fallback id for the single segment group created later when no frame entries
        // were read.
        int firstFrameId = reader.ReadInt32();
        reader.GetStream().Seek(48, SeekOrigin.Current);
        // From 800 onward, a nonzero int32 here introduces a 32-byte block, which grows by 8 more
        // bytes from 1300.
        if (cdr.Version >= 800 && reader.ReadInt32() != 0) {
            reader.GetStream().Seek(32, SeekOrigin.Current);
            if (cdr.Version >= 1300) {
                reader.GetStream().Seek(8, SeekOrigin.Current);
            }
        }

        if (cdr.Version >= 1500) {
            reader.GetStream().Seek(12, SeekOrigin.Current);
        }

        // A nonzero value leaves paragraphCount at 1 and skips all frame parsing; zero means frame
        // data and an explicit paragraph count follow.
        bool isMultiFrame = reader.ReadInt32() != 0;
        int frameFlags = 0;
        int paragraphCount = 1;
        if (!isMultiFrame) {
            if (cdr.Version >= 1300) {
                if (cdr.Version == 1500) {
                    // Rewinds 72 bytes in version 1500, or 60 in other versions from 1300, so the
                    // frame list is read from a point before bytes already consumed.
                    reader.GetStream().Seek(-72, SeekOrigin.Current);
                } else {
                    reader.GetStream().Seek(-60, SeekOrigin.Current);
                }

                // Each entry has an id, a 74- or 62-byte gap, X, 4 bytes, Y, 4 bytes and one flag
                // byte. It ends with 7 bytes in 1300 and 9 in 1400 or 1500; other versions have no
                // tail.
                for (int k = 0; k < frameCount; k++) {
                    int frameId = reader.ReadInt32();
                    if (cdr.Version == 1500) {
                        reader.GetStream().Seek(74, SeekOrigin.Current);
                    } else {
                        reader.GetStream().Seek(62, SeekOrigin.Current);
                    }

                    var origin = new PointD { X = reader.ReadLength(cdr.BitDepth) };
                    reader.GetStream().Seek(4, SeekOrigin.Current);
                    // Y is stored as an absolute value; DistributeText compares position.Y against
                    // it to decide when a frame is full.
                    origin.Y = Math.Abs(reader.ReadLength(cdr.BitDepth));
                    reader.GetStream().Seek(4, SeekOrigin.Current);
                    // frameFlags ends up holding the last entry's flags and is also the value used
                    // by the fallback group if no entries were added.
                    frameFlags = reader.ReadByteValue();
                    if (cdr.Version == 1300) {
                        reader.GetStream().Seek(7, SeekOrigin.Current);
                    } else if (cdr.Version == 1400) {
                        reader.GetStream().Seek(9, SeekOrigin.Current);
                    } else if (cdr.Version == 1500) {
                        reader.GetStream().Seek(9, SeekOrigin.Current);
                    }

                    var frame = new ShapeSegmentGroup(frameId, origin, frameFlags);
                    text.AddSegmentGroup(frame);
                }
            } else {
                // Below 1300 there is no frame list, only one flag byte behind a version-dependent
                // gap. For example, version 1200 skips 4+2+14 = 20 bytes before the flag. Version
                // 800 skips 4+14, because the 2-byte skip needs strictly more than 800.
                if (cdr.Version >= 800) {
                    reader.GetStream().Seek(4, SeekOrigin.Current);
                }

                if (cdr.Version > 800) {
                    reader.GetStream().Seek(2, SeekOrigin.Current);
                }

                if (cdr.Version >= 1400) {
                    reader.GetStream().Seek(2, SeekOrigin.Current);
                }

                reader.GetStream().Seek(0x0E, SeekOrigin.Current);
                // Stream.ReadByte returns -1 at end of stream, which then becomes the frame flags.
                frameFlags = reader.GetStream().ReadByte();
                reader.GetStream().Seek(9, SeekOrigin.Current);
                if (cdr.Version < 800) {
                    reader.GetStream().Seek(8, SeekOrigin.Current);
                }
            }

            // A paragraph count is read only on the zero-flag path; the nonzero path always treats
            // the record as one paragraph.
            paragraphCount = reader.ReadInt32();
        }

        // These live outside the paragraph loop, so DistributeText continues in the same frame and
        // at the same Y where the previous paragraph stopped.
        var position = default(PointD);
        int frameIndex = 0;
        // Parsing also stops once fewer than 14 bytes remain in the stream, whatever
        // paragraphCount claims.
        for (int paragraph = 0; paragraph < paragraphCount && reader.GetRemainingLength() >= 14; paragraph++) {
            int styleId = reader.ReadInt32();
            // From 1300, a nonzero multi-frame flag adds one more pad byte before the common one.
            if (cdr.Version >= 1300 && isMultiFrame) {
                reader.GetStream().Seek(1, SeekOrigin.Current);
            }

            reader.GetStream().Seek(1, SeekOrigin.Current);
            // Each run consumes at least 3 bytes, so the count is clamped to remaining/3. For
            // example, a count of 1000 with 30 bytes left becomes 10. A negative count becomes 0.
            // Array slots the inner loop never reaches stay null.
            int styleCount = reader.ReadInt32();
            if (styleCount < 0) {
                styleCount = 0;
            } else if (styleCount > reader.GetRemainingLength() / 3) {
                styleCount = (int)(reader.GetRemainingLength() / 3);
            }

            var styles = new CdrStyle[styleCount];
            // Every run starts from a copy of this paragraph base style and overrides only the
            // fields its flag bits select.
            var baseStyle = GetStyle(styleId, cdr);
            for (int i = 0; i < styleCount && reader.GetRemainingLength() >= 3; i++) {
                // Two leading bytes are discarded, the third is the field mask, and from 800 a
                // fourth byte holds the extra mask.
                reader.ReadByteValue();
                reader.ReadByteValue();
                byte flags = reader.ReadByteValue();
                int extraFlags = 0;
                if (cdr.Version >= 800) {
                    extraFlags = reader.ReadByteValue();
                }

                var style = baseStyle.Copy();
                // For bit 0x01, a known font id supplies the font name and charset, then a nonzero
                // explicit charset overrides that. An unknown font id still consumes its bytes and
                // leaves the copied values.
                if ((flags & 0x01) != 0) {
                    short fontId = reader.ReadInt16();
                    if (cdr.Document.Fonts.ContainsKey(fontId)) {
                        var font = cdr.Document.Fonts[fontId];
                        style.FontName = font.FontName;
                        style.Charset = font.Encoding;
                    }

                    short charset = reader.ReadInt16();
                    if (charset != 0) {
                        style.Charset = charset;
                    }
                }

                // Bit 0x02 carries four attribute bytes: 0 sets IsLinked, 1 maps any nonzero value
                // to weight 700 and zero to 0, 2 sets IsLocked, and 3 is ignored.
                if ((flags & 0x02) != 0) {
                    byte[] attributes = reader.ReadBytes(4);
                    style.IsLinked = attributes[0] != 0;
                    style.FontWeight = attributes[1] != 0 ? 700 : 0;
                    style.IsLocked = attributes[2] != 0;
                }

                if ((flags & 0x04) != 0) {
                    style.FontSize = reader.ReadLength(cdr.BitDepth);
                }

                // Bits 0x08, 0x10 and 0x20 each carry a 4-byte field that is skipped.
                if ((flags & 0x08) != 0) {
                    reader.GetStream().Seek(4, SeekOrigin.Current);
                }

                if ((flags & 0x10) != 0) {
                    reader.GetStream().Seek(4, SeekOrigin.Current);
                }

                if ((flags & 0x20) != 0) {
                    reader.GetStream().Seek(4, SeekOrigin.Current);
                }

                // An unknown fill id leaves the copied fill in place; from 1300 the fill id is
                // followed by 48 more bytes.
                if ((flags & 0x40) != 0) {
                    int fillId = reader.ReadInt32();
                    if (cdr.Document.Fills.ContainsKey(fillId)) {
                        style.Fill = cdr.Document.Fills[fillId];
                    }

                    if (cdr.Version >= 1300) {
                        reader.GetStream().Seek(48, SeekOrigin.Current);
                    }
                }

                if ((flags & 0x80) != 0) {
                    int outlineId = reader.ReadInt32();
                    if (cdr.Document.OutLines.ContainsKey(outlineId)) {
                        style.OutLine = cdr.Document.OutLines[outlineId];
                    }
                }

                // From 1300, extra-flag 0x08 gives a length that is doubled and skipped, so 5
                // skips 10 bytes and a value of zero or less skips nothing. Earlier versions skip
                // a fixed 4 bytes.
                if ((extraFlags & 0x08) != 0) {
                    if (cdr.Version >= 1300) {
                        int skip = reader.ReadInt32() * 2;
                        if (skip > 0) {
                            reader.GetStream().Seek(skip, SeekOrigin.Current);
                        }
                    } else {
                        reader.GetStream().Seek(4, SeekOrigin.Current);
                    }
                }

                // The byte is read only when extra-flag 0x20 is set, because && short-circuits; a
                // nonzero value means 52 more bytes follow.
                if ((extraFlags & 0x20) != 0 && reader.ReadByteValue() != 0) {
                    reader.GetStream().Seek(0x34, SeekOrigin.Current);
                }

                styles[i] = style;
            }

            // Below 1200, textLength keeps the raw count read here, before clamping, because text
            // bytes match characters one to one. From 1200 it is replaced by an explicit length.
            int charCount = reader.ReadInt32();
            int textLength = charCount;
            int descriptorSize = cdr.Version >= 1200 ? 8 : 4;
            long remaining = reader.GetRemainingInSegment(startPosition, recordLength);
            // Clamps the descriptor count to what fits in the rest of the record: with 40 bytes
            // left and 8-byte descriptors, at most 5 are read.
            if (charCount < 0 || charCount > remaining / descriptorSize) {
                charCount = (int)(remaining / descriptorSize);
            }

            var charFlags = new byte[charCount];
            for (int c = 0; c < charCount; c++) {
                ulong descriptor = 0;
                if (cdr.Version >= 1200) {
                    // Only the low 32 bits of the 64-bit descriptor are kept.
                    descriptor = (uint)reader.ReadInt64();
                } else {
                    descriptor = (uint)reader.ReadInt32();
                }

                // The flag byte ORs bits 16 and up, shifted down, with bit 0, then keeps the low 8
                // bits. For example, 0x00030001 gives 0x03 and 0x00020000 gives 0x02. Bit 0 tells
                // DecodeText to read two bytes per character.
                charFlags[c] = (byte)((descriptor >> 16) | (descriptor & 1));
            }

            if (cdr.Version >= 1200) {
                textLength = reader.ReadInt32();
            }

            remaining = reader.GetRemainingInSegment(startPosition, recordLength);
            // A length that is out of range throws only when load options exist and recovery is
            // Disabled; otherwise, including when options are null, it is clamped to the bytes
            // left in the record.
            if (textLength > remaining || textLength < 0) {
                if (cdr.GetLoadOptions() != null && cdr.GetLoadOptions().DataRecoveryMode == DataRecoveryMode.Disabled) {
                    throw new StreamReadException(StringTable.GetString(1522915487));
                }

                textLength = (int)remaining;
            }

            // The remaining byte count can itself be negative, so this keeps the buffer size
            // non-negative.
            if (textLength < 0) {
                textLength = 0;
            }

            var textBytes = new byte[textLength];
            reader.ReadInto(textBytes, 0, textLength);
            // The whole paragraph is decoded with the base style's charset; per-run charsets are
            // stored in styles but do not affect decoding.
            var blocks = DecodeText(textBytes, charFlags, baseStyle.Charset);
            // One byte follows each paragraph's text and is skipped.
            reader.GetStream().Seek(1, SeekOrigin.Current);
            // With zero or one frame, the whole paragraph goes to the first frame. If none exists,
            // one is created from firstFrameId and frameFlags with a zero origin.
            if (text.SegmentGroups.Count <= 1) {
                var collection = new CdrStyleCollection { Id = styleId, Styles = styles, Parent = blocks };
                if (text.SegmentGroups.Count == 0) {
                    var group = new ShapeSegmentGroup(firstFrameId, default(PointD), frameFlags);
                    text.AddSegmentGroup(group);
                }

                text.SegmentGroups[0].AddSegment(collection);
            } else {
                // A false result means the text overflowed the last frame; the rest of the record
                // is abandoned.
                if (!DistributeText(blocks, text, styles, styleId, ref position, ref frameIndex)) {
                    return;
                }
            }
        }
    }

    /// <summary>
    /// Flattens the blocks into one string, dropping per-block flags. FitText reports how many
    /// characters fit from the current position, and that prefix becomes a segment of the current
    /// frame. When text remains or position.Y reaches the frame's Origin.Y, it moves to the next
    /// frame with a reset position. It returns false when no next frame exists, and true once all
    /// text is placed.
    /// </summary>
    private bool DistributeText(BlockList blocks, CdrText text, CdrStyle[] styles, int styleId, ref PointD position, ref int frameIndex) {
        string current = blocks.ToString();
        string remaining = current;
        CdrStyle style = styles[0];
        // X restarts at 0 for every paragraph, while Y keeps the value the previous paragraph
        // left.
        position.X = 0;
        bool done = false;
        var frame = text.SegmentGroups[frameIndex];
        while (!done) {
            int fitted = CdrPathBuilder.FitText(remaining, style, frame.Origin, ref position);
            var collection = new CdrStyleCollection { Id = styleId, Styles = styles };
            var parts = new BlockList();
            // Math.Min keeps the prefix within range. For example, with current "Hello world" and
            // fitted 5, the segment is "Hello" and remaining becomes " world".
            parts.Add(new ResourceKey(current.Substring(0, Math.Min(fitted, current.Length)), 0));
            collection.Parent = parts;
            frame.AddSegment(collection);
            // Once remaining is empty it stays empty, so no further Substring call is made on it.
            if (remaining != string.Empty) {
                remaining = current.Substring(fitted);
            }

            // Moving on also happens when the text fit but Y has reached the frame limit, so the
            // next paragraph starts in a fresh frame.
            if (remaining.Length > 0 || position.Y >= frame.Origin.Y) {
                if (frameIndex + 1 < text.SegmentGroups.Count) {
                    frameIndex++;
                    current = remaining;
                    position = default(PointD);
                    frame = text.SegmentGroups[frameIndex];
                } else {
                    return false;
                }
            }
            done = remaining.Length == 0;
        }

        return true;
    }

    /// <summary>
    /// Reads the 1600-and-later layout. First it reads a frame list whose origins are present only
    /// when multiFrame is zero, then paragraphs whose styles come from text descriptions parsed by
    /// ReadStyleDescription, optionally with inline images. The text is registered only after every
    /// paragraph is read.
    /// </summary>
    private void ReadTextVersion16(CdrBinaryReader reader, CdrReader cdr, CdrText text) {
        int multiFrame = reader.ReadInt32();
        reader.GetStream().Seek(37, SeekOrigin.Current);
        int frameCount = reader.ReadInt32();
        // Declared outside the loop, so it holds the last frame's id, or 0 when no frames were
        // read, for the fallback group.
        int frameId = 0;
        for (int i = 0; i < frameCount; i++) {
            frameId = reader.ReadInt32();
            var frame = new ShapeSegmentGroup(frameId, new PointD(0, 0), 0);
            text.AddSegmentGroup(frame);
            reader.GetStream().Seek(48, SeekOrigin.Current);
            // A value of 1 means a 48-byte block follows, skipped as twelve 4-byte fields; any
            // other value means 8 bytes.
            if (reader.ReadInt32() == 1) {
                reader.GetStream().Seek(4, SeekOrigin.Current);
                reader.GetStream().Seek(4, SeekOrigin.Current);
                reader.GetStream().Seek(4, SeekOrigin.Current);
                reader.GetStream().Seek(4, SeekOrigin.Current);
                reader.GetStream().Seek(4, SeekOrigin.Current);
                reader.GetStream().Seek(4, SeekOrigin.Current);
                reader.GetStream().Seek(4, SeekOrigin.Current);
                reader.GetStream().Seek(4, SeekOrigin.Current);
                reader.GetStream().Seek(4, SeekOrigin.Current);
                reader.GetStream().Seek(4, SeekOrigin.Current);
                reader.GetStream().Seek(4, SeekOrigin.Current);
                reader.GetStream().Seek(4, SeekOrigin.Current);
            } else {
                reader.GetStream().Seek(8, SeekOrigin.Current);
            }

            if (multiFrame == 0) {
                reader.GetStream().Seek(4, SeekOrigin.Current);
                // In this layout Y is read before X; both are converted with ToPixels, and Y is
                // made non-negative.
                double y = Math.Abs(CdrConversion.ToPixels(reader.ReadLength(cdr.BitDepth)));
                reader.GetStream().Seek(4, SeekOrigin.Current);
                double x = CdrConversion.ToPixels(reader.ReadLength(cdr.BitDepth));
                frame.Origin = new PointD(x, y);
                // The trailing field length is used as-is above 1600 and doubled in exactly 1600.
                int skip = reader.ReadInt32();
                if (cdr.Version > 1600) {
                    reader.GetStream().Seek(skip, SeekOrigin.Current);
                } else {
                    reader.GetStream().Seek(skip * 2, SeekOrigin.Current);
                }
            }
        }

        // Unlike the 700–1599 path, the loop condition has no bytes-remaining test; the bounds
        // checks inside each paragraph stop it instead.
        int paragraphCount = reader.ReadInt32();
        var position = default(PointD);
        int frameIndex = 0;
        for (int paragraph = 0; paragraph < paragraphCount; paragraph++) {
            int styleId = reader.ReadInt32();
            reader.GetStream().Seek(1, SeekOrigin.Current);
            if (multiFrame != 0) {
                reader.GetStream().Seek(1, SeekOrigin.Current);
            }

            // Below 1700 the length is doubled, because ReadStyleDescription decodes two-byte
            // Unicode there. From 1700, a value of exactly 4 means 60 bytes are skipped and the
            // real length follows.
            int descriptionLength = reader.ReadInt32();
            if (cdr.Version < 1700) {
                descriptionLength *= 2;
            } else if (descriptionLength == 4) {
                reader.GetStream().Seek(60, SeekOrigin.Current);
                descriptionLength = reader.ReadInt32();
            }

            // The paragraph style is the document style updated by its description, and each run
            // starts from a copy of it.
            var paragraphStyle = GetStyle(styleId, cdr).Copy();
            ReadStyleDescription(reader, cdr, descriptionLength, paragraphStyle);
            // Reading the count as uint turns negatives into huge values. For example, -1 needs
            // 4294967295 × 8 bytes, fails the check, and returns without registering the text.
            uint styleCount = (uint)reader.ReadInt32();
            long remaining = reader.GetRemainingLength();
            long required = styleCount * 8L;
            if (required < 0 || remaining < required) {
                return;
            }

            var styles = new List<CdrStyle>();
            var images = new List<StreamSegment2>();
            // Each run takes at least 17 bytes: 2 skipped, then a kind and a flags short. The loop
            // stops early when less remains.
            for (int i = 0; i < styleCount && reader.GetRemainingLength() >= 17; i++) {
                styles.Add(paragraphStyle.Copy());
                reader.GetStream().Seek(2, SeekOrigin.Current);
                short styleKind = reader.ReadInt16();
                short styleFlags = reader.ReadInt16();
                // Flag bit 4 marks an embedded image. A value of 6 means a BMP header after 16
                // bytes, converted to a stream. A value of 22 means a length-prefixed chunk
                // rasterized into a temp stream. Both then skip a doubled trailing length.
                if ((styleFlags & 4) != 0) {
                    if (styleFlags == 0x06) {
                        reader.GetStream().Seek(16, SeekOrigin.Current);
                        var bitmap = new CdrBmp();
                        try {
                            CdrBitmapReader.ReadBmpHeader(reader, bitmap, false);
                            Stream imageStream = CdrConversion.CreateBitmapStream(bitmap, null, cdr.GetContext(), cdr.GetStreamContainers(), 1.0f);
                            imageStream.Position = 0L;
                            images.Add(new StreamSegment2(imageStream, bitmap.Width, bitmap.Height));
                        } finally {
                            bitmap.Dispose();
                        }
                    }

                    if (styleFlags == 22) {
                        reader.GetStream().Seek(2, SeekOrigin.Current);
                        int chunkLength = reader.ReadInt32();
                        try {
                            using (var chunk = reader.ReadChunk(chunkLength)) {
                                using (var source = CdrConversion.GetStream(chunk)) {
                                    var imageStream = new TempFileStream();
                                    try {
                                        Size size = CdrConversion.RasterizeAndMeasure(source, imageStream);
                                        imageStream.Position = 0L;
                                        images.Add(new StreamSegment2(imageStream, size.Width, size.Height));
                                    } catch {
                                        imageStream.Dispose();
                                        throw;
                                    }
                                }
                            }
                        } catch {
                        }
                    }

                    int skip = reader.ReadInt32();
                    skip *= 2;
                    reader.GetStream().Seek(skip, SeekOrigin.Current);
                } else if (styleKind == 0x3FFF && styleFlags == 17 && cdr.Version >= 2200) {
                    int blockLength = reader.ReadInt32();
                    reader.GetStream().Seek(blockLength, SeekOrigin.Current);
                }

                // A description follows for any nonzero kind or image run; kind 0x3FFF with flags
                // 14572 has 4 extra bytes in front of its length.
                if (styleKind != 0x0000 || (styleFlags & 4) != 0) {
                    if (styleKind == 0x3FFF && styleFlags == 14572) {
                        reader.GetStream().Seek(4, SeekOrigin.Current);
                    }

                    int length = reader.ReadInt32();
                    if (cdr.Version < 1700) {
                        length *= 2;
                    }

                    ReadStyleDescription(reader, cdr, length, styles[i]);
                }
            }

            // Descriptors here are always 8 bytes, so the count is clamped to remaining/8, then
            // raised to 0 if negative.
            int charCount = reader.ReadInt32();
            if (charCount > reader.GetRemainingLength() / 8) {
                charCount = (int)(reader.GetRemainingLength() / 8);
            }

            if (charCount < 0) {
                charCount = 0;
            }

            var charFlags = new byte[charCount];
            for (int c = 0; c < charCount; c++) {
                ulong descriptor = (uint)reader.ReadInt64();
                charFlags[c] = (byte)((descriptor >> 16) | (descriptor & 1));
            }

            int textLength = reader.ReadInt32();
            // An invalid or oversized text length drops the paragraph's text. The trailing byte is
            // not skipped then, and no segment is added.
            if (textLength >= 0 && reader.GetRemainingLength() >= textLength) {
                var textBytes = new byte[textLength];
                // A short read throws only when recovery is Disabled; otherwise the unread tail of
                // textBytes stays zero.
                if (reader.ReadInto(textBytes, 0, textBytes.Length) != textLength && cdr.LoadOptions != null && cdr.LoadOptions.DataRecoveryMode == DataRecoveryMode.Disabled) {
                    throw new StreamReadException(StringTable.GetString(1522915487));
                }

                reader.GetStream().Seek(1, SeekOrigin.Current);
                var blocks = DecodeText(textBytes, charFlags, paragraphStyle.Charset);
                // When images exist, the index of every block whose text starts with U+00A0 is
                // collected and stored next to the images.
                var imageIndices = new List<int>();
                if (images.Count > 0) {
                    for (int b = 0; b < blocks.Count; b++) {
                        if (!string.IsNullOrEmpty(blocks[b].GetName()) && blocks[b].GetName()[0] == 0x00A0) {
                            imageIndices.Add(b);
                        }
                    }
                }

                if (text.SegmentGroups.Count <= 1) {
                    // Images and their block indices are attached only on this single-frame path;
                    // DistributeText receives text and styles only.
                    var collection = new CdrStyleCollection { Id = styleId, Parent = blocks, Styles = styles.ToArray() };
                    collection.SetEntries(images);
                    collection.SetColorIndices(imageIndices);
                    if (text.SegmentGroups.Count == 0) {
                        var group = new ShapeSegmentGroup(frameId, default(PointD), 0);
                        text.AddSegmentGroup(group);
                    }

                    text.SegmentGroups[0].AddSegment(collection);
                } else {
                    // Here segments are tagged with paragraphStyle.Id, while the single-frame path
                    // uses the styleId read from the stream.
                    if (!DistributeText(blocks, text, styles.ToArray(), paragraphStyle.Id, ref position, ref frameIndex)) {
                        return;
                    }
                }
            }
        }

        // Reached only when no early return happened; the bounds failure and DistributeText
        // overflow both leave the text unregistered.
        cdr.Document.Texts.AddText(text);
    }

    /// <summary>
    /// Reads length bytes of a path-structured description into style. Below 1700 it decodes
    /// little-endian UTF-16, otherwise UTF-8. Each section present overrides font, outline, fill or
    /// alignment fields. Outline and Fill are created when null, so later sections can assign to
    /// them.
    /// </summary>
    private static void ReadStyleDescription(CdrBinaryReader reader, CdrReader cdr, int length, CdrStyle style) {
        if (length > reader.GetRemainingLength()) {
            length = (int)reader.GetRemainingLength();
            // When clamped below 1700, the length is kept even so the UTF-16 pairs stay whole; for
            // example, 7 bytes left becomes 6.
            if (cdr.Version < 1700 && (length & 1) != 0) {
                length--;
            }
        }

        if (length < 0) {
            length = 0;
        }

        var buffer = new byte[length];
        // If nothing is read, the style is returned untouched, without even the default outline or
        // fill.
        if (reader.ReadInto(buffer, 0, length) == 0) {
            return;
        }

        string description = cdr.Version >= 1700 ? Encoding.UTF8.GetString(buffer) : Encoding.Unicode.GetString(buffer);
        var parser = new NestedTextParser(description);
        if (style.OutLine == null) {
            style.OutLine = new CdrOutline();
        }

        if (style.Fill == null) {
            style.Fill = new CdrFill();
        }

        // Without the top-level path the method returns after only ensuring a non-null outline and
        // fill.
        if (!parser.HasPath(StringTable.GetString(1522916176))) {
            return;
        }

        if (parser.HasPath(StringTable.GetString(1522916160))) {
            style.FontName = parser.GetPathValue(StringTable.GetString(1522916158));
            style.Charset = (short)CdrConversion.ParseIntOrDefault(parser.GetPathValue(StringTable.GetString(1522916115)), 0);
            // The font size integer is divided by 254000.0 before ToPixels; for example, 2540000
            // gives 10.0 as the input to ToPixels. Missing or unparsable values give 0.
            style.FontSize = CdrConversion.ToPixels(CdrConversion.ParseIntOrDefault(parser.GetPathValue(StringTable.GetString(1522916337)), 0) / 254000.0);
            style.FontWeight = CdrConversion.ParseIntOrDefault(parser.GetPathValue(StringTable.GetString(1522916330)), 0);
            style.IsLinked = CdrConversion.ParseIntOrDefault(parser.GetPathValue(StringTable.GetString(1522916297)), 0) == 1L;
            style.IsLocked = CdrConversion.ParseIntOrDefault(parser.GetPathValue(StringTable.GetString(1522916268)), 0) == 1L;
        }

        string colorText = string.Empty;
        if (parser.HasPath(StringTable.GetString(1522916236))) {
            var outline = style.OutLine;
            outline.LineType = 0;
            // The line width uses the same 254000.0 divisor but, unlike font size, is not passed
            // through ToPixels.
            outline.LineWidth = CdrConversion.ParseIntOrDefault(parser.GetPathValue(StringTable.GetString(1522915940)), 0) / 254000.0;
            colorText = parser.GetPathValue(StringTable.GetString(1522915930));
            var color = ColorConverter4.ParseColor(colorText);
            // An unparsable color becomes a default CdrColor, so Color is never null before its
            // RGB value is computed.
            outline.Color = color ?? new CdrColor();
            outline.Color.RgbColorValue = ColorConverter4.ConvertColorToArgb(outline.Color, cdr.GetStreamContainers());
        }

        if (parser.HasPath(StringTable.GetString(1522915896))) {
            var fill = style.Fill;
            // Colors are read only for a nonzero fill type. A color that fails to parse stays null
            // and gets no RGB value.
            fill.FillType = (CdrFillType)(short)CdrConversion.ParseIntOrDefault(parser.GetPathValue(StringTable.GetString(1522915863)), 0);
            if ((short)fill.FillType != 0) {
                colorText = parser.GetPathValue(StringTable.GetString(1522915849));
                fill.Color1 = ColorConverter4.ParseColor(colorText);
                if (fill.Color1 != null) {
                    fill.Color1.RgbColorValue = ColorConverter4.ConvertColorToArgb(style.Fill.Color1, cdr.GetStreamContainers());
                }

                colorText = parser.GetPathValue(StringTable.GetString(1522916075));
                fill.Color2 = ColorConverter4.ParseColor(colorText);
                if (fill.Color2 != null) {
                    fill.Color2.RgbColorValue = ColorConverter4.ConvertColorToArgb(style.Fill.Color2, cdr.GetStreamContainers());
                }
            }
        }

        if (parser.HasPath(StringTable.GetString(1522916023))) {
            // Alignment defaults to 0 when the value is missing or unparsable.
            style.Align = CdrConversion.ParseIntOrDefault(parser.GetPathValue(StringTable.GetString(1522916009)), 0);
        }
    }

    /// <summary>
    /// Reads the 500–599 layout: 16-bit ids and counts, fixed-size style runs, and 8-byte character
    /// entries. All characters become one block decoded as UTF-8, in a single frame at the origin.
    /// </summary>
    private void ReadTextVersion5(CdrBinaryReader reader, CdrReader cdr, CdrText text) {
        reader.GetStream().Seek(4, SeekOrigin.Current);
        int frameId = reader.ReadInt16();
        reader.GetStream().Seek(4, SeekOrigin.Current);
        int styleId = reader.ReadInt16();
        int styleCount = reader.ReadInt16();
        // The count is clamped so that at least 34 bytes per run remain; a negative count becomes
        // 0.
        if (styleCount < 0) {
            styleCount = 0;
        } else if (styleCount > reader.GetRemainingLength() / 34) {
            styleCount = (int)(reader.GetRemainingLength() / 34);
        }

        var styles = new CdrStyle[styleCount];
        // Runs are stored at index 2*i, so the loop stops once 2*i reaches the array length. For
        // example, a count of 5 reads 3 runs into slots 0, 2 and 4, leaving the others null.
        for (int i = 0; i < styleCount && 2 * i < styles.Length && reader.GetRemainingLength() >= 34; i++) {
            // Each run starts from a fresh copy of the document style, not from a shared base.
            var style = GetStyle(styleId, cdr);
            byte flags = reader.ReadByteValue();
            reader.GetStream().Seek(1, SeekOrigin.Current);
            // Each optional field has a fixed-size slot that is skipped when its flag bit is
            // clear, so the run layout does not shift.
            if ((flags & 1) != 0) {
                short fontId = (short)reader.ReadByteValue();
                if (cdr.Document.Fonts.ContainsKey(fontId)) {
                    var font = cdr.Document.Fonts[fontId];
                    style.FontName = font.FontName;
                    style.Charset = font.Encoding;
                }

                short charset = (short)reader.ReadByteValue();
                if (charset != 0) {
                    style.Charset = charset;
                }
            } else {
                reader.GetStream().Seek(2, SeekOrigin.Current);
            }

            reader.GetStream().Seek(6, SeekOrigin.Current);
            if ((flags & 4) != 0) {
                style.FontSize = reader.ReadLength(cdr.BitDepth);
            } else {
                reader.GetStream().Seek(2, SeekOrigin.Current);
            }

            reader.GetStream().Seek(2, SeekOrigin.Current);
            if ((flags & 0x10) != 0) {
                int fillId = reader.ReadInt32();
                if (cdr.Document.Fills.ContainsKey(fillId)) {
                    var fill = cdr.Document.Fills[fillId];
                    style.Fill = fill;
                }
            } else {
                reader.GetStream().Seek(4, SeekOrigin.Current);
            }

            if ((flags & 0x20) != 0) {
                int outlineId = reader.ReadInt32();
                if (cdr.Document.OutLines.ContainsKey(outlineId)) {
                    var outline = cdr.Document.OutLines[outlineId];
                    style.OutLine = outline;
                }
            } else {
                reader.GetStream().Seek(4, SeekOrigin.Current);
            }

            reader.GetStream().Seek(14, SeekOrigin.Current);
            styles[2 * i] = style;
        }

        // Each character entry is 8 bytes: 4 skipped, the character byte, 1 skipped, and a short
        // whose value shifted right by 3 goes into charStyles.
        int charCount = reader.ReadInt16();
        if (charCount > reader.GetRemainingLength() / 8) {
            charCount = (int)(reader.GetRemainingLength() / 8);
        }

        if (charCount < 0) {
            charCount = 0;
        }

        var chars = new byte[charCount];
        var charStyles = new byte[charCount];
        for (int c = 0; c < charCount; c++) {
            reader.GetStream().Seek(4, SeekOrigin.Current);
            chars[c] = reader.ReadByteValue();
            reader.GetStream().Seek(1, SeekOrigin.Current);
            charStyles[c] = (byte)(reader.ReadInt16() >> 3);
        }

        // The bytes bypass DecodeText, so the whole text is one block with flag 0, regardless of
        // any style charset.
        string content = Encoding.UTF8.GetString(chars);
        var group = new ShapeSegmentGroup(frameId, new PointD(0.0, 0.0), 0);
        group.AddSegment(new CdrStyleCollection { Id = styleId, Parent = new BlockList { new ResourceKey(content, 0) }, Styles = styles });
        text.AddSegmentGroup(group);
        cdr.Document.Texts.AddText(text);
    }

    /// <summary>
    /// Reads the 600–699 layout. A frame header is followed by style runs of at least 58 bytes and
    /// 12-byte character entries. Like the 500–599 path, it stores runs at even indices and builds
    /// one frame at the origin.
    /// </summary>
    private void ReadTextVersion6(CdrBinaryReader reader, CdrReader cdr, CdrText text) {
        int frameMode = reader.ReadInt32();
        reader.GetStream().Seek(32, SeekOrigin.Current);
        int frameId = reader.ReadInt32();
        reader.GetStream().Seek(48, SeekOrigin.Current);
        reader.GetStream().Seek(4, SeekOrigin.Current);
        // A zero frame mode means 8 more header bytes before the style id.
        if (frameMode == 0) {
            reader.GetStream().Seek(8, SeekOrigin.Current);
        }

        int styleId = reader.ReadInt32();
        int styleCount = reader.ReadInt32();
        if (styleCount < 0) {
            styleCount = 0;
        } else if (styleCount > reader.GetRemainingLength() / 58) {
            styleCount = (int)(reader.GetRemainingLength() / 58);
        }

        var styles = new CdrStyle[styleCount];
        // As in the 500–599 reader, slot 2*i is written and the loop stops once 2*i reaches the
        // array length.
        for (int i = 0; i < styleCount && 2 * i < styles.Length && reader.GetRemainingLength() >= 58; i++) {
            var style = GetStyle(styleId, cdr);
            byte flags = reader.ReadByteValue();
            reader.GetStream().Seek(3, SeekOrigin.Current);
            if ((flags & 1) != 0) {
                short fontId = (short)reader.ReadInt16();
                if (cdr.Document.Fonts.ContainsKey(fontId)) {
                    var font = cdr.Document.Fonts[fontId];
                    style.FontName = font.FontName;
                    style.Charset = font.Encoding;
                }

                short charset = (short)reader.ReadByteValue();
                if (charset != 0) {
                    style.Charset = charset;
                }
            } else {
                reader.GetStream().Seek(4, SeekOrigin.Current);
            }

            reader.GetStream().Seek(4, SeekOrigin.Current);
            if ((flags & 4) != 0) {
                style.FontSize = reader.ReadLength(cdr.BitDepth);
            } else {
                reader.GetStream().Seek(4, SeekOrigin.Current);
            }

            // 44 bytes lie between the font size slot and the fill id; unlike the 500–599 layout,
            // fill and outline have no skipped slot when their bits are clear.
            reader.GetStream().Seek(44, SeekOrigin.Current);
            if ((flags & 0x10) != 0) {
                int fillId = reader.ReadInt32();
                if (cdr.Document.Fills.ContainsKey(fillId)) {
                    var fill = cdr.Document.Fills[fillId];
                    style.Fill = fill;
                }
            }

            if ((flags & 0x20) != 0) {
                int outlineId = reader.ReadInt32();
                if (cdr.Document.OutLines.ContainsKey(outlineId)) {
                    var outline = cdr.Document.OutLines[outlineId];
                    style.OutLine = outline;
                }
            }

            styles[2 * i] = style;
        }

        int charCount = reader.ReadInt32();
        if (charCount > reader.GetRemainingLength() / 12) {
            charCount = (int)(reader.GetRemainingLength() / 12);
        }

        if (charCount < 0) {
            charCount = 0;
        }

        var chars = new byte[charCount];
        var charStyles = new byte[charCount];
        for (int c = 0; c < charCount; c++) {
            reader.GetStream().Seek(4, SeekOrigin.Current);
            chars[c] = reader.ReadByteValue();
            reader.GetStream().Seek(5, SeekOrigin.Current);
            // Shifting left by one clears bit 0, so DecodeText decodes every run here with the
            // code page, never as two-byte Unicode. For example, style byte 0x05 becomes flag
            // 0x0A.
            charStyles[c] = (byte)(reader.ReadByteValue() << 1);
        }

        // The charset comes from the document style for styleId, not from any run.
        var blocks = DecodeText(chars, charStyles, GetStyle(styleId, cdr).Charset);
        var group = new ShapeSegmentGroup(frameId, new PointD(0.0, 0.0), 0);
        group.AddSegment(new CdrStyleCollection { Id = styleId, Parent = blocks, Styles = styles });
        text.AddSegmentGroup(group);
        cdr.Document.Texts.AddText(text);
    }

    /// <summary>
    /// Walks flags and data together, one flag per character, and starts a new block whenever the
    /// flag changes. Flag bit 0 makes a character take two bytes, decoded as little-endian UTF-16;
    /// otherwise it takes one byte, decoded with GetCodePageEncoding(charset). For example, flags
    /// [0,0,1] with data 41 42 43 00 and charset 0 give "AB" with flag 0, then "C" with flag 1.
    /// </summary>
    private BlockList DecodeText(byte[] data, byte[] flags, short charset) {
        byte currentFlag = 0;
        int flagIndex = 0;
        int dataIndex = 0;
        var pending = new List<byte>();
        var blocks = new BlockList();
        flagIndex = 0;
        dataIndex = 0;
        // Stops at whichever array runs out first, so extra flags or trailing bytes are ignored.
        while (flagIndex < flags.Length && dataIndex < data.Length) {
            if (flags[flagIndex] != currentFlag) {
                string part = string.Empty;
                // An empty pending buffer is not flushed, so a nonzero first flag does not produce
                // an empty leading block.
                if (pending.Count > 0) {
                    if ((currentFlag & 1) != 0) {
                        part += Encoding.Unicode.GetString(pending.ToArray());
                    } else {
                        part += GetCodePageEncoding(charset).GetString(pending.ToArray());
                    }

                    blocks.Add(new ResourceKey(part, currentFlag));
                    pending.Clear();
                }

                currentFlag = flags[flagIndex];
            }

            pending.Add(data[dataIndex++]);
            // The second byte is taken only if one is left, so odd-length data ends with a
            // one-byte two-byte-mode chunk.
            if ((currentFlag & 1) != 0 && dataIndex < data.Length) {
                pending.Add(data[dataIndex++]);
            }

            flagIndex++;
        }

        string last = string.Empty;
        if (pending.Count > 0) {
            if ((currentFlag & 1) != 0) {
                last += Encoding.Unicode.GetString(pending.ToArray());
            } else {
                last += GetCodePageEncoding(charset).GetString(pending.ToArray());
            }
        }

        // The final block is always added; empty input yields one block with empty text and flag
        // 0.
        blocks.Add(new ResourceKey(last, currentFlag));
        return blocks;
    }

    /// <summary>
    /// Returns a Copy of the document style for the id, or a new default CdrStyle when the id is
    /// unknown.
    /// </summary>
    private CdrStyle GetStyle(int styleId, CdrReader cdr) {
        if (cdr.Document.Styles.ContainsKey(styleId)) {
            return cdr.Document.Styles[styleId].Copy();
        }

        return new CdrStyle();
    }
}
