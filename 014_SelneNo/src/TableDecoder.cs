/// <summary>
/// Reads a big-endian table whose block samples are bit-packed and rewrites it in a fixed-width
/// layout. Decode reads a version, block and header counts, headerCount four-byte headers and
/// headerCount ushort values. For each block it then reads a sample count, two int16 scales and a
/// run of bit-coded samples, with the byte reader and BitReader2 handing the position back and
/// forth around each run. Input that is not consumed exactly throws InvalidOperationException, and
/// Encode then rejects any version other than 0 or 1.
/// </summary>
internal sealed class TableDecoder {
    public static byte[] Decode(byte[] data) {
        BigEndianReader reader = new BigEndianReader(data);
        TableDecoder.Block block;
        int headerIndex, position;
        int sampleIndex;
        ushort headerCount;
        int valueIndex, blockIndex;
        ushort blockCount;
        ushort[] values;
        TableDecoder.Block[] blocks;
        int next;
        ushort version = reader.ReadUInt16();
        blockCount = reader.ReadUInt16();
        headerCount = reader.ReadUInt16();
        TableDecoder.Header2[] headers = new TableDecoder.Header2[(int)headerCount];
        headerIndex = 0;
        while (headerIndex < headerCount) {
            headers[headerIndex] = default(TableDecoder.Header2);
            headers[headerIndex].First = reader.ReadByte();
            headers[headerIndex].Second = reader.ReadByte();
            headers[headerIndex].Third = reader.ReadByte();
            headers[headerIndex].Delta = reader.ReadByte();
            headerIndex++;
        }
        values = new ushort[(int)headerCount];
        for (valueIndex = 0; valueIndex < headerCount; valueIndex++) {
            values[valueIndex] = reader.ReadUInt16();
        }
        blocks = new TableDecoder.Block[(int)blockCount];
        BitReader2 bits = new BitReader2(data, true);
        for (blockIndex = 0; blockIndex < blockCount; blockIndex++) {
            block = new TableDecoder.Block();
            block.Count = reader.ReadUInt16();
            blocks[blockIndex] = block;
            short scaleX = reader.ReadInt16();
            short scaleY = reader.ReadInt16();
            bits.SetPosition(reader.GetPosition());
            block.Samples = new TableDecoder.Sample2[(int)block.Count];
            // Sample indices are delta-coded: the first is 8 plus its step, and each later one is
            // the previous index plus 1 plus its step. A step of 0 therefore means consecutive
            // indices; for example, steps 0, 0, 2 give 8, 9, 12.
            next = 8;
            for (sampleIndex = 0; sampleIndex < block.Count; sampleIndex++) {
                sbyte step = ReadSignedValue(bits);
                sbyte offsetX = ReadSignedValue(bits);
                sbyte offsetY = ReadSignedValue(bits);
                position = step + next;
                // Each coordinate is index*scale/2048 with +1024 added for rounding, Y is negated,
                // the cast truncates toward zero, and the offset is then added. Example: index 8,
                // scaleX 256 and offsetX 1 give 3072/2048 = 1.5, which casts to 1, so X is 2.
                int x = (int)(((double)position * (double)scaleX + 1024d) / 2048d);
                int y = (int)(-((double)position * (double)scaleY + 1024d) / 2048d);
                block.Samples[sampleIndex] = default(TableDecoder.Sample2);
                block.Samples[sampleIndex].Index = (ushort)position;
                block.Samples[sampleIndex].X = (short)(x + offsetX);
                block.Samples[sampleIndex].Y = (short)(y + offsetY);
                if (sampleIndex == 0) {
                    // First and Last keep only the low byte of the first and last indices; a block
                    // with no samples leaves both at 0.
                    block.First = (byte)position;
                }
                block.Last = (byte)position;
                next = position + 1;
            }
            // The byte reader resumes at the position BitReader2 reports after the block's bits.
            reader.SetPosition(bits.GetPosition());
        }
        if (reader.GetPosition() != data.Length) {
            throw new System.InvalidOperationException(StringDecoder.DecodeString(312653727));
        }
        return Encode(version, headers, values, blocks);
    }
    private static byte[] Encode(ushort version, TableDecoder.Header2[] headers, ushort[] values, TableDecoder.Block[] blocks) {
        if (version != 0 && version != 1) {
            throw new System.ArgumentException(StringDecoder.DecodeString(312653750));
        }
        // Fixed sizes: 6 bytes for the three counts, 4 per header, 2 per value, 4 per block for
        // its count, First and Last, and 6 per sample. The scales are not written. Example: one
        // header, one value and one block of two samples give 28 bytes.
        int size = 6 + 4 * headers.Length + 2 * values.Length + 4 * blocks.Length;
        for (int index = 0; index < blocks.Length; index++) {
            size += blocks[index].Samples.Length * 6;
        }
        byte[] buffer = new byte[size];
        ByteBufferWriter writer = new ByteBufferWriter(buffer);
        writer.WriteUInt16(version);
        writer.WriteUInt16((ushort)blocks.Length);
        writer.WriteUInt16((ushort)headers.Length);
        for (int headerIndex = 0; headerIndex < headers.Length; headerIndex++) {
            TableDecoder.Header2 header = headers[headerIndex];
            writer.WriteByte(header.First);
            writer.WriteByte(header.Second);
            writer.WriteByte(header.Third);
            writer.WriteByte(header.Delta);
        }
        for (int valueIndex = 0; valueIndex < values.Length; valueIndex++) {
            writer.WriteUInt16(values[valueIndex]);
        }
        for (int blockIndex = 0; blockIndex < blocks.Length; blockIndex++) {
            TableDecoder.Block block = blocks[blockIndex];
            writer.WriteUInt16(block.Count);
            writer.WriteByte(block.First);
            writer.WriteByte(block.Last);
            for (int sampleIndex = 0; sampleIndex < block.Samples.Length; sampleIndex++) {
                TableDecoder.Sample2 sample = block.Samples[sampleIndex];
                writer.WriteUInt16(sample.Index);
                writer.WriteInt16(sample.X);
                writer.WriteInt16(sample.Y);
            }
        }
        return buffer;
    }
    /// <summary>
    /// Reads a unary magnitude by counting 1 bits up to the first 0. A nonzero magnitude is
    /// followed by a sign bit, where 0 means negative. Example: bits 1,1,0,0 give -2, while a lone
    /// 0 gives 0 and consumes no sign bit.
    /// </summary>
    private static sbyte ReadSignedValue(BitReader2 bits) {
        sbyte value = 0;
        for (; bits.ReadBit(); value++) {
            continue;
        }
        if (value != 0 && !bits.ReadBit()) {
            value *= -1;
        }
        return value;
    }
    private struct Header2 {
        public byte First;
        public byte Second;
        public byte Third;
        public byte Delta;
    }
    private struct Sample2 {
        public ushort Index;
        public short X;
        public short Y;
    }
    private sealed class Block {
        public ushort Count;
        public byte First;
        public byte Last;
        public TableDecoder.Sample2[] Samples;
    }
}
