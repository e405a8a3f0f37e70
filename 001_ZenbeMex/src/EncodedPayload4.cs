/// <summary>
/// Holds a byte array and a compressed flag, both fixed at construction; GetData returns the same
/// array instance that was passed in.
/// </summary>
internal sealed class EncodedPayload4 {
    private readonly byte[] data;
    private readonly bool compressed;
    internal EncodedPayload4(byte[] data, bool compressed) {
        this.data = data;
        this.compressed = compressed;
    }
    internal byte[] GetData() {
        return data;
    }
    internal bool IsCompressed() {
        return compressed;
    }
}
