/// <summary>
/// Adds one integer count, set once by the constructor, to KeyMaterial5.
/// </summary>
internal sealed class ByteSegment3 : KeyMaterial5 {
    private int count;

    public ByteSegment3(byte[] d, byte[] e, int x, int y) : base(d, e, x) {
        count = y;
    }

    public int GetCount() {
        return count;
    }
}
