/// <summary>
/// A block transform that declares a block size of 8. ProcessBlocks and TransformBlocks each create
/// a new BlockTransformer from dap and hand all their arguments to it. ToByteArray allocates eight
/// bytes per long value and then fills the buffer through hjiFd.
/// </summary>
internal sealed class LongEncoder : BlockTransformBase
{
    public LongEncoder(IBufferEncoder encoder) : base(encoder)
    {
    }

    public override int BlockSize()
    {
        return 8;
    }

    public override void ProcessBlocks(BlockRegion region, int[] values, ColorBuffer source, ColorBuffer target)
    {
        new BlockTransformer(dap).ProcessBlocks(region, values, source, target);
    }

    public override void TransformBlocks(int[] values, int valueOffset, byte[] output, int outputOffset, int count)
    {
        new BlockTransformer(dap).TransformBlocks(values, valueOffset, output, outputOffset, count);
    }

    protected override byte[] ToByteArray(long[] values)
    {
        int length = values.Length;
        // Eight bytes per value, so three longs need a 24-byte buffer.
        byte[] numArray = this.c.c(length * 4 * 2);
        this.hjiFd(values, 0, numArray, 0, length);
        return numArray;
    }
}
