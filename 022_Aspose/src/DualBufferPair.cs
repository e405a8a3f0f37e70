/// <summary>
/// Pairs two byte arrays, wrapping each in its own ByteBlock when constructed.
/// </summary>
internal sealed class DualBufferPair {
    internal ByteBlock First;
    internal ByteBlock Second;
    public DualBufferPair(byte[] first, byte[] second) {
        First = new ByteBlock(first);
        Second = new ByteBlock(second);
    }
}
