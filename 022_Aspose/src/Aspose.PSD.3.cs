internal sealed partial class ChannelDecoder {
    /// <summary>
    /// Raw glyph stream bytes; ReadRasterBlock copies record bytes straight out of this array by
    /// reader position, so it must be the same array that glyphReader wraps.
    /// </summary>
    private byte[] glyphData;
    /// <summary>
    /// ReadPushValues indexes this array at pushReader's current position to peek at the next code
    /// byte without consuming it.
    /// </summary>
    private byte[] pushData;
    private byte[] codeData;
    /// <summary>
    /// The three readers carry shared position state across every Read* method; ReadBlocks advances
    /// them through their whole streams and then rewinds each to 0.
    /// </summary>
    private BigEndianReader5 glyphReader;
    private BigEndianReader5 pushReader;
    private BigEndianReader5 codeReader;
    public ChannelDecoder(byte[] glyphBytes, byte[] pushBytes, byte[] codeBytes) {
        glyphData = glyphBytes;
        pushData = pushBytes;
        codeData = codeBytes;
        glyphReader = new BigEndianReader5(glyphBytes);
        pushReader = new BigEndianReader5(pushBytes);
        codeReader = new BigEndianReader5(codeBytes);
    }
    /// <summary>
    /// Reads count blocks, then decides the offset width. It sums each block's size rounded up to a
    /// multiple of 4 and switches to 32-bit offsets once the running offset halved exceeds 65535.
    /// </summary>
    public ChannelDecoder.DecodedChannel DecodeLayerSet(int count, IndexedTransferTable metrics) {
        ChannelDecoder.ChannelBlock[] blocks = this.ReadBlocks(count);
        uint offset = 0u;
        bool useLongOffsets = false;
        for (int i = 0; i < count; i++) {
            // The check runs before each block is added, so it catches an oversized start offset;
            // the check after the loop covers the total end offset.
            if (offset / 2u > 65535u) {
                useLongOffsets = true;
                break;
            }
            // Rounds the size up to a multiple of 4: a size of 5 gives (5+3)&-4 = 8, and a size of
            // 8 stays 8.
            offset += (uint)(blocks[i].GetSize() + 4 - 1 & -4);
        }
        // The offset table also stores the end offset of the last block, so that total must fit in
        // the 16-bit halved form too. For example, a total of 131072 bytes halves to 65536 and
        // forces long offsets.
        if (offset / 2u > 65535u) {
            useLongOffsets = true;
        }
        return this.BuildResult(blocks, useLongOffsets, metrics);
    }
    private ChannelDecoder.DecodedChannel BuildResult(ChannelDecoder.ChannelBlock[] blocks, bool useLongOffsets, IndexedTransferTable metrics) {
        ChannelDecoder.DecodedChannel result;
        // Seeds every aggregate from the first block, so blocks must be non-empty; a count of 0
        // fails on this index.
        ChannelDecoder.ChannelBlock block = blocks[0];
        result = new ChannelDecoder.DecodedChannel();
        result.packedRecords = PackBlocks(blocks);
        result.isOverflow = useLongOffsets;
        result.offsetTable = BuildOffsetTable(useLongOffsets, blocks);
        result.MaxRight = block.Right;
        result.MaxBottom = block.Bottom;
        result.MinLeft = block.Left;
        result.MinTop = block.Top;
        result.MaxTrailerLength = (ushort)block.trailer.Length;
        short leftBearing;
        ushort advance;
        int index;
        short rightBearing, extent;
        ChannelDecoder.RasterBlock raster = block as ChannelDecoder.RasterBlock;
        if (raster != null) {
            result.RasterCount = raster.CommandCount;
        }
        // Metrics entry i supplies a signed value and an unsigned value for block i, read here as
        // the left bearing and the advance.
        leftBearing = metrics.ReadSignedAt(0);
        advance = metrics.ReadUnsignedAt(0);
        // For advance 600, left bearing 50, Left 40 and Right 540, the width is 500, so
        // rightBearing = 600-50-500 = 50 and extent = 50+500 = 550. The short cast wraps on
        // overflow.
        rightBearing = (short)(advance - leftBearing - (block.Right - block.Left));
        extent = (short)(leftBearing + (block.Right - block.Left));
        result.MinX = leftBearing;
        result.MaxY = advance;
        result.MinSkew = rightBearing;
        result.MaxX = extent;
        // Folds the remaining blocks into the running maxima and minima that block 0 seeded.
        for (index = 1; index < blocks.Length; index++) {
            block = blocks[index];
            if (block.Right > result.MaxRight) {
                result.MaxRight = block.Right;
            }
            if (block.Bottom > result.MaxBottom) {
                result.MaxBottom = block.Bottom;
            }
            if (block.Left < result.MinLeft) {
                result.MinLeft = block.Left;
            }
            if (block.Top < result.MinTop) {
                result.MinTop = block.Top;
            }
            if (result.MaxTrailerLength < block.trailer.Length) {
                result.MaxTrailerLength = (ushort)block.trailer.Length;
            }
            // Only raster blocks raise RasterCount; when no block is a raster block it keeps the
            // ushort default 0.
            if (block is ChannelDecoder.RasterBlock && ((ChannelDecoder.RasterBlock)block).CommandCount > result.RasterCount) {
                result.RasterCount = ((ChannelDecoder.RasterBlock)block).CommandCount;
            }
            leftBearing = metrics.ReadSignedAt(index);
            advance = metrics.ReadUnsignedAt(index);
            rightBearing = (short)(advance - leftBearing - (block.Right - block.Left));
            extent = (short)(leftBearing + (block.Right - block.Left));
            if (leftBearing < result.MinX) {
                result.MinX = leftBearing;
            }
            if (rightBearing < result.MinSkew) {
                result.MinSkew = rightBearing;
            }
            if (advance > result.MaxY) {
                result.MaxY = advance;
            }
            if (extent > result.MaxX) {
                result.MaxX = extent;
            }
        }
        return result;
    }
    /// <summary>
    /// Concatenates the blocks, each padded to a 4-byte boundary, so that every block starts at the
    /// offset BuildOffsetTable records for it.
    /// </summary>
    private static byte[] PackBlocks(ChannelDecoder.ChannelBlock[] blocks) {
        int total = 0;
        byte[] buffer;
        BigEndianWriter3 writer;
        foreach (ChannelDecoder.ChannelBlock item in blocks) {
            total += item.GetSize() + 4 - 1 & -4;
        }
        buffer = new byte[total];
        writer = new BigEndianWriter3(buffer);
        foreach (ChannelDecoder.ChannelBlock block in blocks) {
            block.WriteTo(writer);
            // Padding is the rounded size minus the real size. A size of 6 needs 2 bytes; the
            // writer skips them, and they stay zero from the fresh array.
            int padding = (block.GetSize() + 4 - 1 & -4) - block.GetSize();
            writer.Seek(writer.Position() + padding);
        }
        return buffer;
    }
    private static byte[] BuildOffsetTable(bool useLongOffsets, ChannelDecoder.ChannelBlock[] blocks) {
        // Holds one more entry than there are blocks: entry i is where block i starts, and the
        // last entry is the total packed length.
        byte[] table = new byte[(blocks.Length + 1) * (useLongOffsets ? 4 : 2)];
        BigEndianWriter3 writer = new BigEndianWriter3(table);
        uint offset = 0u;
        for (int i = 0; i <= blocks.Length; i++) {
            if (useLongOffsets) {
                writer.WriteUInt32(offset);
            } else {
                // Offsets are always multiples of 4, so halving loses nothing. DecodeLayerSet has
                // already checked that every halved value fits in 16 bits.
                writer.WriteUInt16((ushort)(offset / 2u));
            }
            offset += (uint)(i < blocks.Length ? blocks[i].GetSize() + 4 - 1 & -4 : 0);
        }
        return table;
    }
    /// <summary>
    /// Each block begins with a signed 16-bit count in the glyph stream. Its sign picks the block
    /// kind, and the trailer bytes come from the push and code streams.
    /// </summary>
    private ChannelDecoder.ChannelBlock[] ReadBlocks(int count) {
        ChannelDecoder.ChannelBlock[] blocks = new ChannelDecoder.ChannelBlock[count];
        for (int i = 0; i < count; i++) {
            short contourCount = glyphReader.ReadInt16();
            ChannelDecoder.ChannelBlock block;
            // A non-negative value is passed on as the contour count; any negative value marks a
            // raster block.
            if (contourCount >= 0) {
                block = this.ReadVectorBlock(contourCount);
            } else {
                block = this.ReadRasterBlock();
            }
            blocks[i] = block;
        }
        // Each stream must be consumed exactly, with no trailing bytes. Any leftover throws, so
        // the sizes stored in all three streams must agree.
        if (glyphReader.GetPosition() != glyphReader.GetLength()) {
            throw new System.InvalidOperationException(StringTable.DecodeString(2109486602));
        }
        if (pushReader.GetPosition() != pushReader.GetLength()) {
            throw new System.InvalidOperationException(StringTable.DecodeString(2109486675));
        }
        if (codeReader.GetPosition() != codeReader.GetLength()) {
            throw new System.InvalidOperationException(StringTable.DecodeString(2109486717));
        }
        // Rewinding lets a later call decode the same streams again from the start.
        glyphReader.SetPosition(0);
        pushReader.SetPosition(0);
        codeReader.SetPosition(0);
        return blocks;
    }
    /// <summary>
    /// Reads four 16-bit bounds, then walks variable-length records and counts them in
    /// CommandCount. The raw record bytes are kept as payload instead of being parsed.
    /// </summary>
    private ChannelDecoder.RasterBlock ReadRasterBlock() {
        ChannelDecoder.RasterBlock block = new ChannelDecoder.RasterBlock();
        block.Left = glyphReader.ReadInt16();
        block.Top = glyphReader.ReadInt16();
        block.Right = glyphReader.ReadInt16();
        block.Bottom = glyphReader.ReadInt16();
        int start = glyphReader.GetPosition();
        ushort flags;
        // Each record has 2 flag bytes and 2 fixed bytes, then arguments sized by flag bit 1. An
        // optional block follows, chosen by the first set bit among 8, 64 and 128. Bit 32 means
        // another record follows.
        do {
            block.CommandCount++;
            flags = glyphReader.ReadUInt16();
            glyphReader.SetPosition(glyphReader.GetPosition() + 2);
            // Bit 1 set means 4 argument bytes; bit 1 clear means 2.
            if ((flags & 1) == 1) {
                glyphReader.SetPosition(glyphReader.GetPosition() + 4);
            } else {
                glyphReader.SetPosition(glyphReader.GetPosition() + 2);
            }
            if ((flags & 8) == 8) {
                glyphReader.SetPosition(glyphReader.GetPosition() + 2);
            } else if ((flags & 64) == 64) {
                glyphReader.SetPosition(glyphReader.GetPosition() + 4);
            } else if ((flags & 128) == 128) {
                glyphReader.SetPosition(glyphReader.GetPosition() + 8);
            }
        } while ((flags & 32) == 32);
        // The payload spans from just after the bounds to the end of the last record. For two
        // records of 8 bytes each, it is 16 bytes.
        block.payload = new byte[glyphReader.GetPosition() - start];
        System.Buffer.BlockCopy(glyphData, start, block.payload, 0, block.payload.Length);
        // Only the flags of the last record decide whether a trailer follows.
        if ((flags & 256) == 256) {
            this.ReadTrailer(block);
        }
        return block;
    }
    /// <summary>
    /// Reads per-contour point counts, one flag byte per point, then delta-encoded coordinates.
    /// Bounds come from the stream or from the running point positions.
    /// </summary>
    private ChannelDecoder.VectorBlock ReadVectorBlock(short contourCount) {
        ChannelDecoder.VectorBlock block;
        ushort pointCount;
        ChannelDecoder.DeltaPair position;
        int pointIndex, contourIndex, flagIndex;
        ChannelDecoder.DeltaPair delta, min;
        min = default(ChannelDecoder.DeltaPair);
        min.Dx = 32767;
        min.Dy = 32767;
        ChannelDecoder.DeltaPair max;
        max = default(ChannelDecoder.DeltaPair);
        max.Dx = -32768;
        max.Dy = -32768;
        bool hasBounds = false;
        // A contour count of 32767 is a marker: the real count and an explicit box follow, and the
        // box is used instead of being computed from the points.
        if (contourCount == 32767) {
            contourCount = glyphReader.ReadInt16();
            min.Dx = glyphReader.ReadInt16();
            min.Dy = glyphReader.ReadInt16();
            max.Dx = glyphReader.ReadInt16();
            max.Dy = glyphReader.ReadInt16();
            hasBounds = true;
        }
        block = new ChannelDecoder.VectorBlock();
        block.ContourCount = contourCount;
        block.EndPoints = new ushort[(int)contourCount];
        pointCount = 0;
        byte[] tripletFlags;
        for (contourIndex = 0; contourIndex < contourCount; contourIndex++) {
            // EndPoints stores running totals. Contours of 3 and 4 points give EndPoints {3, 7}.
            ushort pointsInContour = Read255UShort(glyphReader);
            pointCount += pointsInContour;
            block.EndPoints[contourIndex] = pointCount;
        }
        if (pointCount > 0 || contourCount > 0) {
            pointCount++;
        }
        block.payload = new byte[(int)pointCount];
        block.XDeltas = new short[(int)pointCount];
        block.YDeltas = new short[(int)pointCount];
        tripletFlags = new byte[(int)pointCount];
        // All flag bytes are read before any coordinate bytes, because each triplet's byte length
        // depends on its flag.
        for (flagIndex = 0; flagIndex < pointCount; flagIndex++) {
            tripletFlags[flagIndex] = glyphReader.ReadByte();
        }
        position = default(ChannelDecoder.DeltaPair);
        for (pointIndex = 0; pointIndex < pointCount; pointIndex++) {
            byte pointFlags;
            // Each triplet is a delta from the previous point, so position accumulates absolute
            // coordinates for the bounds.
            delta = this.ReadTriplet(tripletFlags[pointIndex], out pointFlags);
            block.payload[pointIndex] = pointFlags;
            block.XDeltas[pointIndex] = delta.Dx;
            block.YDeltas[pointIndex] = delta.Dy;
            position.Dx += delta.Dx;
            position.Dy += delta.Dy;
            // The min and max start at the opposite extremes (32767 and -32768), so the first
            // point always replaces them.
            if (!hasBounds) {
                if (min.Dx > position.Dx) {
                    min.Dx = position.Dx;
                }
                if (min.Dy > position.Dy) {
                    min.Dy = position.Dy;
                }
                if (max.Dx < position.Dx) {
                    max.Dx = position.Dx;
                }
                if (max.Dy < position.Dy) {
                    max.Dy = position.Dy;
                }
            }
        }
        block.Left = min.Dx;
        block.Top = min.Dy;
        block.Right = max.Dx;
        block.Bottom = max.Dy;
        // Blocks with no contours carry no trailer, and nothing is read for them.
        if (contourCount > 0) {
            this.ReadTrailer(block);
        }
        return block;
    }
    /// <summary>
    /// Reads a push count and a code length from the glyph stream. The trailer is the push values
    /// re-encoded as run bytes, followed by codeLength bytes from the code stream.
    /// </summary>
    private void ReadTrailer(ChannelDecoder.ChannelBlock block) {
        int index;
        byte[] trailer;
        int codeIndex;
        ushort codeLength;
        byte[] pushBytes;
        ushort pushCount = Read255UShort(glyphReader);
        codeLength = Read255UShort(glyphReader);
        if (pushCount > 0) {
            // Push values come from the push stream; only their count is in the glyph stream.
            pushBytes = this.EncodePushData(ReadPushValues((int)pushCount));
            trailer = new byte[pushBytes.Length + codeLength];
            index = 0;
            for (; index < pushBytes.Length; index++) {
                trailer[index] = pushBytes[index];
            }
            for (; index < trailer.Length; index++) {
                trailer[index] = codeReader.ReadByte();
            }
        } else {
            trailer = new byte[(int)codeLength];
            for (codeIndex = 0; codeIndex < codeLength; codeIndex++) {
                trailer[codeIndex] = codeReader.ReadByte();
            }
        }
        block.trailer = trailer;
    }
    /// <summary>
    /// Splits the values into consecutive runs and concatenates each run's header and bytes.
    /// </summary>
    private byte[] EncodePushData(short[] values) {
        int position = 0;
        System.Collections.Generic.List<byte> output = new System.Collections.Generic.List<byte>();
        while (position < values.Length) {
            output.AddRange(this.EncodeRun(ref position, values));
        }
        return output.ToArray();
    }
    /// <summary>
    /// Gathers up to 255 values that all fit in a byte or all need a word, then prefixes the run
    /// header. For values [3, 300, 7], three calls yield [176,3], [184,1,44] and [176,7].
    /// </summary>
    private byte[] EncodeRun(ref int position, short[] values) {
        bool isWord = false;
        int start = position;
        System.Collections.Generic.List<byte> output = new System.Collections.Generic.List<byte>(values.Length * 2);
        while (position < values.Length && position - start < 255) {
            if (!isWord) {
                // A value outside 0..255 either starts a word run, when it is the first value, or
                // ends the current byte run.
                if (values[position] < 0 || values[position] > 255) {
                    if (start != position) {
                        break;
                    }
                    isWord = true;
                    Append(output, values[position]);
                } else {
                    Append(output, (byte)values[position]);
                }
            } else {
                if (values[position] >= 0 && values[position] <= 255) {
                    break;
                }
                Append(output, values[position]);
            }
            position = position + 1;
        }
        // The loop limit of 255 keeps this byte cast from wrapping.
        byte count = (byte)(position - start);
        byte opcode;
        if (isWord) {
            // Runs of 1 to 8 values fold the count into the header byte; longer runs use a fixed
            // header byte followed by a separate count byte.
            opcode = count <= 8 ? (byte)(184 + count - 1) : (byte)65;
        } else {
            opcode = count <= 8 ? (byte)(176 + count - 1) : (byte)64;
        }
        output.Insert(0, opcode);
        if (count > 8) {
            output.Insert(1, count);
        }
        return output.ToArray();
    }
    private static void Append(System.Collections.Generic.List<byte> output, byte value) {
        output.Add(value);
    }
    private static void Append(System.Collections.Generic.List<byte> output, short value) {
        output.Add((byte)(value >> 8));
        output.Add((byte)value);
    }
    /// <summary>
    /// Expands count values from the push stream. Codes 251 and 252 insert the value from two
    /// places back around 1 or 2 new values, so [10, 20] followed by 251 and 5 becomes [10, 20, 10,
    /// 5, 10].
    /// </summary>
    private short[] ReadPushValues(int count) {
        int index;
        short[] values = new short[count];
        index = 0;
        while (index < count) {
            short repeated;
            // The byte is only peeked here; the 251 and 252 branches skip it explicitly, while the
            // plain branch lets Read255Short consume it.
            byte code = pushData[pushReader.GetPosition()];
            if (code == 251) {
                // A repeat needs two earlier values and enough room left for everything it writes;
                // otherwise it throws.
                if (index < 2 || count - index < 3) {
                    throw new System.InvalidOperationException();
                }
                repeated = values[index - 2];
                pushReader.SetPosition(pushReader.GetPosition() + 1);
                values[index++] = repeated;
                values[index++] = Read255Short(pushReader);
                values[index++] = repeated;
            } else if (code == 252) {
                if (index < 2 || count - index < 5) {
                    throw new System.InvalidOperationException();
                }
                repeated = values[index - 2];
                pushReader.SetPosition(pushReader.GetPosition() + 1);
                values[index++] = repeated;
                values[index++] = Read255Short(pushReader);
                values[index++] = repeated;
                values[index++] = Read255Short(pushReader);
                values[index++] = repeated;
            } else {
                values[index++] = Read255Short(pushReader);
            }
        }
        return values;
    }
    /// <summary>
    /// The flag's high bit clear sets bit 1 in the output flags. The low 7 bits pick a table entry
    /// that gives the byte count, the bit widths, the offsets and the signs.
    /// </summary>
    private ChannelDecoder.DeltaPair ReadTriplet(byte code, out byte flags) {
        flags = 0;
        if ((code & 128) == 0) {
            flags = (byte)(flags | 1);
        }
        TripletTable.TripletEntry entry = TripletTable.GetEntry(code & 127);
        int dx, dy, bits;
        byte byteCount = (byte)(entry.ByteCount - 1);
        bits = 0;
        for (int i = 0; i < byteCount; i++) {
            bits <<= 8;
            bits |= glyphReader.ReadByte();
        }
        // dx is the top XBits bits of the big-endian value and dy is the next YBits bits. For one
        // byte 0x3A with XBits 4 and YBits 4, dx = 3 and dy = 10 before the offsets and signs are
        // applied.
        dx = bits >> byteCount * 8 - entry.XBits;
        dx &= (1 << entry.XBits) - 1;
        dy = bits >> byteCount * 8 - entry.XBits - entry.YBits;
        dy &= (1 << entry.YBits) - 1;
        dx += entry.DeltaX;
        dy += entry.DeltaY;
        if (entry.NegateX) {
            dx = -dx;
        }
        if (entry.NegateY) {
            dy = -dy;
        }
        return new ChannelDecoder.DeltaPair((short)dx, (short)dy);
    }
    /// <summary>
    /// Variable-length unsigned value. 253 is followed by a big-endian word, 255 adds 253 to the
    /// next byte and 254 adds 506. For example, [255,10] gives 263, and any other code is the value
    /// itself.
    /// </summary>
    private static ushort Read255UShort(BigEndianReader5 reader) {
        ushort value = 0;
        byte code = reader.ReadByte();
        if (code == 253) {
            value = reader.ReadByte();
            value <<= 8;
            value |= reader.ReadByte();
        } else if (code == 255) {
            value = (ushort)(reader.ReadByte() + 253);
        } else if (code == 254) {
            value = (ushort)(reader.ReadByte() + 506);
        } else {
            value = code;
        }
        return value;
    }
    /// <summary>
    /// Signed variant: a leading 250 negates what follows, 255 adds 250 and 254 adds 500. So
    /// [250,255,3] gives -253, while the 253 word form is taken as is and never negated.
    /// </summary>
    private static short Read255Short(BigEndianReader5 reader) {
        byte code = reader.ReadByte();
        ushort word;
        short value;
        if (code == 253) {
            word = reader.ReadByte();
            word <<= 8;
            word |= reader.ReadByte();
            value = (short)word;
        } else {
            sbyte sign = 1;
            if (code == 250) {
                sign = -1;
                code = reader.ReadByte();
            }
            if (code == 255) {
                value = (short)(reader.ReadByte() + 250);
            } else if (code == 254) {
                value = (short)(reader.ReadByte() + 500);
            } else {
                value = code;
            }
            value *= sign;
        }
        return value;
    }
    private abstract partial class ChannelBlock {
        public short ContourCount;
        public short Left;
        public short Top;
        public short Right;
        public short Bottom;
        public byte[] payload;
        public byte[] trailer;
        public abstract void WriteTo(BigEndianWriter3 writer);
        protected ChannelBlock() {
            // A shared empty array means trailer.Length is always readable, even for blocks that
            // never read a trailer.
            trailer = EmptyTrailer;
        }
        private static byte[] EmptyTrailer = new byte[0];
    }
    private struct DeltaPair {
        public short Dx;
        public short Dy;
        public DeltaPair(short dx, short dy) {
            Dx = dx;
            Dy = dy;
        }
    }
    /// <summary>
    /// Results of DecodeLayerSet: the packed block bytes, the offset table and its width flag, and
    /// the maxima and minima folded over every block.
    /// </summary>
    internal sealed class DecodedChannel {
        public byte[] packedRecords;
        public bool isOverflow;
        public byte[] offsetTable;
        public short MaxRight;
        public short MaxBottom;
        public short MinLeft;
        public short MinTop;
        public ushort MaxTrailerLength;
        public ushort RasterCount;
        public short MinX;
        public short MinSkew;
        public ushort MaxY;
        public short MaxX;
        public DecodedChannel() {
        }
    }
    private sealed partial class RasterBlock : ChannelDecoder.ChannelBlock {
        public ushort CommandCount;
        public RasterBlock() {
            // ContourCount -1 marks a raster block, matching the negative count that ReadBlocks
            // uses to choose this type.
            ContourCount = -1;
        }
    }
    private sealed partial class VectorBlock : ChannelDecoder.ChannelBlock {
        public ushort[] EndPoints;
        public short[] XDeltas;
        public short[] YDeltas;
        public VectorBlock() {
        }
    }
}
