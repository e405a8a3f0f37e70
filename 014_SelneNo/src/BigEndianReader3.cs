/// <summary>
/// Reads big-endian values from a stream. A BinaryReader reads each multi-byte value little-endian,
/// and the bytes of the result are then reversed. The typed array helpers loop over the
/// single-value reads, and GetPosition/SetPosition move the underlying stream directly so callers
/// can jump between offsets.
/// </summary>
internal sealed class BigEndianReader3 {
    private System.IO.BinaryReader Reader;
    public BigEndianReader3(System.IO.Stream stream) {
        // Rewinds to the start, so every reader begins at offset 0 whatever the stream's earlier
        // position was; a stream that cannot seek throws here.
        stream.Position = 0L;
        Reader = new System.IO.BinaryReader(stream);
    }
    public byte ReadByte() {
        return Reader.ReadByte();
    }
    public ushort ReadUInt16() {
        return SwapBytes(Reader.ReadUInt16());
    }
    public uint ReadUInt32() {
        return SwapBytes(Reader.ReadUInt32());
    }
    public ulong ReadUInt64() {
        return SwapBytes(Reader.ReadUInt64());
    }
    public byte[] ReadBytes(int count) {
        return Reader.ReadBytes(count);
    }
    public float[] ReadNormalizedBytes(int count) {
        float[] values = new float[count];
        for (int i = 0; i < count; i++) {
            values[i] = ReadByte() / 255f;
        }
        return values;
    }
    public float[] ReadNormalizedUInt16(int count) {
        float[] values = new float[count];
        for (int i = 0; i < count; i++) {
            values[i] = ReadUInt16() / 65535f;
        }
        return values;
    }
    /// <summary>
    /// Reads signed 16.16 values: the cast to int keeps the sign, so 0x00018000 gives 1.5 and
    /// 0xFFFF0000 gives -1.
    /// </summary>
    public float[] ReadFixedPoint(int count) {
        float[] values = new float[count];
        for (int i = 0; i < count; i++) {
            values[i] = (int)ReadUInt32() / 65536f;
        }
        return values;
    }
    public uint[] ReadUInt32Array(int count) {
        uint[] values = new uint[count];
        for (int i = 0; i < count; i++) {
            values[i] = ReadUInt32();
        }
        return values;
    }
    public void Close() {
        Reader.Close();
    }
    /// <summary>
    /// On a little-endian host, bytes 12 34 are read as 0x3412, GetBytes returns [12, 34], and the
    /// shift rebuilds 0x1234.
    /// </summary>
    private static ushort SwapBytes(ushort value) {
        byte[] bytes = System.BitConverter.GetBytes(value);
        return (ushort)(bytes[0] << 8 | bytes[1]);
    }
    private static uint SwapBytes(uint value) {
        byte[] bytes = System.BitConverter.GetBytes(value);
        System.Array.Reverse<byte>(bytes);
        return System.BitConverter.ToUInt32(bytes, 0);
    }
    private static ulong SwapBytes(ulong value) {
        byte[] bytes = System.BitConverter.GetBytes(value);
        System.Array.Reverse<byte>(bytes);
        return System.BitConverter.ToUInt64(bytes, 0);
    }
    public long GetPosition() {
        return Reader.BaseStream.Position;
    }
    public void SetPosition(long position) {
        Reader.BaseStream.Position = position;
    }
}
