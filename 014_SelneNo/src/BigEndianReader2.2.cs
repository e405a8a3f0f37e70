/// <summary>
/// Reads big-endian integers from a stream by letting BinaryReader read little-endian and then
/// reversing the bytes, and builds float arrays from those integers. The constructor rewinds the
/// stream to position 0, so the stream must be seekable. GetPosition and SetPosition move the
/// underlying stream directly, and Close also closes that stream.
/// </summary>
internal sealed class BigEndianReader2
{
    private System.IO.BinaryReader reader;

    public BigEndianReader2(System.IO.Stream stream)
    {
        stream.Position = 0L;
        this.reader = new System.IO.BinaryReader(stream);
    }

    public byte ReadByte()
    {
        return this.reader.ReadByte();
    }

    public ushort ReadUInt16()
    {
        return BigEndianReader2.SwapBytes(this.reader.ReadUInt16());
    }

    public uint ReadUInt32()
    {
        return BigEndianReader2.SwapBytes(this.reader.ReadUInt32());
    }

    public ulong ReadUInt64()
    {
        return BigEndianReader2.SwapBytes(this.reader.ReadUInt64());
    }

    public byte[] ReadBytes(int count)
    {
        return this.reader.ReadBytes(count);
    }

    public float[] ReadNormalizedBytes(int count)
    {
        float[] numArray = new float[count];
        // Maps each byte into 0..1 by dividing by 255: 255 gives 1.0 and 128 gives about 0.502.
        for (int index = 0; index < count; ++index)
            numArray[index] = (float) this.ReadByte() / (float) byte.MaxValue;
        return numArray;
    }

    public float[] ReadNormalizedUInt16(int count)
    {
        float[] numArray = new float[count];
        // Uses the same scaling for 16-bit values: 65535 gives 1.0 and 32768 gives about 0.5.
        for (int index = 0; index < count; ++index)
            numArray[index] = this.ReadUInt16() / 65535f;
        return numArray;
    }

    public float[] ReadFixed16(int count)
    {
        float[] numArray = new float[count];
        // Treats each value as signed 16.16 fixed point, with the int cast keeping the sign:
        // 0x00018000 gives 1.5 and 0xFFFF0000 gives -1.0.
        for (int index = 0; index < count; ++index)
            numArray[index] = (int) this.ReadUInt32() / 65536f;
        return numArray;
    }

    public uint[] ReadUInt32Array(int count)
    {
        uint[] numArray = new uint[count];
        for (int index = 0; index < count; ++index)
            numArray[index] = this.ReadUInt32();
        return numArray;
    }

    public void Close()
    {
        this.reader.Close();
    }

    private static ushort SwapBytes(ushort value)
    {
        byte[] bytes = System.BitConverter.GetBytes(value);
        // BinaryReader reads the bytes 0x12 0x34 as 0x3412; moving the low byte back to the top
        // gives 0x1234.
        return (ushort) ((uint) ((int) bytes[0] << 8 | (int) bytes[1]));
    }

    private static uint SwapBytes(uint value)
    {
        byte[] bytes = System.BitConverter.GetBytes(value);
        // Reversing the four bytes turns the little-endian read into the big-endian value, and the
        // ulong overload below does the same with eight bytes.
        System.Array.Reverse((System.Array) bytes);
        return System.BitConverter.ToUInt32(bytes, 0);
    }

    private static ulong SwapBytes(ulong value)
    {
        byte[] bytes = System.BitConverter.GetBytes(value);
        System.Array.Reverse((System.Array) bytes);
        return System.BitConverter.ToUInt64(bytes, 0);
    }

    public long GetPosition()
    {
        return this.reader.BaseStream.Position;
    }

    public void SetPosition(long position)
    {
        this.reader.BaseStream.Position = position;
    }
}
