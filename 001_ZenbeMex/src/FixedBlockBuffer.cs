/// <summary>
/// Reports a block size of 64. Clone builds its copy through the second constructor, which runs
/// aidg on the source.
/// </summary>
internal sealed class FixedBlockBuffer : mgy
{
    public FixedBlockBuffer()
        : base(EmptyBlock)
    {
    }

    public FixedBlockBuffer(FixedBlockBuffer source)
        : base(EmptyBlock)
    {
        aidg(source);
    }

    /// <summary>
    /// A single static array, set before any constructor runs, that every instance hands to the
    /// base.
    /// </summary>
    private static readonly byte[] EmptyBlock = new byte[64];

    public override string GetName()
    {
        return StringTable2.Lookup(-2077972602);
    }

    public override int GetBlockSize()
    {
        return 64;
    }

    public override INodeCloner Clone()
    {
        return new FixedBlockBuffer(this);
    }
}
