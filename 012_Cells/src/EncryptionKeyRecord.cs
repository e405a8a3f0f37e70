/// <summary>
/// Builds a type-161 record whose 16-byte body holds the range bounds written by BinaryCodec.
/// </summary>
internal sealed class EncryptionKeyRecord : RecordBase3
{
    internal EncryptionKeyRecord(CellRange6 range)
    {
        RecordType = 161;
        Data = new byte[16];
        BinaryCodec.WriteBounds(range, Data, 0);
    }
}
