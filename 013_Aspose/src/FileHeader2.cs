/// <summary>
/// Reads a header chunk: a 32-bit type, which Validate checks before anything else is read so a
/// wrong type throws InvalidSignatureException, then a 32-bit size and four raw bytes.
/// </summary>
internal sealed class FileHeader2 : ColorEntryFactory
{
    private byte[] data;

    public FileHeader2()
    {
    }

    public override void ReadFrom(BinaryStreamReader reader)
    {
        type = (ChunkType)(int)reader.ReadUInt32();
        Validate();
        size = reader.ReadUInt32();
        data = reader.ReadBytes(4);
    }

    protected override void Validate()
    {
        if (type != ChunkType.Signature)
        {
            throw new InvalidSignatureException();
        }
    }
}
