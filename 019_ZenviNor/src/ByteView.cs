/// <summary>
/// Wraps the given byte array by reference, without copying it, and exposes bytes 0 through 9
/// through one getter each. A getter whose index is past the buffer's end throws
/// IndexOutOfRangeException.
/// </summary>
internal sealed class ByteView
{
    private byte[] data;
    internal ByteView(byte[] buffer)
    {
        this.data = buffer;
    }
    public byte GetByte0() { return data[0]; }
    public byte GetByte1() { return data[1]; }
    public byte GetByte2() { return data[2]; }
    public byte GetByte3() { return data[3]; }
    public byte GetByte4() { return data[4]; }
    public byte GetByte5() { return data[5]; }
    public byte GetByte6() { return data[6]; }
    public byte GetByte7() { return data[7]; }
    public byte GetByte8() { return data[8]; }
    public byte GetByte9() { return data[9]; }
}
