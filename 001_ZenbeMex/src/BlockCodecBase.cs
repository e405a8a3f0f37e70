internal abstract partial class BlockCodecBase
{
    public int Width;

    public int Height;

    /// <summary>
    /// Subclasses implement each direction twice: once with a ushort block index over the whole
    /// buffer, and once with an int block index plus a start offset into the buffer.
    /// </summary>
    internal abstract void WriteRow(byte[] buffer, ushort blockIndex);

    internal abstract void ReadRow(byte[] buffer, ushort blockIndex);

    internal abstract void WriteRow(byte[] buffer, int offset, int blockIndex);

    internal abstract void ReadRow(byte[] buffer, int offset, int blockIndex);

    /// <summary>
    /// Private, so only the nested codec classes can derive from this base; each passes a fixed
    /// block size, 64 by 64 for SmallTileCodec and 168 by 136 for WideTileCodec.
    /// </summary>
    private BlockCodecBase(int width, int height)
    {
        Width = width;
        Height = height;
    }

    internal sealed partial class SmallTileCodec : BlockCodecBase
    {
        private CounterModeTransform transform;

        public SmallTileCodec()
            : base(64, 64)
        {
            transform = new CounterModeTransform(DefaultSettingsFactory.CreateDefaultSettings());
        }
    }

    internal sealed partial class WideTileCodec : BlockCodecBase
    {
        private BitStreamDigest digest128;

        private BitStreamDigest digest256;

        public WideTileCodec()
            : base(168, 136)
        {
            digest128 = new BitStreamDigest(128);
            digest256 = new BitStreamDigest(256);
        }
    }
}
