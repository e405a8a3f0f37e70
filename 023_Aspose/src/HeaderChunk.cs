/// <summary>
/// Reads a big-endian 32-bit id into eco, throws ChunkFormatException2 unless it equals
/// ChunkId.Signature, then reads the 32-bit ecp and four signature bytes.
/// </summary>
internal sealed class HeaderChunk : ChunkBase
{
    private byte[] signature;

    public HeaderChunk()
    {
    }

    public override void ReadFrom(BinaryStreamReader reader)
    {
        eco = (ChunkId)(int)reader.ReadUInt32Be();
        Validate();
        ecp = reader.ReadUInt32Be();
        this.signature = reader.ReadBytes(4);
    }

    protected override void Validate()
    {
        if (eco != ChunkId.Signature)
        {
            throw new ChunkFormatException2();
        }
    }
}
