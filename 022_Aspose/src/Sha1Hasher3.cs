internal partial class Sha1Hasher3
{
    private uint[] state;
    private long count;
    private byte[] buffer;
    private int bufferOffset;
    private uint[] workspace;
    private byte[] digest;
    public Sha1Hasher3()
    {
        // Sizes fit SHA-1: five state words, a 64-byte block and an 80-word schedule; agez runs
        // after all are allocated.
        this.state = new uint[5];
        this.buffer = new byte[64];
        this.workspace = new uint[80];
        this.agez();
    }
}
