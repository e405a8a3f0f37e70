internal sealed partial class BinaryByteWriter : ByteBuffer7 {
    /// <summary>
    /// A positive capacity gives a fixed array stream whose length is set to the full capacity at
    /// once; zero or a negative capacity gives a growable stream instead.
    /// </summary>
    public static BinaryByteWriter CreateWithCapacity(int capacity) {
        ByteBuffer4 buffer = null;
        if (capacity > 0) {
            buffer = new ByteArrayStream(capacity);
            buffer.SetLength(capacity);
        } else {
            buffer = new GrowableByteStream();
        }
        BinaryByteWriter writer = new BinaryByteWriter(buffer);
        return writer;
    }
    /// <summary>
    /// Wraps the given array in an array stream; no capacity or length is set here.
    /// </summary>
    public static BinaryByteWriter CreateFromBytes(byte[] data) {
        ByteBuffer4 buffer = new ByteArrayStream(data);
        BinaryByteWriter writer = new BinaryByteWriter(buffer);
        return writer;
    }
    /// <summary>
    /// Copies the source's bytes into a new stream (growable when the source is read-only,
    /// otherwise sized to the source length), then passes source.bmiw() to bmiv only after the copy
    /// is done.
    /// </summary>
    public static BinaryByteWriter CreateFrom(ByteBuffer7 source) {
        ByteBuffer4 buffer = null;
        if (source.Source.IsReadOnly()) {
            buffer = new GrowableByteStream();
        } else {
            buffer = new ByteArrayStream(source.Source.Length());
        }
        source.Source.CopyTo(buffer);
        BinaryByteWriter writer = new BinaryByteWriter(buffer);
        writer.bmiv(source.bmiw());
        return writer;
    }
    public override ReadWindow Skip(int offset, int length) {
        // Example: with 10 readable bytes, offset 4 and length 6 pass, while length 7 throws.
        if (offset < 0 || offset + length > GetMaxReadable()) {
            throw new System.IndexOutOfRangeException(StringDecoder.DecodeString(312483039));
        }
        BinaryByteWriter window = new BinaryByteWriter(this, offset, length);
        return window;
    }
    public override ReadWindow Skip(int offset) {
        // An offset equal to the readable size passes and gives an empty tail window.
        if (offset < 0 || offset > GetMaxReadable()) {
            throw new System.IndexOutOfRangeException(StringDecoder.DecodeString(312483039));
        }
        BinaryByteWriter window = new BinaryByteWriter(this, offset);
        return window;
    }
    public int WriteByte(int position, byte value) {
        // Positions are relative to this writer and are mapped through GetAbsolutePosition; the
        // constant 1 lets callers sum byte counts.
        Source.WriteByte(GetAbsolutePosition(position), value);
        return 1;
    }
    public int WriteBytes(int position, byte[] data, int offset, int count) {
        // The count is clamped by GetClampedLength for the relative position, so the result can be
        // less than count.
        return Source.Write(GetAbsolutePosition(position), data, offset, GetClampedLength(position, count));
    }
    public int WriteBytesPadded(int position, byte[] data, int offset, int count, byte pad) {
        // Writes no more than data.Length - offset bytes, then pads up to count; e.g. 3 data bytes
        // with count 5 writes 3 bytes, then pad at position+3 and position+4, and returns 5.
        int written = Source.Write(GetAbsolutePosition(position), data, offset, GetClampedLength(position, System.Math.Min(count, data.Length - offset)));
        written += FillBytes(written + position, count - written, pad);
        return written;
    }
    public int FillZeros(int position, int count) {
        return FillBytes(position, count, 0);
    }
    public int FillBytes(int position, int count, byte value) {
        // Each byte goes through WriteByte and so through the same position mapping; a count of
        // zero or less writes nothing, and count is returned as given.
        for (int i = 0; i < count; i++) {
            WriteByte(position + i, value);
        }
        return count;
    }
    public int WriteArray(int position, byte[] data) {
        return WriteBytes(position, data, 0, data.Length);
    }
    public int WriteByteAt(int position, byte value) {
        return WriteByte(position, value);
    }
    public int WriteUInt16BigEndian(int position, int value) {
        // High byte first: 0x1234 is written as 0x12 then 0x34; bits above 16 are dropped.
        WriteByte(position, (byte)(value >> 8));
        WriteByte(position + 1, (byte)value);
        return 2;
    }
    public int WriteUInt16LittleEndian(int position, int value) {
        // Low byte first: 0x1234 is written as 0x34 then 0x12.
        WriteByte(position, (byte)value);
        WriteByte(position + 1, (byte)(value >> 8));
        return 2;
    }
    public int WriteUInt16(int position, int value) {
        // The default byte order here is big-endian.
        return WriteUInt16BigEndian(position, value);
    }
    public int WriteUInt24BigEndian(int position, int value) {
        // Three bytes, high first; bits above 24 are dropped.
        WriteByte(position, (byte)(value >> 16));
        WriteByte(position + 1, (byte)(value >> 8));
        WriteByte(position + 2, (byte)value);
        return 3;
    }
    public int WriteUInt32BigEndian(int position, long value) {
        // Takes a long so values up to 0xFFFFFFFF fit; bits above 32 are dropped by the byte
        // casts.
        WriteByte(position, (byte)(value >> 24));
        WriteByte(position + 1, (byte)(value >> 16));
        WriteByte(position + 2, (byte)(value >> 8));
        WriteByte(position + 3, (byte)value);
        return 4;
    }
    public int WriteUInt32LittleEndian(int position, long value) {
        WriteByte(position, (byte)value);
        WriteByte(position + 1, (byte)(value >> 8));
        WriteByte(position + 2, (byte)(value >> 16));
        WriteByte(position + 3, (byte)(value >> 24));
        return 4;
    }
    public int WriteUInt32(int position, long value) {
        return WriteUInt32BigEndian(position, value);
    }
    public int WriteInt32(int position, int value) {
        // The int is sign-extended to long, so -1 is written as FF FF FF FF.
        return WriteUInt32(position, value);
    }
    public int WriteUInt64BigEndian(int position, long value) {
        // The high 32-bit half goes to position and the low half to position+4, each masked to 32
        // bits, giving big-endian order overall.
        WriteUInt32BigEndian(position, value >> 32 & 4294967295L);
        WriteUInt32BigEndian(position + 4, value & 4294967295L);
        return 8;
    }
    public void ReadFromStream(System.IO.StreamReader reader, int count) {
        // Reading is handed straight to the underlying source, either for count items or for the
        // whole reader.
        Source.ReadFrom(reader, count);
    }
    public void ReadFromStream(System.IO.StreamReader reader) {
        Source.ReadFrom(reader);
    }
}
