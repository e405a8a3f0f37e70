/// <summary>
/// Turns bytes pulled from a ByteSource3 into ints, storing each at the shared position counter.
/// Flush and Write pass straight through to that source.
/// </summary>
internal sealed class BigEndianIntReader : PixelDecoderBase
{
    private readonly ByteSource3 source;

    public BigEndianIntReader(int width, int height, int bitsPerSample, IntRect rect, ByteSource3 source) : base(width, height, bitsPerSample, rect)
    {
        this.source = source;
    }

    protected override void ReadInts(object target, ref int position, byte[] data, int offset, int length, int count)
    {
        int[] values = (int[])target;
        for (int i = 0; i < count; i++)
        {
            byte[] bytes = source.Read(data, ref offset);
            // Each value puts byte 3 on top, then bytes 0, 1 and 2, so {0x11,0x22,0x33,0x44} gives
            // 0x44112233.
            int value = bytes[3] << 24 | bytes[0] << 16 | bytes[1] << 8 | bytes[2];
            values[position++] = value;
        }
    }

    protected override void Flush()
    {
        source.Flush();
    }

    protected override void Write(byte[] data, int offset, int length, int count)
    {
        source.Write(data, offset, length, count);
    }
}
