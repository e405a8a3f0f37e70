/// <summary>
/// Keeps a byte payload and a separately stored length for LengthPrefixedBlock; the length is never
/// derived from the array.
/// </summary>
internal class ByteBuffer6 : LengthPrefixedBlock
{
    
    private int payloadLength;
    
    protected byte[] payload;
    
    public ByteBuffer6(int payloadLength, byte[] defaultValue) {
        if (defaultValue == null) {
            throw new System.ArgumentNullException(ResourceStrings2.GetString(-923673993));
        }
        this.payloadLength = payloadLength;
        // Copies defaultValue, so later edits to the caller's array leave this payload unchanged.
        this.payload = new byte[defaultValue.Length];
        System.Array.Copy(defaultValue, this.payload, defaultValue.Length);
    }
    
    /// <summary>
    /// Leaves payload null, so GetPayload returns null.
    /// </summary>
    public ByteBuffer6(int payloadLength) {
        this.payloadLength = payloadLength;
    }
    
    protected override int GetPayloadLength() {
        return this.payloadLength;
    }
    
    protected override void SetPayloadLength(int value) {
        this.payloadLength = value;
    }
    
    protected override byte[] GetPayload() {
        return this.payload;
    }
}
