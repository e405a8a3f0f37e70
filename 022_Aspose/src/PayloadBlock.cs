/// <summary>
/// Holds the byte array passed to its constructor and returns that same array from GetPayload;
/// there is no public way to replace it.
/// </summary>
internal sealed class PayloadBlock : TextBase {
    private byte[] payload;

    public PayloadBlock(byte[] payload)
    {
        this.SetPayload(payload);
    }

    public byte[] GetPayload() => 
        this.payload;

    private void SetPayload(byte[] payload)
    {
        this.payload = payload;
    }
}
