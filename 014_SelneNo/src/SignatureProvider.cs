/// <summary>
/// The payload is always four bytes holding the constant 1229278788 written big-endian.
/// </summary>
internal sealed class SignatureProvider : SerializableBlock {
    protected override byte[] GetPayload() {
        byte[] destinationArray = new byte[4];
        ByteOrderConverter.WriteUInt32BigEndian(1229278788U, destinationArray, 0);
        return destinationArray;
    }
}
