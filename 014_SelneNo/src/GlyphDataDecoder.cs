/// <summary>
/// Rebuilds glyph data from three byte streams into packed big-endian glyph records, an offset
/// table and summary bounds. The three streams are a main glyph stream, a stream of compressed push
/// values and a stream of instruction code. BuildBundle reads every glyph through ReadGlyphs, which
/// picks a reader from each glyph's leading signed count and requires all three streams to be used
/// up exactly. Instructions are rebuilt by turning decoded push values back into push opcodes and
/// appending code bytes. CreateBundle then packs the glyphs, padding each to four bytes, builds the
/// offsets and folds per-glyph bounds and metrics into the bundle.
/// </summary>
internal sealed class GlyphDataDecoder
{
    /// <summary>
    /// The raw arrays are kept alongside the readers because ReadSimpleGlyph copies bytes straight
    /// out of glyphData and ReadPushValues peeks into pushData at the push reader's position.
    /// </summary>
    byte[] glyphData;
    byte[] pushData;
    byte[] codeData;
    BigEndianReader4 glyphReader;
    BigEndianReader4 pushReader;
    BigEndianReader4 codeReader;
    public GlyphDataDecoder(
    byte[] glyphStream,
    byte[] pushStream,
    byte[] codeStream)
    {
        this.glyphData = glyphStream;
        this.pushData = pushStream;
        this.codeData = codeStream;
        // Each reader starts at position zero of its own stream, and the three positions advance
        // independently while glyphs are read.
        this.glyphReader = new BigEndianReader4(glyphStream);
        this.pushReader = new BigEndianReader4(pushStream);
        this.codeReader = new BigEndianReader4(codeStream);
    }
    /// <summary>
    /// Reads glyphCount glyphs in order; metrics is indexed by the same glyph numbers in
    /// CreateBundle.
    /// </summary>
    public GlyphDataDecoder.GlyphBundle BuildBundle(
    int glyphCount,
    WordTable metrics)
    {
        GlyphDataDecoder.GlyphBase[] glyphs = this.ReadGlyphs(glyphCount);
        uint totalSize = 0u;
        bool longOffsets = false;
        for (int i = 0; i < glyphCount; i++)
        {
            // Each size is rounded up to a multiple of four by (size + 3) & -4, so 13 becomes 16
            // and 16 stays 16. Short offsets store half the byte offset in 16 bits. Once the
            // running total divided by two passes 65535, that is at 131072 bytes or more, the long
            // form is chosen and the scan stops early.
            totalSize += (uint)(glyphs[i].GetSize() + 4 - 1 & -4);
            if (totalSize / 2u > 65535u)
            {
                longOffsets = true;
                break;
            }
        }
        return this.CreateBundle(glyphs, longOffsets, metrics);
    }
    GlyphDataDecoder.GlyphBundle CreateBundle(
    GlyphDataDecoder.GlyphBase[] glyphs,
    bool longOffsets,
    WordTable metrics)
    {
        GlyphDataDecoder.GlyphBundle bundle = new GlyphDataDecoder.GlyphBundle();
        bundle.PackedGlyphs = GlyphDataDecoder.PackGlyphs(glyphs);
        bundle.IsLongOffsets = longOffsets;
        bundle.Offsets = GlyphDataDecoder.BuildOffsets(longOffsets, glyphs);
        // The first glyph seeds every running extreme, so at least one glyph is expected; the loop
        // below starts at index 1 and only widens these values.
        GlyphDataDecoder.GlyphBase glyph = glyphs[0];
        bundle.MaxX = glyph.MaxX;
        bundle.MaxY = glyph.MaxY;
        bundle.MinX = glyph.MinX;
        bundle.MinY = glyph.MinY;
        bundle.MaxInstructionLength = (ushort)glyph.Instructions.Length;
        // Only SimpleGlyph carries ComponentCount, so the bundle keeps its default of zero until
        // some SimpleGlyph raises it.
        GlyphDataDecoder.SimpleGlyph simpleGlyph = glyph as GlyphDataDecoder.SimpleGlyph;
        if (simpleGlyph != null)
        {
            bundle.ComponentCount = simpleGlyph.ComponentCount;
        }
        short bearing = metrics.GetOffset(0);
        ushort advance = metrics.GetValue(0);
        // minAdvance is advance minus bearing minus glyph width, and maxBearing is bearing plus
        // width. For bearing 50, advance 600, MinX 10 and MaxX 510, the width is 500, so
        // minAdvance is 50 and maxBearing is 550. Both results are truncated to short.
        short minAdvance = (short)(advance - bearing - (glyph.MaxX - glyph.MinX));
        short maxBearing = (short)(bearing + (glyph.MaxX - glyph.MinX));
        bundle.MinBearing = bearing;
        bundle.MaxAdvance = advance;
        bundle.MinAdvance = minAdvance;
        bundle.MaxBearing = maxBearing;
        for (int i = 1; i < glyphs.Length; i++)
        {
            glyph = glyphs[i];
            if (glyph.MaxX > bundle.MaxX)
            {
                bundle.MaxX = glyph.MaxX;
            }
            if (glyph.MaxY > bundle.MaxY)
            {
                bundle.MaxY = glyph.MaxY;
            }
            if (glyph.MinX < bundle.MinX)
            {
                bundle.MinX = glyph.MinX;
            }
            if (glyph.MinY < bundle.MinY)
            {
                bundle.MinY = glyph.MinY;
            }
            if (bundle.MaxInstructionLength < glyph.Instructions.Length)
            {
                bundle.MaxInstructionLength = (ushort)glyph.Instructions.Length;
            }
            if (glyph is GlyphDataDecoder.SimpleGlyph && ((GlyphDataDecoder.SimpleGlyph)glyph).ComponentCount > bundle.ComponentCount)
            {
                bundle.ComponentCount = ((GlyphDataDecoder.SimpleGlyph)glyph).ComponentCount;
            }
            // Each later glyph yields the same two derived values. MinBearing and MinAdvance keep
            // the smallest seen, while MaxAdvance and MaxBearing keep the largest.
            bearing = metrics.GetOffset(i);
            advance = metrics.GetValue(i);
            minAdvance = (short)(advance - bearing - (glyph.MaxX - glyph.MinX));
            maxBearing = (short)(bearing + (glyph.MaxX - glyph.MinX));
            if (bearing < bundle.MinBearing)
            {
                bundle.MinBearing = bearing;
            }
            if (minAdvance < bundle.MinAdvance)
            {
                bundle.MinAdvance = minAdvance;
            }
            if (advance > bundle.MaxAdvance)
            {
                bundle.MaxAdvance = advance;
            }
            if (maxBearing > bundle.MaxBearing)
            {
                bundle.MaxBearing = maxBearing;
            }
        }
        return bundle;
    }
    /// <summary>
    /// Sizes the buffer from the same padded sizes that BuildOffsets uses, so each glyph starts
    /// exactly at the offset recorded for it.
    /// </summary>
    static byte[] PackGlyphs(
    GlyphDataDecoder.GlyphBase[] glyphs)
    {
        int totalSize = 0;
        foreach (GlyphDataDecoder.GlyphBase glyph in glyphs)
        {
            totalSize += glyph.GetSize() + 4 - 1 & -4;
        }
        byte[] buffer = new byte[totalSize];
        BigEndianWriter2 writer = new BigEndianWriter2(buffer);
        foreach (GlyphDataDecoder.GlyphBase entry in glyphs)
        {
            entry.WriteTo(writer);
            // After each glyph the writer skips its padding instead of writing it, and those bytes
            // stay zero from the new array; a 13-byte glyph is followed by 3 skipped bytes.
            int padding = (entry.GetSize() + 4 - 1 & -4) - entry.GetSize();
            writer.SetPosition(writer.GetPosition() + padding);
        }
        return buffer;
    }
    static byte[] BuildOffsets(
    bool longOffsets,
    GlyphDataDecoder.GlyphBase[] glyphs)
    {
        // Holds one entry per glyph plus a final one, two or four bytes each. The last entry is
        // the total padded size, so the length of glyph i is entry i+1 minus entry i.
        byte[] buffer = new byte[(glyphs.Length + 1) * (longOffsets ? 4 : 2)];
        BigEndianWriter2 writer = new BigEndianWriter2(buffer);
        uint offset = 0u;
        for (int i = 0; i <= glyphs.Length; i++)
        {
            if (longOffsets)
            {
                writer.WriteUInt32(offset);
            }
            else
            {
                // The short form stores offset / 2, and padding to four bytes keeps every offset
                // even, so no bit is lost. For padded sizes 16 and 20, the offsets 0, 16 and 36
                // are stored as 0, 8 and 18.
                writer.WriteUInt16((ushort)(offset / 2u));
            }
            // The increment after the final entry is zero, which keeps the index inside glyphs.
            offset += (uint)((i < glyphs.Length) ? (glyphs[i].GetSize() + 4 - 1 & -4) : 0);
        }
        return buffer;
    }
    GlyphDataDecoder.GlyphBase[] ReadGlyphs(
    int count)
    {
        GlyphDataDecoder.GlyphBase[] glyphs = new GlyphDataDecoder.GlyphBase[count];
        for (int i = 0; i < count; i++)
        {
            // A non-negative count sends the glyph to ReadCompoundGlyph and a negative one to
            // ReadSimpleGlyph. Both read from glyphReader and take any instruction bytes from the
            // push and code streams.
            short contourCount = this.glyphReader.ReadInt16();
            glyphs[i] = ((contourCount >= 0) ? ((GlyphDataDecoder.GlyphBase)this.ReadCompoundGlyph(contourCount)) : ((GlyphDataDecoder.GlyphBase)this.ReadSimpleGlyph()));
        }
        // Each of the three streams must be consumed exactly; leftover bytes in any of them throw
        // InvalidOperationException.
        if (this.glyphReader.GetPosition() != this.glyphReader.GetLength())
        {
            throw new System.InvalidOperationException(StringTable.GetString(1523053226));
        }
        if (this.pushReader.GetPosition() != this.pushReader.GetLength())
        {
            throw new System.InvalidOperationException(StringTable.GetString(1523051901));
        }
        if (this.codeReader.GetPosition() != this.codeReader.GetLength())
        {
            throw new System.InvalidOperationException(StringTable.GetString(1523051843));
        }
        // Rewinding all three positions lets the same streams be read again from the start.
        this.glyphReader.SetPosition(0);
        this.pushReader.SetPosition(0);
        this.codeReader.SetPosition(0);
        return glyphs;
    }
    /// <summary>
    /// Reads the four bounds, then walks a chain of variable-length records only to find where the
    /// chain ends; the raw record bytes are copied into Flags unchanged.
    /// </summary>
    GlyphDataDecoder.SimpleGlyph ReadSimpleGlyph()
    {
        GlyphDataDecoder.SimpleGlyph glyph = new GlyphDataDecoder.SimpleGlyph();
        glyph.MinX = this.glyphReader.ReadInt16();
        glyph.MinY = this.glyphReader.ReadInt16();
        glyph.MaxX = this.glyphReader.ReadInt16();
        glyph.MaxY = this.glyphReader.ReadInt16();
        int start = this.glyphReader.GetPosition();
        ushort flags;
        do
        {
            // ComponentCount counts the records in the chain, one per loop pass.
            glyph.ComponentCount += 1;
            flags = this.glyphReader.ReadUInt16();
            BigEndianReader4 reader = this.glyphReader;
            // Every record has a 16-bit flags word followed by a fixed 2-byte field; flag bit 1
            // then selects a 4-byte or a 2-byte argument pair.
            reader.SetPosition(reader.GetPosition() + 2);
            if ((flags & 1) == 1)
            {
                reader = this.glyphReader;
                reader.SetPosition(reader.GetPosition() + 4);
            }
            else
            {
                reader = this.glyphReader;
                reader.SetPosition(reader.GetPosition() + 2);
            }
            // At most one of bits 8, 64 and 128 adds its 2, 4 or 8 extra bytes, checked in that
            // order. In a do-while, continue still jumps to the loop condition, so bit 32 decides
            // whether another record follows.
            if ((flags & 8) == 8)
            {
                reader = this.glyphReader;
                reader.SetPosition(reader.GetPosition() + 2);
                continue;
            }
            if ((flags & 64) == 64)
            {
                reader = this.glyphReader;
                reader.SetPosition(reader.GetPosition() + 4);
                continue;
            }
            if ((flags & 128) == 128)
            {
                reader = this.glyphReader;
                reader.SetPosition(reader.GetPosition() + 8);
                continue;
            }
        } while ((flags & 32) == 32);
        // Flags receives the bytes from start to the current position: every record, but not the
        // bounds read before them.
        glyph.Flags = new byte[this.glyphReader.GetPosition() - start];
        System.Buffer.BlockCopy(this.glyphData, start, glyph.Flags, 0, glyph.Flags.Length);
        // Only bit 256 of the last record's flags decides whether instruction data follows.
        if ((flags & 256) == 256)
        {
            this.ReadInstructions(glyph);
        }
        return glyph;
    }
    GlyphDataDecoder.CompoundGlyph ReadCompoundGlyph(
    short contourCount)
    {
        // position accumulates the relative deltas into absolute coordinates. min and max start at
        // opposite extremes so that the first point replaces both.
        GlyphDataDecoder.PointDelta position = default(GlyphDataDecoder.PointDelta);
        GlyphDataDecoder.PointDelta min = default(GlyphDataDecoder.PointDelta);
        min.X = 32767;
        min.Y = 32767;
        GlyphDataDecoder.PointDelta max = default(GlyphDataDecoder.PointDelta);
        max.X = -32768;
        max.Y = -32768;
        bool hasBounds = false;
        // A count of 32767 signals that the real count and explicit bounds follow. hasBounds then
        // keeps the point loop from altering those bounds.
        if (contourCount == 32767)
        {
            contourCount = this.glyphReader.ReadInt16();
            min.X = this.glyphReader.ReadInt16();
            min.Y = this.glyphReader.ReadInt16();
            max.X = this.glyphReader.ReadInt16();
            max.Y = this.glyphReader.ReadInt16();
            hasBounds = true;
        }
        GlyphDataDecoder.CompoundGlyph glyph = new GlyphDataDecoder.CompoundGlyph();
        glyph.ContourCount = contourCount;
        glyph.ItemOffsets = new ushort[(int)contourCount];
        ushort pointCount = 0;
        for (int i = 0; i < (int)contourCount; i++)
        {
            // ItemOffsets holds running totals of points per contour, so counts 3 and 4 give 3 and
            // 7. The total is a ushort, so a sum above 65535 wraps.
            ushort contourPoints = GlyphDataDecoder.Read255UInt16(this.glyphReader);
            pointCount += contourPoints;
            glyph.ItemOffsets[i] = pointCount;
        }
        // When there is any contour or point, one flag byte and delta beyond the summed count are
        // read; contour counts 3 and 4 lead to 8 flags.
        if ((int)pointCount > 0 || (int)contourCount > 0)
        {
            pointCount += 1;
        }
        glyph.Flags = new byte[(int)pointCount];
        glyph.DeltaXs = new short[(int)pointCount];
        glyph.DeltaYs = new short[(int)pointCount];
        // All flag bytes sit before any delta bytes in glyphReader, so they are read in one pass
        // before the deltas are decoded.
        byte[] encodedFlags = new byte[(int)pointCount];
        for (int j = 0; j < (int)pointCount; j++)
        {
            encodedFlags[j] = this.glyphReader.ReadByte();
        }
        for (int k = 0; k < (int)pointCount; k++)
        {
            byte flag;
            // ReadPointDelta turns each encoded flag into a stored flag and reads that point's
            // delta bytes. The stored deltas stay relative; only position is summed, and only to
            // track bounds.
            GlyphDataDecoder.PointDelta delta = this.ReadPointDelta(encodedFlags[k], out flag);
            glyph.Flags[k] = flag;
            glyph.DeltaXs[k] = delta.X;
            glyph.DeltaYs[k] = delta.Y;
            position.X += delta.X;
            position.Y += delta.Y;
            if (!hasBounds)
            {
                if (min.X > position.X)
                {
                    min.X = position.X;
                }
                if (min.Y > position.Y)
                {
                    min.Y = position.Y;
                }
                if (max.X < position.X)
                {
                    max.X = position.X;
                }
                if (max.Y < position.Y)
                {
                    max.Y = position.Y;
                }
            }
        }
        glyph.MinX = min.X;
        glyph.MinY = min.Y;
        glyph.MaxX = max.X;
        glyph.MaxY = max.Y;
        // Only glyphs with at least one contour carry instruction data.
        if ((int)contourCount > 0)
        {
            this.ReadInstructions(glyph);
        }
        return glyph;
    }
    /// <summary>
    /// Both counts use the compact form read from glyphReader. When pushCount is above zero, that
    /// many values come from the push stream and are re-encoded as push opcodes, followed by
    /// codeSize bytes from the code stream. Otherwise the instructions are just the codeSize code
    /// bytes.
    /// </summary>
    void ReadInstructions(
    GlyphDataDecoder.GlyphBase glyph)
    {
        ushort pushCount = GlyphDataDecoder.Read255UInt16(this.glyphReader);
        ushort codeSize = GlyphDataDecoder.Read255UInt16(this.glyphReader);
        byte[] instructions;
        if ((int)pushCount > 0)
        {
            byte[] pushes = this.EncodePushes(this.ReadPushValues((int)pushCount));
            instructions = new byte[pushes.Length + (int)codeSize];
            int i;
            for (i = 0; i < pushes.Length; i++)
            {
                instructions[i] = pushes[i];
            }
            while (i < instructions.Length)
            {
                instructions[i] = this.codeReader.ReadByte();
                i++;
            }
        }
        else
        {
            instructions = new byte[(int)codeSize];
            for (int j = 0; j < (int)codeSize; j++)
            {
                instructions[j] = this.codeReader.ReadByte();
            }
        }
        glyph.Instructions = instructions;
    }
    /// <summary>
    /// Splits values into consecutive runs with EncodePushRun, which advances index itself, and
    /// joins their encoded bytes; an empty array gives an empty result.
    /// </summary>
    byte[] EncodePushes(
    short[] values)
    {
        int index = 0;
        System.Collections.Generic.List<byte> bytes = new System.Collections.Generic.List<byte>();
        while (index < values.Length)
        {
            bytes.AddRange(this.EncodePushRun(ref index, values));
        }
        return bytes.ToArray();
    }
    /// <summary>
    /// Takes the longest run of values that are all bytes (0..255) or all words, starting at index.
    /// A run of byte values stops at the first word value, and a run of word values stops at the
    /// first byte-range value. A run also stops after 255 values, the most its count byte holds.
    /// </summary>
    byte[] EncodePushRun(
    ref int index,
    short[] values)
    {
        bool isWords = false;
        int start = index;
        System.Collections.Generic.List<byte> bytes = new System.Collections.Generic.List<byte>(values.Length * 2);
        while (index < values.Length && index - start < 255)
        {
            if (!isWords)
            {
                // The first value fixes the run type. A word value ends a byte run unless it is
                // the first value, in which case it starts a word run. Example: 3, 300, 5 encode
                // as 176 3, then 184 1 44 (300 is 0x012C), then 176 5.
                if ((int)values[index] < 0 || (int)values[index] > 255)
                {
                    if (start != index)
                    {
                        break;
                    }
                    isWords = true;
                    GlyphDataDecoder.AppendValue(bytes, values[index]);
                }
                else
                {
                    GlyphDataDecoder.AppendValue(bytes, (byte)values[index]);
                }
            }
            else
            {
                if ((int)values[index] >= 0 && (int)values[index] <= 255)
                {
                    break;
                }
                GlyphDataDecoder.AppendValue(bytes, values[index]);
            }
            index++;
        }
        // runLength is always from 1 to 255, because the loop takes at least one value and stops
        // at 255.
        byte runLength = (byte)(index - start);
        byte opcode;
        if (isWords)
        {
            // Runs of 1 to 8 use the short opcode forms 176+n-1 or 184+n-1. Longer runs use 64 or
            // 65 followed by a count byte.
            opcode = ((runLength <= 8) ? (byte)(184 + runLength - 1) : (byte)65);
        }
        else
        {
            opcode = ((runLength <= 8) ? (byte)(176 + runLength - 1) : (byte)64);
        }
        // The opcode goes in front of the values, and for runs over 8 the count byte goes right
        // after it.
        bytes.Insert(0, opcode);
        if (runLength > 8)
        {
            bytes.Insert(1, runLength);
        }
        return bytes.ToArray();
    }
    static void AppendValue(
    System.Collections.Generic.List<byte> bytes,
    byte value)
    {
        bytes.Add(value);
    }
    /// <summary>
    /// Words are written high byte first, so -2 becomes 0xFF then 0xFE.
    /// </summary>
    static void AppendValue(
    System.Collections.Generic.List<byte> bytes,
    short value)
    {
        bytes.Add((byte)(value >> 8));
        bytes.Add((byte)value);
    }
    /// <summary>
    /// Peeks the next code in pushData at the reader's position without consuming it. Codes 251 and
    /// 252 are consumed here and expand into 3 or 5 values, repeating the value two slots back
    /// around newly read values. Any other code is left for Read255Int16 to read.
    /// </summary>
    short[] ReadPushValues(
    int count)
    {
        short[] values = new short[count];
        int index = 0;
        while (index < count)
        {
            byte code = this.pushData[this.pushReader.GetPosition()];
            if ((int)code == 251)
            {
                // Needs at least two earlier values. With 7 and 9 already read, code 251 followed
                // by an encoded 4 appends 7, 4, 7.
                short repeated = values[index - 2];
                BigEndianReader4 reader = this.pushReader;
                int position = reader.GetPosition();
                reader.SetPosition(position + 1);
                int slot = index;
                index = slot + 1;
                values[slot] = repeated;
                slot = index;
                index = slot + 1;
                values[slot] = GlyphDataDecoder.Read255Int16(this.pushReader);
                slot = index;
                index = slot + 1;
                values[slot] = repeated;
            }
            else if ((int)code == 252)
            {
                // Follows the same pattern with two new values: after 7 and 9, code 252 followed
                // by 4 and 5 appends 7, 4, 7, 5, 7.
                short repeated = values[index - 2];
                BigEndianReader4 reader = this.pushReader;
                int position = reader.GetPosition();
                reader.SetPosition(position + 1);
                int slot = index;
                index = slot + 1;
                values[slot] = repeated;
                slot = index;
                index = slot + 1;
                values[slot] = GlyphDataDecoder.Read255Int16(this.pushReader);
                slot = index;
                index = slot + 1;
                values[slot] = repeated;
                slot = index;
                index = slot + 1;
                values[slot] = GlyphDataDecoder.Read255Int16(this.pushReader);
                slot = index;
                index = slot + 1;
                values[slot] = repeated;
            }
            else
            {
                int slot = index;
                index = slot + 1;
                values[slot] = GlyphDataDecoder.Read255Int16(this.pushReader);
            }
        }
        return values;
    }
    /// <summary>
    /// The high bit of encoded picks the flag: clear gives flag 1 and set gives 0. The low seven
    /// bits select a BlockInfo, and Stage - 1 further bytes are read from glyphReader, high byte
    /// first, into bits.
    /// </summary>
    GlyphDataDecoder.PointDelta ReadPointDelta(
    byte encoded,
    out byte flag)
    {
        flag = 0;
        if ((encoded & 128) == 0)
        {
            flag |= 1;
        }
        BlockSizeTable2.BlockInfo info = BlockSizeTable2.GetBlockInfo((int)((sbyte)encoded & 127));
        byte extraBytes = (byte)(info.Stage - 1);
        int bits = 0;
        for (int i = 0; i < (int)extraBytes; i++)
        {
            bits <<= 8;
            bits |= (int)this.glyphReader.ReadByte();
        }
        // X is the top cqup bits of those bytes and Y the next Height bits. cqur and cqus are then
        // added to X and Y, and cqut and IsAlternate negate them. With one byte 0x3A, cqup 4 and
        // Height 4, X starts as 3 and Y as 10.
        int deltaX = bits >> extraBytes * 8 - info.cqup;
        deltaX &= (1 << info.cqup) - 1;
        int deltaY = bits >> extraBytes * 8 - info.cqup - info.Height;
        deltaY &= (1 << info.Height) - 1;
        deltaX += info.cqur;
        deltaY += info.cqus;
        if (info.cqut)
        {
            deltaX = -deltaX;
        }
        if (info.IsAlternate)
        {
            deltaY = -deltaY;
        }
        return new GlyphDataDecoder.PointDelta((short)deltaX, (short)deltaY);
    }
    /// <summary>
    /// Reads a compact unsigned value. Code 253 is followed by a 16-bit big-endian word, 255 by one
    /// byte added to 253, and 254 by one byte added to 506; any other byte is the value itself. So
    /// 255,10 gives 263, 254,10 gives 516 and 253,1,2 gives 258.
    /// </summary>
    static ushort Read255UInt16(
    BigEndianReader4 reader)
    {
        ushort value = 0;
        byte code = reader.ReadByte();
        if ((int)code == 253)
        {
            value = (ushort)reader.ReadByte();
            value <<= 8;
            value |= (ushort)reader.ReadByte();
        }
        else if ((int)code == 255)
        {
            value = (ushort)(reader.ReadByte() + 253);
        }
        else if ((int)code == 254)
        {
            value = (ushort)(reader.ReadByte() + 506);
        }
        else
        {
            value = (ushort)code;
        }
        return value;
    }
    /// <summary>
    /// Reads the signed form used for push values. Code 253 gives a 16-bit word taken as signed,
    /// and 250 negates what follows. Code 255 adds 250 to the next byte and 254 adds 500, so
    /// 250,255,10 gives -260 and 254,0 gives 500.
    /// </summary>
    static short Read255Int16(
    BigEndianReader4 reader)
    {
        byte code = reader.ReadByte();
        if ((int)code == 253)
        {
            ushort word = (ushort)reader.ReadByte();
            word <<= 8;
            word |= (ushort)reader.ReadByte();
            return (short)word;
        }
        sbyte sign = 1;
        if ((int)code == 250)
        {
            sign = -1;
            code = reader.ReadByte();
        }
        short result;
        if ((int)code == 255)
        {
            result = (short)((int)reader.ReadByte() + 250);
        }
        else if ((int)code == 254)
        {
            result = (short)((int)reader.ReadByte() + 500);
        }
        else
        {
            result = (short)code;
        }
        return (short)((int)result * (int)sign);
    }
    sealed class CompoundGlyph : GlyphDataDecoder.GlyphBase
    {
        public ushort[] ItemOffsets;
        public short[] DeltaXs;
        public short[] DeltaYs;
        public CompoundGlyph() { }
        /// <summary>
        /// Returns zero for a glyph with no contours, matching WriteTo, which then writes nothing,
        /// so BuildOffsets gives it an empty range. Otherwise the size is 10 header bytes, 2 per
        /// contour total, 2 for the instruction length, the instruction and flag bytes, and 2 bytes
        /// for every X and every Y delta.
        /// </summary>
        public override int GetSize()
        {
            if (this.ContourCount <= 0)
            {
                return 0;
            }
            return 10 + this.ItemOffsets.Length * 2 + 2 + this.Instructions.Length + this.Flags.Length + this.DeltaXs.Length * 2 + this.DeltaYs.Length * 2;
        }
        public override void WriteTo(BigEndianWriter2 writer)
        {
            if (this.ContourCount > 0)
            {
                writer.WriteInt16(this.ContourCount);
                writer.WriteInt16(this.MinX);
                writer.WriteInt16(this.MinY);
                writer.WriteInt16(this.MaxX);
                writer.WriteInt16(this.MaxY);
                for (int i = 0; i < this.ItemOffsets.Length; i++)
                {
                    writer.WriteUInt16(this.ItemOffsets[i]);
                }
                // The instruction length is written as a ushort, so it has to fit in 16 bits.
                writer.WriteUInt16((ushort)this.Instructions.Length);
                for (int j = 0; j < this.Instructions.Length; j++)
                {
                    writer.WriteByte(this.Instructions[j]);
                }
                for (int k = 0; k < this.Flags.Length; k++)
                {
                    writer.WriteByte(this.Flags[k]);
                }
                for (int l = 0; l < this.DeltaXs.Length; l++)
                {
                    writer.WriteInt16(this.DeltaXs[l]);
                }
                for (int m = 0; m < this.DeltaYs.Length; m++)
                {
                    writer.WriteInt16(this.DeltaYs[m]);
                }
            }
        }
    }
    sealed class PlaceholderGlyph
    {
        public PlaceholderGlyph() { }
    }
    struct PointDelta
    {
        public short X;
        public short Y;
        public PointDelta(
        short x,
        short y)
        {
            this.X = x;
            this.Y = y;
        }
    }
    sealed class SimpleGlyph : GlyphDataDecoder.GlyphBase
    {
        public ushort ComponentCount;
        public SimpleGlyph()
        {
            // WriteTo emits this -1 first, the negative count that routes a glyph to
            // ReadSimpleGlyph.
            this.ContourCount = -1;
        }
        public override void WriteTo(
        BigEndianWriter2 writer)
        {
            writer.WriteInt16(this.ContourCount);
            writer.WriteInt16(this.MinX);
            writer.WriteInt16(this.MinY);
            writer.WriteInt16(this.MaxX);
            writer.WriteInt16(this.MaxY);
            // Flags already holds the raw record bytes, so they are copied back as they are.
            for (int i = 0; i < this.Flags.Length; i++)
            {
                writer.WriteByte(this.Flags[i]);
            }
            writer.WriteUInt16((ushort)this.Instructions.Length);
            for (int j = 0; j < this.Instructions.Length; j++)
            {
                writer.WriteByte(this.Instructions[j]);
            }
        }
    }
    abstract class GlyphBase
    {
        /// <summary>
        /// This shared zero-length array keeps Instructions non-null, so GetSize and WriteTo work
        /// for glyphs that read no instructions.
        /// </summary>
        static byte[] EmptyInstructions = new byte[0];
        public short ContourCount;
        public short MinX;
        public short MinY;
        public short MaxX;
        public short MaxY;
        public byte[] Flags;
        public byte[] Instructions;
        public abstract void WriteTo(BigEndianWriter2 writer);
        protected GlyphBase()
        {
            this.Instructions = GlyphBase.EmptyInstructions;
        }
        public virtual int GetSize()
        {
            // Counts 10 header bytes (the count and four bounds), the flag bytes, 2 for the
            // instruction length and the instructions. SimpleGlyph uses this size, while
            // CompoundGlyph overrides it.
            return 10 + this.Flags.Length + 2 + this.Instructions.Length;
        }
    }
    internal sealed class GlyphBundle
    {
        public byte[] PackedGlyphs;
        public bool IsLongOffsets;
        /// <summary>
        /// Holds one entry per glyph plus one, two or four bytes each as IsLongOffsets says.
        /// </summary>
        public byte[] Offsets;
        public short MaxX;
        public short MaxY;
        public short MinX;
        public short MinY;
        public ushort MaxInstructionLength;
        public ushort ComponentCount;
        public short MinBearing;
        public short MinAdvance;
        public ushort MaxAdvance;
        public short MaxBearing;
        public GlyphBundle() { }
    }
    sealed class ReservedMarker
    {
        public ReservedMarker() { }
    }
}
