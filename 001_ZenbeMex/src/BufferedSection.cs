/// <summary>
/// Prepares buffered hashing state from one IHashSource: its hash size sets the length of
/// hashBuffer, a CmacAlgorithm built on the source gives the length of blockBuffer and inputBuffer
/// through GetPosition, and a SpongeState is made from the same source.
/// </summary>
internal sealed class BufferedSection : IBufferedSource, IBlockStream
{
    private SpongeState spongeState;
    private bool isFinalized;
    private int hashSize;
    private ITextStream algorithm;
    private byte[] inputBuffer;
    private byte[] blockBuffer;
    private byte[] hashBuffer;
    private int bufferOffset;
    private byte[] pendingData;
    private int pendingLength;
    private bool hasPending;
    private byte[] outputBuffer;
    public BufferedSection(IHashSource source)
    {
        hashSize = source.GetHashSize();
        algorithm = new CmacAlgorithm(source);
        hashBuffer = new byte[hashSize];
        blockBuffer = new byte[algorithm.GetPosition()];
        inputBuffer = new byte[algorithm.GetPosition()];
        spongeState = new SpongeState(source);
    }
}
