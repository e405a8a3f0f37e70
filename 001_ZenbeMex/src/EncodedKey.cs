/// <remarks>The ASN.1 definition of the structure.</remarks>
internal sealed class EncodedKey : NodeBase2
{
    private readonly ByteSource2 keyData;

    /// <summary>
    /// Chains to the byte-array constructor with null, so keyData is whatever FromBytesOrNull
    /// returns for null.
    /// </summary>
    public EncodedKey() : this((byte[])null) {
    }
    /// <summary>
    /// Returns null for null and the same instance for an existing EncodedKey; any other object is
    /// converted to bytes and wrapped.
    /// </summary>
    public static EncodedKey FromObject(object value)
    {
        if (value == null) {
            return null;
        }

        EncodedKey key = value as EncodedKey;

        if (key != null) {
            return key;
        }

        return new EncodedKey(ArgumentList.GetBytes(value));
    }

    public static EncodedKey FromStream(SourceStream stream, bool isExplicit) {
        return new EncodedKey(ArgumentList.GetBytes(stream, isExplicit));
    }

    /// <summary>
    /// Unlike FromStream, reads the bytes through GetRawBytes.
    /// </summary>
    public static EncodedKey FromStreamRaw(SourceStream stream, bool isExplicit) {
        return new EncodedKey(ArgumentList.GetRawBytes(stream, isExplicit));
    }

    public EncodedKey(byte[] data)
    {
        this.keyData = ByteSequence.FromBytesOrNull(data);
    }

    public ByteSource2 GetKeyData() {
        return this.keyData;
    }

    public byte[] GetKeyBytes()
    {
        // When keyData is null, null is passed to Clone.
        return ByteArrayHelper.Clone(this.keyData?.GetBytes());
    }

    public override AsnObject ToAsnObject()
    {
        // With no key data an empty collection is returned instead of wrapping null.
        if (this.keyData != null) {
            return new ValueCollection2((NodeBase2)this.keyData);
        }

        return ValueCollection2.Empty;
    }
}
