/// <summary>Reads a chunk holding a color stored as 16.16 fixed-point values.</summary>
internal sealed class VersionedReader : HeaderBase
{
    private RgbColor2 color;

    public VersionedReader()
    {
    }

    public override void ReadFrom(BinaryStreamReader reader)
    {
        // Fields are read in stream order: the big-endian chunk id is checked by Validate before
        // anything else is read, then ecp, then the three channels.
        eco = (ChunkId)(int)reader.ReadUInt32Be();
        Validate();
        ecp = reader.ReadUInt32Be();
        // Casting to int before dividing by 65536 reads signed 16.16 fixed point: 0x00018000 gives
        // 1.5.
        color.Red = (int)reader.ReadUInt32Be() / 65536f;
        color.Green = (int)reader.ReadUInt32Be() / 65536f;
        color.Blue = (int)reader.ReadUInt32Be() / 65536f;
    }

    protected override void Validate()
    {
        if (eco != (ChunkId)1482250784)
        {
            throw new ChunkFormatException2();
        }
    }

    public RgbColor2 GetBounds()
    {
        return color;
    }
}
