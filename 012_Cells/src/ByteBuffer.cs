/// <summary>
/// Holds a byte array that may be null; Length reports 0 for null instead of throwing.
/// </summary>
internal sealed class ByteBuffer {
    private byte[] bytes;

    internal byte[] GetBytes() {
        ByteBuffer a = this;
        return a.bytes;
    }

    internal void SetBytes(byte[] a) {
        bytes = a;
    }

    internal int Length() {
        if (GetBytes() != null)
        {
            return GetBytes().Length;
        }
        return 0;
    }
}
