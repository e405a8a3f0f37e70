/*
 * Rebuilds glyph outline data and its offset table from three packed byte arrays. BuildGlyphTable
 * is the entry point: ReadGlyphs decodes glyphCount records, taking contour counts, boxes, point
 * flags, coordinate triplets and instruction headers from the first array, push values from the
 * second and instruction code bytes from the third. Each record's size is rounded up to a multiple
 * of four, and 32-bit offsets are chosen once halved offsets no longer fit 16 bits. BuildHeader
 * then serialises the records, writes the offset table and gathers bounds and metric extremes
 * across all glyphs.
 */
using System;
using System.Collections.Generic;

internal sealed class TableRebuilder
{
    /// <summary>
    /// Common layout of one output record: five 16-bit header values, raw bytes in flags, and
    /// instruction bytes. For a composite record, flags holds the copied component records; for a
    /// simple one, it holds one flag byte per point.
    /// </summary>
    private abstract class GlyphRecord
    {
        /// <summary>
        /// Shared zero-length default, so ComputeSize and WriteTo work for records that never reach
        /// ReadInstructions.
        /// </summary>
        private static byte[] EmptyInstructions = new byte[0];

        public short contourCount;
        public short xMin;
        public short yMin;
        public short xMax;
        public short yMax;
        public byte[] flags;
        public byte[] instructions;

        protected GlyphRecord()
        {
            instructions = EmptyInstructions;
        }

        /// <summary>
        /// Base size as used by composite records: 10 header bytes, the component bytes, a 2-byte
        /// instruction length and the instructions; flags must already be set.
        /// </summary>
        public virtual int ComputeSize()
        {
            return 10 + flags.Length + 2 + instructions.Length;
        }

        public abstract void WriteTo(ByteBufferWriter writer);
    }

    private sealed class SimpleGlyph : GlyphRecord
    {
        public ushort[] contourEnds;
        public short[] xCoords;
        public short[] yCoords;

        /// <summary>
        /// Counts every field WriteTo emits, with 2 bytes per contour end and per coordinate. A
        /// record with no contours reports 0, so it takes no space and its offset entry equals the
        /// next one.
        /// </summary>
        public override int ComputeSize()
        {
            if (contourCount <= 0)
            {
                return 0;
            }

            return 10 + contourEnds.Length * 2 + 2 + instructions.Length + flags.Length + xCoords.Length * 2 + yCoords.Length * 2;
        }

        public override void WriteTo(ByteBufferWriter writer)
        {
            if (contourCount <= 0)
            {
                return;
            }

            writer.WriteInt16(contourCount);
            writer.WriteInt16(xMin);
            writer.WriteInt16(yMin);
            writer.WriteInt16(xMax);
            writer.WriteInt16(yMax);
            for (var num = 0; num < contourEnds.Length; num++)
            {
                writer.WriteUInt16((ushort)contourEnds[num]);
            }

            writer.WriteUInt16((ushort)instructions.Length);
            for (var num2 = 0; num2 < instructions.Length; num2++)
            {
                writer.WriteByte(instructions[num2]);
            }

            for (var num3 = 0; num3 < flags.Length; num3++)
            {
                writer.WriteByte(flags[num3]);
            }

            for (var num4 = 0; num4 < xCoords.Length; num4++)
            {
                writer.WriteInt16(xCoords[num4]);
            }

            for (var num5 = 0; num5 < yCoords.Length; num5++)
            {
                writer.WriteInt16(yCoords[num5]);
            }
        }
    }

    private sealed class CompositeGlyph : GlyphRecord
    {
        public ushort componentCount;

        public CompositeGlyph()
        {
            // A negative contour count is written as the record's first value; ReadGlyphs picks
            // this type for any negative leading value.
            contourCount = -1;
        }

        /// <summary>
        /// Unlike SimpleGlyph, this always writes the instruction length, even when it is 0, and
        /// the base ComputeSize counts those 2 bytes.
        /// </summary>
        public override void WriteTo(ByteBufferWriter writer)
        {
            writer.WriteInt16(contourCount);
            writer.WriteInt16(xMin);
            writer.WriteInt16(yMin);
            writer.WriteInt16(xMax);
            writer.WriteInt16(yMax);
            for (var num = 0; num < flags.Length; num++)
            {
                writer.WriteByte((byte)flags[num]);
            }

            writer.WriteUInt16((ushort)instructions.Length);
            for (var num2 = 0; num2 < instructions.Length; num2++)
            {
                writer.WriteByte((byte)instructions[num2]);
            }
        }
    }

    private struct GlyphPoint
    {
        public short X;
        public short Y;

        public GlyphPoint(short x, short y)
        {
            X = x;
            Y = y;
        }
    }

    /// <summary>
    /// Result of BuildGlyphTable: the rebuilt glyph bytes, the offset table and its entry width,
    /// and extremes across all glyphs of bounds, instruction length, component count and horizontal
    /// metrics.
    /// </summary>
    internal sealed class GlyphHeader
    {
        public byte[] glyphData;
        public bool useLongOffsets;
        public byte[] locaData;
        public short maxX;
        public short maxY;
        public short minX;
        public short minY;
        public ushort maxInstructionLength;
        public ushort maxComponents;
        public short minLeftSideBearing;
        public short minRightSideBearing;
        public ushort maxAdvance;
        public short maxRightExtent;
    }

    private byte[] glyfTable;

    private byte[] locaTable;

    private byte[] hmtxTable;

    /// <summary>
    /// Each reader must walk its whole array during ReadGlyphs; their positions are also used
    /// directly as indices into glyfTable and locaTable.
    /// </summary>
    private BigEndianReader glyfReader;

    private BigEndianReader locaReader;

    private BigEndianReader hmtxReader;

    public TableRebuilder(byte[] glyfTable, byte[] locaTable, byte[] hmtxTable)
    {
        this.glyfTable = glyfTable;
        this.locaTable = locaTable;
        this.hmtxTable = hmtxTable;
        glyfReader = new BigEndianReader(glyfTable);
        locaReader = new BigEndianReader(locaTable);
        hmtxReader = new BigEndianReader(hmtxTable);
    }

    /// <summary>
    /// Chooses the offset width before building. Padded sizes summing to 131072 give 131072 / 2 =
    /// 65536, beyond a 16-bit entry, so long offsets are used; the loop stops at the first such
    /// total.
    /// </summary>
    public GlyphHeader BuildGlyphTable(int glyphCount, WordTable metrics)
    {
        GlyphRecord[] array = ReadGlyphs(glyphCount);
        uint num = 0u;
        var flag = false;
        for (var i = 0; i < glyphCount; i++)
        {
            // Adding 3 and masking with -4 rounds up to a multiple of four, since + binds tighter
            // than &; 37 becomes 40 and 40 stays 40.
            num += (uint)(array[i].ComputeSize() + 4 - 1 & -4);

            if (num / 2u > 65535u)
            {
                flag = true;
                break;
            }
        }

        return BuildHeader(array, flag, metrics);
    }

    private GlyphHeader BuildHeader(GlyphRecord[] glyphs, bool useLongOffsets, WordTable metrics)
    {
        // Glyph 0 seeds every maximum and minimum, so at least one record is required; an empty
        // array throws here.
        GlyphRecord glyph = glyphs[0];
        var header = new GlyphHeader();
        header.glyphData = BuildGlyphData(glyphs);
        header.useLongOffsets = useLongOffsets;
        header.locaData = BuildLocaData(useLongOffsets, glyphs);
        header.maxX = glyph.xMax;
        header.maxY = glyph.yMax;
        header.minX = glyph.xMin;
        header.minY = glyph.yMin;
        header.maxInstructionLength = (ushort)glyph.instructions.Length;
        // maxComponents stays 0 unless some glyph is composite.
        if (glyph is CompositeGlyph)
        {
            header.maxComponents = ((CompositeGlyph)glyph).componentCount;
        }

        // metrics supplies a signed left side bearing and an unsigned advance width per glyph
        // index. Advance 600, bearing 50, xMin 50 and xMax 500 give a right bearing of 600 - 50 -
        // 450 = 100 and an extent of 50 + 450 = 500.
        var leftSideBearing = metrics.GetSignedWord(0);
        var advanceWidth = metrics.GetWord(0);
        var rightSideBearing = (short)(advanceWidth - leftSideBearing - (glyph.xMax - glyph.xMin));
        var extent = (short)(leftSideBearing + (glyph.xMax - glyph.xMin));
        header.minLeftSideBearing = leftSideBearing;
        header.maxAdvance = advanceWidth;
        header.minRightSideBearing = rightSideBearing;
        header.maxRightExtent = extent;
        for (var i = 1; i < glyphs.Length; i++)
        {
            glyph = glyphs[i];
            // A simple glyph with no points and no explicit box keeps xMin 32767 and xMax -32768
            // from ReadSimpleGlyph, so it never wins these comparisons.
            if (glyph.xMax > header.maxX)
            {
                header.maxX = glyph.xMax;
            }

            if (glyph.yMax > header.maxY)
            {
                header.maxY = glyph.yMax;
            }

            if (glyph.xMin < header.minX)
            {
                header.minX = glyph.xMin;
            }

            if (glyph.yMin < header.minY)
            {
                header.minY = glyph.yMin;
            }

            if (header.maxInstructionLength < glyph.instructions.Length)
            {
                header.maxInstructionLength = (ushort)glyph.instructions.Length;
            }

            if (glyph is CompositeGlyph && ((CompositeGlyph)glyph).componentCount > header.maxComponents)
            {
                header.maxComponents = ((CompositeGlyph)glyph).componentCount;
            }

            leftSideBearing = metrics.GetSignedWord(i);
            advanceWidth = metrics.GetWord(i);
            var currentRightSideBearing = (short)(advanceWidth - leftSideBearing - (glyph.xMax - glyph.xMin));
            var currentExtent = (short)(leftSideBearing + (glyph.xMax - glyph.xMin));
            if (leftSideBearing < header.minLeftSideBearing)
            {
                header.minLeftSideBearing = leftSideBearing;
            }

            if (currentRightSideBearing < header.minRightSideBearing)
            {
                header.minRightSideBearing = currentRightSideBearing;
            }

            if (advanceWidth > header.maxAdvance)
            {
                header.maxAdvance = advanceWidth;
            }

            if (currentExtent > header.maxRightExtent)
            {
                header.maxRightExtent = currentExtent;
            }
        }

        return header;
    }

    /// <summary>
    /// Sizes the buffer from the padded lengths, writes each record, then skips its padding, which
    /// keeps the zeros of the new array.
    /// </summary>
    private static byte[] BuildGlyphData(GlyphRecord[] array)
    {
        var num = 0;
        for (var i = 0; i < array.Length; i++)
        {
            num += array[i].ComputeSize() + 4 - 1 & -4;
        }

        var array2 = new byte[num];
        var writer = new ByteBufferWriter(array2);
        for (var j = 0; j < array.Length; j++)
        {
            array[j].WriteTo(writer);
            // Padding is the padded size minus the real size, 0 to 3 bytes; 37 gives 3.
            var num2 = (array[j].ComputeSize() + 4 - 1 & -4) - array[j].ComputeSize();
            writer.SetPosition(writer.GetPosition() + num2);
        }

        return array2;
    }

    /// <summary>
    /// Writes one entry per glyph plus a final one holding the total length, each entry being the
    /// running sum of padded sizes before that glyph. Short entries store the offset halved, which
    /// is exact because every offset is a multiple of four. Padded sizes 12, 0 and 40 give 0, 12,
    /// 12, 52, or 0, 6, 6, 26 in short form.
    /// </summary>
    private static byte[] BuildLocaData(bool useLongOffsets, GlyphRecord[] array)
    {
        var array2 = new byte[(array.Length + 1) * (useLongOffsets ? 4 : 2)];
        var writer = new ByteBufferWriter(array2);
        var num = 0u;
        for (var i = 0; i <= array.Length; i++)
        {
            if (useLongOffsets)
            {
                writer.WriteUInt32(num);
            }
            else
            {
                writer.WriteUInt16((ushort)(num / 2u));
            }

            num += (uint)(i < array.Length ? (array[i].ComputeSize() + 4 - 1 & -4) : 0);
        }

        return array2;
    }

    /// <summary>
    /// The leading signed 16-bit value of each record picks its kind: zero or more is a simple
    /// glyph with that contour count, and a negative value marks a composite. After all records,
    /// each of the three readers must sit exactly at its end, or the input is rejected.
    /// </summary>
    private GlyphRecord[] ReadGlyphs(int glyphCount)
    {
        var array = new GlyphRecord[glyphCount];
        for (var i = 0; i < glyphCount; i++)
        {
            var num = glyfReader.ReadInt16();
            array[i] = (num >= 0) ? ReadSimpleGlyph(num) : ReadCompositeGlyph();
        }

        if (glyfReader.GetPosition() != glyfReader.GetLength())
        {
            throw new InvalidOperationException(
                $"Table structure gets corrupted. glyf.Length = ({glyfReader.GetPosition()};  glyf.std.Length = {glyfReader.GetLength()})");
        }

        if (locaReader.GetPosition() != locaReader.GetLength())
        {
            throw new InvalidOperationException(
                $"Table structure gets corrupted. loca.Length = ({locaReader.GetPosition()};  loca.std.Length = {locaReader.GetLength()})");
        }

        if (hmtxReader.GetPosition() != hmtxReader.GetLength())
        {
            throw new InvalidOperationException(
                $"Table structure gets corrupted. hmtx.Length = ({hmtxReader.GetPosition()};  hmtx.std.Length = {hmtxReader.GetLength()})");
        }

        // Rewinding all three readers lets a later BuildGlyphTable call decode the same arrays
        // again.
        glyfReader.SetPosition(0);
        locaReader.SetPosition(0);
        hmtxReader.SetPosition(0);
        return array;
    }

    private CompositeGlyph ReadCompositeGlyph()
    {
        var glyph = new CompositeGlyph();
        glyph.xMin = glyfReader.ReadInt16();
        glyph.yMin = glyfReader.ReadInt16();
        glyph.xMax = glyfReader.ReadInt16();
        glyph.yMax = glyfReader.ReadInt16();
        // Component records are skipped, not parsed. Each has a 2-byte flag word and a 2-byte
        // glyph index, then 4 argument bytes if bit 1 is set, else 2, then 2, 4 or 8 more bytes if
        // bit 8, 0x40 or 0x80 is set, checked in that order. Bit 0x20 means another record
        // follows.
        var currentOffset = glyfReader.GetPosition();
        ushort componentFlags;
        do
        {
            glyph.componentCount += 1;
            componentFlags = glyfReader.ReadUInt16();
            glyfReader.SetPosition(glyfReader.GetPosition() + 2);
            if ((componentFlags & 1) == 1)
            {
                glyfReader.SetPosition(glyfReader.GetPosition() + 4);
            }
            else
            {
                glyfReader.SetPosition(glyfReader.GetPosition() + 2);
            }

            if ((componentFlags & 8) == 8)
            {
                glyfReader.SetPosition(glyfReader.GetPosition() + 2);
            }
            else if ((componentFlags & 0x40) == 64)
            {
                glyfReader.SetPosition(glyfReader.GetPosition() + 4);
            }
            else if ((componentFlags & 0x80) == 128)
            {
                glyfReader.SetPosition(glyfReader.GetPosition() + 8);
            }
        } while ((componentFlags & 0x20) == 32);

        glyph.flags = new byte[glyfReader.GetPosition() - currentOffset];
        // The reader position serves as an offset into glyfTable, so the copied bytes are exactly
        // the component records just skipped.
        Buffer.BlockCopy(glyfTable, currentOffset, glyph.flags, 0, glyph.flags.Length);
        // componentFlags holds the last record's flags after the loop, so only that record decides
        // whether instructions follow.
        if ((componentFlags & 0x100) == 256)
        {
            ReadInstructions(glyph);
        }

        return glyph;
    }

    private SimpleGlyph ReadSimpleGlyph(short contourCount)
    {
        // Bounds start at the opposite extremes, so the first point replaces them.
        var min = default(GlyphPoint);
        min.X = 32767; //xmin
        min.Y = 32767;  //yMin
        var max = default(GlyphPoint);
        max.X = -32768;//xMax
        max.Y = -32768;// yMax
        var hasBounds = false;
        // A contour count of 32767 is a marker: the real count follows, then an explicit box that
        // replaces the one computed from the points.
        if (contourCount == 32767)
        {
            contourCount = glyfReader.ReadInt16();
            min.X = glyfReader.ReadInt16();
            min.Y = glyfReader.ReadInt16();
            max.X = glyfReader.ReadInt16();
            max.Y = glyfReader.ReadInt16();
            hasBounds = true;
        }

        var glyph = new SimpleGlyph();
        glyph.contourCount = contourCount;
        glyph.contourEnds = new ushort[contourCount];
        ushort pointCount = 0;
        // Each contour's value is added to a running total stored in contourEnds, and the int sum
        // is checked before it is narrowed to ushort; values 3 and 4 store 3 and 7.
        for (var num = 0; num < contourCount; num++)
        {
            var pointsInContour = Read255UShort(glyfReader);
            var total = pointCount + pointsInContour;
            if (total > ushort.MaxValue)
            {
                throw new InvalidOperationException("Table structure gets corrupted. Point count exceeds the glyph limit.");
            }

            pointCount = (ushort)total;
            glyph.contourEnds[num] = pointCount;
        }

        // One point is added to the total whenever there are contours or points, and the check
        // before it keeps 65535 from wrapping to 0; with values 3 and 4 the glyph reads 8 points.
        if (pointCount > 0 || contourCount > 0)
        {
            if (pointCount == ushort.MaxValue)
            {
                throw new InvalidOperationException("Table structure gets corrupted. Point count exceeds the glyph limit.");
            }

            pointCount += 1;
        }

        glyph.flags = new byte[(int)pointCount];
        glyph.xCoords = new short[(int)pointCount];
        glyph.yCoords = new short[(int)pointCount];
        // All flag bytes come first in the stream, followed by each point's triplet data, so the
        // flags are buffered before any triplet is decoded.
        var array = new byte[(int)pointCount];
        for (var num2 = 0; num2 < pointCount; num2++)
        {
            array[num2] = glyfReader.ReadByte();
        }

        var current = default(GlyphPoint);
        for (var num3 = 0; num3 < pointCount; num3++)
        {
            byte pointFlag;
            var delta = DecodeTriplet(array[num3], out pointFlag);
            glyph.flags[num3] = pointFlag;
            glyph.xCoords[num3] = delta.X;
            glyph.yCoords[num3] = delta.Y;
            // Stored coordinates stay as deltas; only the running absolute position feeds the
            // computed box.
            current.X += delta.X;
            current.Y += delta.Y;
            if (!hasBounds)
            {
                if (min.X > current.X)
                {
                    min.X = current.X;
                }

                if (min.Y > current.Y)
                {
                    min.Y = current.Y;
                }

                if (max.X < current.X)
                {
                    max.X = current.X;
                }

                if (max.Y < current.Y)
                {
                    max.Y = current.Y;
                }
            }
        }

        glyph.xMin = min.X;
        glyph.yMin = min.Y;
        glyph.xMax = max.X;
        glyph.yMax = max.Y;
        // Records with no contours read no instruction header.
        if (contourCount > 0)
        {
            ReadInstructions(glyph);
        }

        return glyph;
    }

    /// <summary>
    /// Both counts come from the first stream. Decoded push values are turned back into push bytes
    /// and placed before codeSize raw bytes taken from the third stream; pushCount 1 with value 5
    /// and codeSize 3 give 2 push bytes plus 3 code bytes.
    /// </summary>
    private void ReadInstructions(GlyphRecord glyph)
    {
        var pushCount = Read255UShort(glyfReader);
        var codeSize = Read255UShort(glyfReader);
        byte[] array;
        if (pushCount > 0)
        {
            var array2 = EncodePushData(ReadPushValues(pushCount));
            array = new byte[array2.Length + codeSize];
            var array3 = array2;
            var i = 0;
            for (; i < array3.Length; i++)
            {
                array[i] = array3[i];
            }

            for (; i < array.Length; i++)
            {
                array[i] = hmtxReader.ReadByte();
            }
        }
        else
        {
            array = new byte[codeSize];
            for (var j = 0; j < codeSize; j++)
            {
                array[j] = hmtxReader.ReadByte();
            }
        }

        glyph.instructions = array;
    }

    private byte[] EncodePushData(short[] array)
    {
        var num = 0;
        var list = new List<byte>();
        // EncodePushRun always consumes at least one value, so this loop ends.
        while (num < array.Length)
        {
            list.AddRange(EncodePushRun(ref num, array));
        }

        return list.ToArray();
    }

    /// <summary>
    /// Encodes one run. Values in 0..255 become bytes and others become 16-bit words; the run ends
    /// when the kind changes or after 255 values, the most its count byte can hold.
    /// </summary>
    private byte[] EncodePushRun(ref int index, short[] array)
    {
        // Turns true when the run's first value needs a word, and never switches back within that
        // run.
        var flag = false;
        var num = index;
        var list = new List<byte>(array.Length * 2);
        while (index < array.Length && index - num < 255)
        {
            if (!flag)
            {
                if (array[index] < 0 || array[index] > 255)
                {
                    // A word value that follows byte values ends the current run, so it can start
                    // a word run of its own.
                    if (num != index)
                    {
                        break;
                    }

                    flag = true;
                    Append(list, array[index]);
                }
                else
                {
                    Append(list, (byte)array[index]);
                }
            }
            else
            {
                if (array[index] >= 0 && array[index] <= 255)
                {
                    break;
                }

                Append(list, array[index]);
            }

            index++;
        }

        // Counts up to 8 use a single header byte that grows with the count, while longer runs use
        // a fixed byte followed by the count. Values 5, 300, 7 give the runs 176, 5 then 184, 1,
        // 44 then 176, 7.
        var num2 = (byte)(index - num);
        byte b;
        if (flag)
        {
            b = (num2 <= 8) ? ((byte)(184 + (num2 - 1))) : ((byte)65);
        }
        else
        {
            b = (num2 <= 8) ? ((byte)(176 + (num2 - 1))) : ((byte)64);
        }

        list.Insert(0, b);
        if (num2 > 8)
        {
            list.Insert(1, num2);
        }

        return list.ToArray();
    }

    private static void Append(List<byte> list, byte value)
    {
        list.Add(value);
    }

    /// <summary>
    /// Big-endian, high byte first, so -1 gives 255, 255.
    /// </summary>
    private static void Append(List<byte> list, short value)
    {
        list.Add((byte)(value >> 8));
        list.Add((byte)value);
    }

    /// <summary>
    /// The lead byte is peeked from locaTable at the reader position without advancing. Codes 251
    /// and 252 repeat the value two places back around newly read values, giving 3 or 5 entries;
    /// any other byte starts one Read255Short value.
    /// </summary>
    private short[] ReadPushValues(int count)
    {
        var array = new short[count];
        var i = 0;
        while (i < count)
        {
            var position = locaReader.GetPosition();
            if (position < 0 || position >= locaTable.Length)
            {
                throw new InvalidOperationException("Table structure gets corrupted. Push data exceeds the loca table.");
            }

            var num = locaTable[position];
            // Both repeat codes need two earlier values for i - 2 and room for all their entries.
            // With 10, 20 already read, 251 followed by 30 yields 10, 30, 10.
            if ((num == 251 && (i < 2 || count - i < 3)) || (num == 252 && (i < 2 || count - i < 5)))
            {
                throw new InvalidOperationException("Table structure gets corrupted. Push data does not match the push count.");
            }

            if (num == 251)
            {
                var num2 = array[(i - 2)];
                locaReader.SetPosition(locaReader.GetPosition() + 1);
                array[i++] = num2;
                array[i++] = Read255Short(locaReader);
                array[i++] = num2;
            }
            else if (num == 252)
            {
                var num2 = array[(i - 2)];
                locaReader.SetPosition(locaReader.GetPosition() + 1);
                array[i++] = num2;
                array[i++] = Read255Short(locaReader);
                array[i++] = num2;
                array[i++] = Read255Short(locaReader);
                array[i++] = num2;
            }
            else
            {
                array[i++] = Read255Short(locaReader);
            }
        }

        return array;
    }

    /// <summary>
    /// A clear top bit in the lead byte sets output flag 1. The low seven bits select a jvw.cdor
    /// entry: cdos - 1 more bytes are read big-endian, the top cdot bits give x and the next cdou
    /// bits give y, cdov and cdow are added, and cdox and cdoy negate. One extra byte 0xAB with
    /// cdot and cdou of 4 gives raw x 10 and y 11.
    /// </summary>
    private GlyphPoint DecodeTriplet(byte flag, out byte b)
    {
        b = 0;
        if ((flag & 0x80) == 0)
        {
            b += 1;
        }

        var spe = jvw.cdor(flag & 0x7f);
        var length = (byte)(spe.cdos - 1);
        var num2 = 0;
        for (var i = 0; i < length; i++)
        {
            num2 <<= 8;
            num2 += glyfReader.ReadByte();
        }

        var num3 = num2 >> length * 8 - spe.cdot;
        num3 &= (1 << spe.cdot) - 1;
        var num4 = num2 >> length * 8 - spe.cdot - spe.cdou;
        num4 &= (1 << spe.cdou) - 1;
        num3 += spe.cdov;
        num4 += spe.cdow;
        if (spe.cdox)
        {
            num3 = -num3;
        }

        if (spe.cdoy)
        {
            num4 = -num4;
        }

        return new GlyphPoint((short)num3, (short)num4);
    }

    /// <summary>
    /// Lead byte 253 means a 16-bit big-endian value follows, 255 and 254 add 253 or 506 to the
    /// next byte, and 0 to 252 stand for themselves; 254, 10 gives 516.
    /// </summary>
    private static ushort Read255UShort(BigEndianReader reader)
    {
        ushort result = 0;
        var b = reader.ReadByte();
        if (b == 253)
        {
            result = reader.ReadByte();
            result <<= 8;
            result |= reader.ReadByte();
        }
        else if (b == 255)
        {
            result = (ushort)(reader.ReadByte() + 253);
        }
        else if (b == 254)
        {
            result = (ushort)(reader.ReadByte() + 506);
        }
        else
        {
            result = b;
        }

        return result;
    }

    /// <summary>
    /// 253 introduces a raw signed 16-bit value, 250 marks a negative number followed by another
    /// lead byte, and 255 and 254 add 250 or 500 to the next byte; 250, 255, 5 gives -255.
    /// </summary>
    private static short Read255Short(BigEndianReader reader)
    {
        var b = reader.ReadByte();
        short result;
        if (b == 253)
        {
            ushort num = reader.ReadByte();
            num = (ushort)(num << 8);
            num |= reader.ReadByte();
            result = (short)num;
        }
        else
        {
            var sign = 1;
            if (b == 250)
            {
                sign = -1;
                // After the sign byte, 253 is not special and yields -253.
                b = reader.ReadByte();
            }

            if (b == 255)
            {
                result = (short)(reader.ReadByte() + 250);
            }
            else if (b == 254)
            {
                result = (short)(reader.ReadByte() + 500);
            }
            else
            {
                result = (short)b;
            }

            result = (short)(result * sign);
        }

        return result;
    }
}
