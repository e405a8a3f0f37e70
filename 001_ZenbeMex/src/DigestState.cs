internal sealed partial class DigestState : IBlockStream {
    /// <summary>
    /// Fixed 32-byte array, allocated once in the constructor; readonly keeps the reference from
    /// being replaced.
    /// </summary>
    private readonly byte[] buffer;
    private byte[] pendingBlock;
    private byte[] lastBlock;
    /// <summary>
    /// Eight 64-bit words, all zero on construction, since the constructor sets none of them.
    /// </summary>
    private ulong state0;
    private ulong state1;
    private ulong state2;
    private ulong state3;
    private ulong state4;
    private ulong state5;
    private ulong state6;
    private ulong state7;
    private ulong totalLength;
    private DigestState.DigestCursor cursor;
    private int bufferOffset;

    public DigestState() {
        buffer = new byte[32];
    }
}
