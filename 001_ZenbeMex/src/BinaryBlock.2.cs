/// <summary>
/// Carries a raw byte payload that callers set and read as is, and writes those bytes unchanged,
/// with no length prefix, as the block's content.
/// </summary>
internal sealed class BinaryBlock : ContentBase {
    private byte[] blobBytes;
    public BinaryBlock() {
    }
    protected override void WriteContent(System.IO.BinaryWriter writer) {
        writer.Write(blobBytes);
    }
    [System.Runtime.CompilerServices.SpecialName]
    protected override string ContentType() {
        return StringTable2.Lookup(-2076813946);
    }
    internal byte[] GetPayload() {
        return blobBytes;
    }

    internal void SetPayload(byte[] value) {
        blobBytes = value;
    }
}
