/// <summary>
/// Wraps a copy of a byte array in a BinaryValue, with null becoming an empty array, and reads a
/// value's bytes back through ewmy. The copy means later changes to the caller's array do not reach
/// the wrapped value.
/// </summary>
internal sealed class ByteConverter3
{
    public ByteConverter3()
    {
    }
    internal static Asn1Factory WrapBytes(byte[] data)
    {
        return new BinaryValue(data == null ? System.Array.Empty<byte>() : (byte[])data.Clone());
    }
    internal static byte[] ToBytes(Asn1Object value)
    {
        return value.ewmy();
    }
}
