/// <summary>
/// Wraps a copy of a byte array (an empty array for null) in a ByteSequence, and returns an
/// AsnObject's encoding.
/// </summary>
internal sealed class ByteArrayConverter {
    public ByteArrayConverter() {
    }
    internal static ByteSource2 WrapBytes(byte[] data) {
        return new ByteSequence(data == null ? System.Array.Empty<byte>() : (byte[])data.Clone());
    }
    internal static byte[] ToByteArray(AsnObject value) {
        return value.GetEncoded();
    }
}
