internal abstract partial class BufferDecoder
{
    private int xValue;
    private int yValue;

    internal abstract short[] Decode(byte[] stream);

    /// <summary>
    /// Stores x and y without checking them, so zero or negative values are kept as given.
    /// </summary>
    public BufferDecoder(int x, int y)
    {
        this.xValue = x;
        this.yValue = y;
    }

    internal sealed partial class ShortDecoder : BufferDecoder
    {
        public ShortDecoder(int x, int y) : base(x, y)
        {
        }
    }

    internal sealed partial class ByteDecoder : BufferDecoder
    {
        public ByteDecoder(int x, int y) : base(x, y)
        {
        }
    }
}
