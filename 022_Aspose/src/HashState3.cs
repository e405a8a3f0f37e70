// ReSharper disable once CheckNamespace
internal sealed partial class HashState3
{
    private uint[] state;
    private byte[] buffer;
    private uint[] count;
    private uint[] block;
    private byte[] digest;

    public HashState3()
    {
        this.state = new uint[4];
        this.count = new uint[2];
        this.buffer = new byte[64];
        this.digest = new byte[16];
        this.block = new uint[16];
        // Initialize runs last, after all five fixed-size arrays are allocated, so none of them is
        // null when it runs.
        this.Initialize();
    }
}
