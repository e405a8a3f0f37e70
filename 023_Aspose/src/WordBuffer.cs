/// <summary>
/// Reads word i from byte slots 2i and 2i+1, low byte first, so bytes 0x34 and 0x12 give 0x1234;
/// writing sends value and value &gt;&gt; 8 to those slots.
/// </summary>
internal sealed class WordBuffer : ByteBuffer
{
    public WordBuffer(int length) : base(length)
    {
    }

    public override int this[int index]
    {
        get
        {
            int offset = index * 2;
            return base[offset] | base[offset + 1] << 8;
        }
        set
        {
            int offset = index * 2;
            base[offset] = value;
            base[offset + 1] = value >> 8;
        }
    }
}
