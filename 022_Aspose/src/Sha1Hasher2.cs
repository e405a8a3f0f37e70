internal sealed partial class Sha1Hasher2
{
    private uint[] state;
    private long messageLength;
    private byte[] buffer;
    private int bufferLength;
    private uint[] words;
    private byte[] hash;
    /// <summary>
    /// Allocates the five-word state, the 64-byte buffer and the 80-word array before calling
    /// Reset.
    /// </summary>
    public Sha1Hasher2()
    {
        this.state = new uint[5];
        this.buffer = new byte[64];
        this.words = new uint[80];
        this.Reset();
    }
}
