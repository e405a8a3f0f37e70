/// <summary>
/// Byte record always tagged as TypedBytes.
/// </summary>
internal sealed class TypedByteRecord : ByteStreamReader3 {
    public TypedByteRecord(byte[] a) : base(a) {
        SetOwner(RecordKind2.TypedBytes);
    }
}
