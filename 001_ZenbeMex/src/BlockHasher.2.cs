internal sealed partial class BlockHasher : IByteStream {
    private readonly BlockHasher.HasherVariant variant;
    private readonly int rounds;
    private ulong state0;
    private ulong state1;
    private ulong state2;
    private ulong state3;
    private ulong totalLength;
    private int bufferedCount;
    private readonly byte[] buffer = new byte[8];
    /// <summary>
    /// Flush runs only after variant and rounds are assigned.
    /// </summary>
    public BlockHasher(BlockHasher.HasherVariant variant) {
        this.variant = variant;
        // The round count comes from the variant: 12 for Standard, 8 for Reduced.
        switch (variant) {
        case BlockHasher.HasherVariant.Standard:
            rounds = 12;
            break;
        case BlockHasher.HasherVariant.Reduced:
            rounds = 8;
            break;
        default:
            // Any other variant value fails here, so a constructed hasher never has rounds left at
            // zero.
            throw new System.ArgumentException(StringTable2.Lookup(-2078000676));
        }
        Flush();
    }
}
