/// <summary>
/// Stores the data after passing it through ByteArrayHelper.achy, and both getters return achy
/// applied to the stored array; GetPayload simply calls CopyPayload.
/// </summary>
internal sealed class PayloadBlock : bxp {
    internal readonly byte[] payload;
    public PayloadBlock(DrawMode2 mode, byte[] data) : base(false, mode) {
        payload = ByteArrayHelper.achy(data);
    }
    public byte[] CopyPayload() {
        return ByteArrayHelper.achy(payload);
    }
    public byte[] GetPayload() {
        return CopyPayload();
    }
}
