/// <summary>
/// Adapts a DataMerger to IBlockCombiner by passing the three byte arrays straight to Merge and
/// returning its BigNumber.
/// </summary>
internal sealed class KeyEngineAdapter : IBlockCombiner {
    private readonly DataMerger merger;
    internal KeyEngineAdapter(DataMerger merger) {
        this.merger = merger;
    }
    public BigNumber CombineBlocks(byte[] first, byte[] second, byte[] third) {
        return merger.Merge(first, second, third);
    }
}
