/*
 * Writes the font stream taken from source into the input stream. If source is an Accessor, the
 * stream is copied up to the first section-start marker and then a rebuilt section is inserted.
 * That section is built from the model's metadata, keeping only the glyph entries whose names
 * contain a key of font.aahu(). It is masked byte by byte and written as a segment with a length
 * prefix, and copying resumes at the trailer. For any other source, the stream is copied
 * unchanged. In both cases the BinaryWriter is disposed, which also closes the input stream.
 */
using System.IO;
using System.Text;

internal sealed class PayloadWriter : ContentHandlerFactory
{
    public PayloadWriter() : base()
    {
    }

    public override void GetPosition()
    {
        if (this.source is Accessor)
        {
            Accessor font = (Accessor)this.source;
            // Adds the entry keyed by the empty NamedToken only when aipb reports it absent, so it
            // is not added twice.
            if (!font.msg().aipb((EquatableKey)NamedToken.GetEmpty()))
                font.msg().aipa((EquatableKey)NamedToken.GetEmpty());

            var fontStream = this.source.mhi().arpc()[0].asog().lbd();
            byte[] fontData = null;
            var binReader = new BinaryReader(fontStream);
            using (binReader)
            {
                fontData = binReader.ReadBytes((int)fontStream.Length);
            }
            using (var outStream = new MemoryStream())
            {
                var writer = new BinaryWriter(this.input);
                using (writer)
                {
                    byte[] bytesSectionStart = Encoding.ASCII.GetBytes(StringTable.DecodeString(2109589035));
                    byte[] bytesBlockStart = Encoding.ASCII.GetBytes(StringTable.DecodeString(2109589059));
                    byte[] bytesLineEnd1 = Encoding.ASCII.GetBytes(StringTable.DecodeString(2109502555));
                    byte[] bytesLineEnd2 = Encoding.ASCII.GetBytes(StringTable.DecodeString(2109502531));
                    byte[] bytesBlockEnd1 = Encoding.ASCII.GetBytes(StringTable.DecodeString(2109589110));
                    byte[] bytesBlockEnd2 = Encoding.ASCII.GetBytes(StringTable.DecodeString(2109589110));
                    byte[] bytesGlyphStart = Encoding.ASCII.GetBytes(StringTable.DecodeString(2109493067));
                    byte[] bytesNameEnd1 = Encoding.ASCII.GetBytes(StringTable.DecodeString(2109589116));
                    byte[] bytesNameEnd2 = Encoding.ASCII.GetBytes(StringTable.DecodeString(2109589093));
                    byte[] bytesGlyphEnd1 = Encoding.ASCII.GetBytes(StringTable.DecodeString(2109588882));
                    byte[] bytesGlyphEnd2 = Encoding.ASCII.GetBytes(StringTable.DecodeString(2109588888));
                    byte[] bytesGlyphEnd3 = Encoding.ASCII.GetBytes(StringTable.DecodeString(2109588870));
                    byte[] bytesGlyphEnd4 = Encoding.ASCII.GetBytes(StringTable.DecodeString(2109588876));
                    byte[] bytesTrailer = Encoding.ASCII.GetBytes(StringTable.DecodeString(2109588922));
                    byte[] bytesSegmentStart = new byte[] { 0x80, 0x01 };

                    byte[] charStringData = new byte[65535];
                    byte[] metadata = ((ReportItemBase)font.msg()).GetModel().pby();
                    int position;
                    // Bytes are copied one at a time until a section-start marker matches. Only
                    // the first such section is rewritten, because the method returns after
                    // handling it.
                    for (position = 0; position < fontData.Length; position++)
                    {
                        writer.Write(fontData[position]);

                        if (position != fontData.Length - 1 && ByteTextHelper.MatchesAt(fontData, position, bytesSectionStart))
                        {
                            // The marker's first byte was already written, so only the rest is
                            // written here. For a 5-byte marker at position 10, byte 10 was
                            // written, bytes 11 to 14 are written now, and position becomes 15.
                            writer.Write(fontData, position + 1, bytesSectionStart.Length - 1);
                            position += bytesSectionStart.Length;
                            // Copies up to two line-end bytes that follow the marker.
                            for (int pass = 0; pass < 2; pass++)
                            {
                                if (ByteTextHelper.MatchesAt(fontData, position, bytesLineEnd1) || ByteTextHelper.MatchesAt(fontData, position, bytesLineEnd2))
                                {
                                    writer.Write(fontData[position]);
                                    position++;
                                }
                            }

                            // Disposing writer1 also closes outStream, but MemoryStream.ToArray
                            // still returns the written bytes afterwards.
                            using (BinaryWriter writer1 = new BinaryWriter(outStream))
                            {
                                for (int index = 0; index < metadata.Length; index++)
                                {
                                    // Bytes before the block-start marker are copied to the new
                                    // section unchanged.
                                    if (ByteTextHelper.MatchesAt(metadata, index, bytesBlockStart))
                                    {
                                        // Copies the block-start line up to its line end.
                                        for (; !ByteTextHelper.MatchesAt(metadata, index, bytesLineEnd1) && !ByteTextHelper.MatchesAt(metadata, index, bytesLineEnd2); index++)
                                        {
                                            writer1.Write(metadata[index]);
                                        }

                                        for (int step = 0; step < 2; step++)
                                        {
                                            if (ByteTextHelper.MatchesAt(metadata, index, bytesLineEnd1) || ByteTextHelper.MatchesAt(metadata, index, bytesLineEnd2))
                                            {
                                                writer1.Write(metadata[index]);
                                                index++;
                                            }
                                        }

                                        // Scans the block entry by entry. At the block-end marker,
                                        // the rest of the metadata is copied and the scan stops.
                                        while (index < metadata.Length)
                                        {
                                            StringBuilder stringBuilder = new StringBuilder();
                                            if (ByteTextHelper.MatchesAt(metadata, index, bytesBlockEnd1) || ByteTextHelper.MatchesAt(metadata, index, bytesBlockEnd2))
                                            {
                                                writer1.Write(metadata, index, metadata.Length - index);
                                                index += metadata.Length - index;
                                                break;
                                            }

                                            // A glyph entry is staged in charStringData, which is
                                            // reused for each entry because length restarts at
                                            // zero. It is written out only if its name passes
                                            // CheckDictionary.
                                            if (ByteTextHelper.MatchesAt(metadata, index, bytesGlyphStart))
                                            {
                                                int length = 0;
                                                // Collects the entry's name up to the name-end
                                                // marker. These bytes are always staged, but are
                                                // written only with the rest of a kept entry.
                                                for (; !ByteTextHelper.MatchesAt(metadata, index, bytesNameEnd1) && !ByteTextHelper.MatchesAt(metadata, index, bytesNameEnd2); index++)
                                                {
                                                    charStringData[length++] = metadata[index];
                                                    stringBuilder.Append((char)metadata[index]);
                                                }

                                                bool flag = CheckDictionary(stringBuilder.ToString(), font.aahu());
                                                for (; !ByteTextHelper.MatchesAt(metadata, index, bytesGlyphEnd1) && !ByteTextHelper.MatchesAt(metadata, index, bytesGlyphEnd2) && !ByteTextHelper.MatchesAt(metadata, index, bytesGlyphEnd3) && !ByteTextHelper.MatchesAt(metadata, index, bytesGlyphEnd4); index++)
                                                {
                                                    if (flag)
                                                    {
                                                        charStringData[length++] = metadata[index];
                                                    }
                                                }

                                                // Keeps the three bytes at the glyph-end match.
                                                // index then skips them whether the entry is kept or
                                                // not.
                                                if (flag)
                                                {
                                                    charStringData[length++] = metadata[index];
                                                    charStringData[length++] = metadata[index + 1];
                                                    charStringData[length++] = metadata[index + 2];
                                                }

                                                index += 3;
                                                for (int suffix = 0; suffix < 2; suffix++)
                                                {
                                                    if (ByteTextHelper.MatchesAt(metadata, index, bytesLineEnd1) || ByteTextHelper.MatchesAt(metadata, index, bytesLineEnd2))
                                                    {
                                                        if (flag)
                                                            charStringData[length++] = metadata[index];

                                                        index++;
                                                    }
                                                }

                                                if (flag)
                                                    writer1.Write(charStringData, 0, length);
                                            }
                                            else
                                            {
                                                // Bytes between entries that are neither a block end
                                                // nor a glyph start are dropped.
                                                index++;
                                            }
                                        }
                                    }
                                    else
                                    {
                                        writer1.Write(metadata[index]);
                                    }
                                }
                            }

                            // The rebuilt section is stored on font.qfz(), and each of its bytes
                            // is passed through map.zzz to form the bytes written below.
                            font.qfz().pby(outStream.ToArray());
                            PortConfig map = new PortConfig(default(PortConfig.ConfigMode));
                            var charDataMask = new byte[font.qfz().pby().Length];
                            for (var i = 0; i < font.qfz().pby().Length; i++)
                                charDataMask[i] = map.zzz(font.qfz().pby()[i]);

                            // Segment header: byte 0x80, type byte 0x02, then the length as four
                            // bytes, least significant first. A length of 0x012345 is written as
                            // 45 23 01 00.
                            writer.Write((byte)0x80);
                            writer.Write((byte)0x02);
                            writer.Write((byte)charDataMask.Length);
                            writer.Write((byte)(charDataMask.Length >> 8));
                            writer.Write((byte)(charDataMask.Length >> 16));
                            writer.Write((byte)(charDataMask.Length >> 24));

                            writer.Write(charDataMask);

                            // Skips the original section in the font data, up to the trailer
                            // marker or the last byte.
                            for (; position != fontData.Length - 1 && !ByteTextHelper.MatchesAt(fontData, position, bytesTrailer); position++)
                            {
                            }

                            // A segment header before the trailer is 2 marker bytes plus 4 length
                            // bytes, so stepping back 6 bytes keeps that header in the copied
                            // tail.
                            if (ByteTextHelper.MatchesAt(fontData, position - 6, bytesSegmentStart))
                                position -= 6;

                            writer.Write(fontData, position, fontData.Length - position);
                            return;
                        }
                    }
                }
            }
        }
        else
        {
            // Not an Accessor: the font stream is copied unchanged.
            var mainStream = this.source.mhi().arpc()[0].asog().lbd();
            byte[] fontData;
            BinaryReader binReader = new BinaryReader(mainStream);
            using (binReader)
            {
                fontData = binReader.ReadBytes((int)mainStream.Length);
            }
            BinaryWriter writer = new BinaryWriter(this.input);
            using (writer)
            {
                writer.Write(fontData);
            }
        }
    }

    /// <summary>
    /// Returns true when any key of family occurs in charName, using the culture-sensitive
    /// string.IndexOf. An empty key always matches, and an empty family never does.
    /// </summary>
    private static bool CheckDictionary(string charName, KeywordMap family)
    {
        foreach (string word in family.Keys)
        {
            if (charName.IndexOf(word) != -1)
                return true;
        }
        return false;
    }
}
