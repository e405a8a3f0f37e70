/*
 * Rebuilds TrueType glyf and loca tables from three input byte streams, read in step through a
 * TripleBufferHolder. The first stream carries glyph headers, contour end-point deltas, point
 * flags and coordinates. The second carries a run-coded list of short values, and the third raw
 * bytes. WriteFontTables reads glyphs until the first stream runs out, writes each into a growing
 * glyf buffer, and records where each glyph starts. Those offsets become loca, and
 * locations.bena() is passed to the font header. Counts from the input are checked against the
 * bytes left before anything is allocated, and malformed data throws InvalidDataException.
 */
using System.IO;

internal sealed class TrueTypeGlyphCodec
{
    internal static void WriteFontTables(ResourceArchive a, byte[] b, byte[] c, byte[] d, FontHeaderTable header)
    {
        using (MemoryStream stream = new MemoryStream(b))
        {
            using (MemoryStream stream2 = new MemoryStream(c))
            {
                using (MemoryStream stream3 = new MemoryStream(d))
                {
                    TripleBufferHolder style = new TripleBufferHolder(stream, stream2, stream3);
                    using (MemoryStream stream4 = new MemoryStream())
                    {
                        BigEndianWriter writer = new BigEndianWriter(stream4);
                        EntryTable locations = new EntryTable();
                        while (stream.Position < stream.Length)
                        {
                            // Each glyph's start offset is recorded before the glyph is written.
                            // The extra offset after the loop closes the last glyph, so loca has
                            // one more entry than there are glyphs.
                            locations.benb().vjo((int)stream4.Position);
                            ElementBase3 glyph = ReadAnyGlyph(style);
                            if (!glyph.bawn())
                            {
                                glyph.WriteBody(writer);
                            }
                            StreamUtils.SetPosition(stream4, 4);
                        }
                        locations.benb().vjo((int)stream4.Position);
                        locations.bemz();
                        header.SetShortOffsets(locations.bena());
                        a.AddTable("glyf", stream4.ToArray());
                        a.AddTable("loca", locations.ToByteArray());
                    }
                }
            }
        }
    }

    private static ElementBase3 ReadAnyGlyph(TripleBufferHolder a)
    {
        // Peeks at the contour count and steps back 2 bytes, so the chosen reader sees it again.
        // As in TrueType, a negative count marks a composite glyph.
        short num = a.GetFirstBuffer().ReadInt16Reversed();
        a.GetFirstBuffer().BaseStream.Position -= 2L;
        TripleBufferHolder style = a;
        if (num >= 0)
        {
            return ReadGlyphData(a);
        }
        else
        {
            return ReadCompositeGlyph(style);
        }
    }

    private static ElementBase3 ReadCompositeGlyph(TripleBufferHolder a)
    {
        // A composite header always carries the contour count and four more int16 values;
        // instructions follow only when the body says they do.
        short numberOfContours = a.GetFirstBuffer().ReadInt16Reversed();
        GlyphData glyph = new GlyphData();
        glyph.bawh = numberOfContours;
        glyph.bawi = a.GetFirstBuffer().ReadInt16Reversed();
        glyph.bawk = a.GetFirstBuffer().ReadInt16Reversed();
        glyph.bawj = a.GetFirstBuffer().ReadInt16Reversed();
        glyph.bawl = a.GetFirstBuffer().ReadInt16Reversed();
        glyph.ReadBody(a.GetFirstBuffer());
        if (glyph.HasInstructions)
        {
            glyph.instructions = ReadInstructions(a);
        }
        return glyph;
    }

    internal static ElementBase3 ReadGlyphData(TripleBufferHolder a)
    {
        short numberOfContours = a.GetFirstBuffer().ReadInt16Reversed();
        SimpleGlyph glyph = new SimpleGlyph();
        // 0x7fff means the real contour count and four more int16 values follow explicitly, and
        // the bounds are then not recomputed. Any other value is the contour count itself, and the
        // bounds are computed from the points.
        bool flag = numberOfContours == 0x7fff;
        if (flag)
        {
            glyph.bawh = a.GetFirstBuffer().ReadInt16Reversed();
            glyph.bawi = a.GetFirstBuffer().ReadInt16Reversed();
            glyph.bawk = a.GetFirstBuffer().ReadInt16Reversed();
            glyph.bawj = a.GetFirstBuffer().ReadInt16Reversed();
            glyph.bawl = a.GetFirstBuffer().ReadInt16Reversed();
        }
        else
        {
            glyph.bawh = numberOfContours;
        }
        if (!glyph.bawn())
        {
            IndexList endPoints = new IndexList((int)glyph.bawh);
            int lastPoint = 0;
            // End points are stored as deltas: 3 then 4 gives end points 3 and 7, so 8 points.
            for (int i = 0; i < glyph.bawh; i++)
            {
                lastPoint += PackedNumberReader.aeta(a.GetFirstBuffer());
                endPoints.vjo(lastPoint);
            }
            // One flag byte is read per point. If the sums overflow into a negative count,
            // EnsureAvailable rejects that too.
            int num4 = lastPoint + 1;
            EnsureAvailable(a.GetFirstBuffer().BaseStream, num4);
            byte[] payload = a.GetFirstBuffer().ReadBytes(num4);
            if (payload.Length < num4)
            {
                throw new InvalidDataException();
            }
            glyph.cexo = new TextCursor[num4];
            int x = 0;
            int y = 0;
            // Each point's deltas add up into absolute x and y, and endPoints.vjs(point) is passed
            // along with each point.
            for (int point = 0; point < num4; point++)
            {
                GlyphMetrics aNkd = GlyphMetrics.bvaw(a.GetFirstBuffer(), payload[point]);
                x += aNkd.bvat;
                y += aNkd.bvau;
                TextCursor nPoint = new TextCursor(aNkd.bvat, aNkd.bvau, x, y, aNkd.bvav, endPoints.vjs(point));
                glyph.cexo[point] = nPoint;
            }
            if (!flag)
            {
                glyph.ComputeBounds();
            }
            glyph.cexp = ReadInstructions(a);
        }
        return glyph;
    }

    internal static byte[] ReadInstructions(TripleBufferHolder a)
    {
        // The first count is how many short values to decode from the second buffer; the second is
        // how many raw bytes to copy from the third.
        int insCount = PackedNumberReader.aeta(a.GetFirstBuffer());
        int num2 = PackedNumberReader.aeta(a.GetFirstBuffer());
        using (MemoryStream stream = new MemoryStream())
        {
            BigEndianWriter writer = new BigEndianWriter(stream);
            short[] instructions = DecodeShortRuns(a.GetSecondBuffer(), insCount);
            // The decoded values are written back in RunLengthCodec's encoding, and the raw bytes
            // are appended after them.
            RunLengthCodec.EncodeRuns(writer, instructions);
            EnsureAvailable(a.GetThirdBuffer().BaseStream, num2);
            byte[] flags = a.GetThirdBuffer().ReadBytes(num2);
            writer.cfwh(flags, 0, flags.Length);
            return stream.ToArray();
        }
    }

    private static void EnsureAvailable(Stream a, long b)
    {
        if (b < 0 || b > a.Length - a.Position)
        {
            throw new InvalidDataException();
        }
    }

    internal static short[] DecodeShortRuns(BinaryStreamReader2 a, int b)
    {
        // Before allocating, rejects negative counts and counts above twice the bytes left: with
        // 10 bytes left, at most 20 values are allowed.
        if (b < 0 || (long)b > 2L * (a.BaseStream.Length - a.BaseStream.Position))
        {
            throw new InvalidDataException();
        }
        short[] buffer = new short[b];

        for (int i = 0; i < b;)
        {
            short num3;
            short num2 = a.ReadUInt8();
            // Code 251 writes the value from two slots back around one new value (A, x, A). It
            // needs two earlier values and room for three.
            if (num2 == 251)
            {
                if (i < 2 || i + 3 > b)
                {
                    throw new InvalidDataException();
                }
                short num5 = buffer[i - 2];
                buffer[i++] = num5;
                buffer[i++] = CompactShortCodec.ReadShort(a);
                buffer[i++] = num5;
            }
            else if (num2 == 252)
            {
                // Code 252 extends the pattern to A, x, A, y, A and needs room for five values.
                if (i < 2 || i + 5 > b)
                {
                    throw new InvalidDataException();
                }
                num3 = buffer[i - 2];
                buffer[i++] = num3;
                buffer[i++] = CompactShortCodec.ReadShort(a);
                buffer[i++] = num3;
                buffer[i++] = CompactShortCodec.ReadShort(a);
                buffer[i++] = num3;
            }
            else
            {
                // Any other byte is the start of a compact short, so the reader steps back one
                // byte and lets CompactShortCodec read it whole.
                a.BaseStream.Position--;
                buffer[i++] = CompactShortCodec.ReadShort(a);
            }
        }
        return buffer;
    }
}
