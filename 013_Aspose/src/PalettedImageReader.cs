/// <summary>
/// Reads a table-based color header and renders it. ReadHeader checks the chunk type, reads two
/// fields, a grid size, a nine-value float matrix and two sets of entries around a grid block.
/// Render passes the stored matrix on before the base rendering runs. Subclasses can change entry
/// counts, entry reading and the channel count through the virtual hooks.
/// </summary>
internal class PalettedImageReader : PaletteReaderBase
{
    private float[] matrix;

    public override void ReadHeader(BinaryStreamReader reader)
    {
        this.fuo = (ChunkType)reader.kmg();
        // A type other than Mft1 throws InvalidSignatureException before any further bytes are
        // read.
        this.ValidateSignature();

        this.fup = reader.kmg();
        this.hrv = reader.d();
        this.hrw = reader.d();

        byte gridSize = reader.d();

        // read reserved byte
        reader.d();

        this.matrix = reader.c(9);

        // In this class both counts are 256 and no bytes are read; subclasses may read them from
        // the stream instead.
        ushort firstEntryCount = this.ReadPaletteSize(reader);
        ushort secondEntryCount = this.ReadPaletteSize(reader);

        // The stream order is first entry set, then grid block, then second entry set, so these
        // calls cannot be reordered.
        this.FillEntries(this.c(), reader, firstEntryCount);
        this.d(gridSize, this.ReadChannelCount()).v(reader);
        this.FillEntries(this.d(), reader, secondEntryCount);
    }

    public override void Render(ColorSpaceSignature source, ColorSpaceSignature destination)
    {
        this.d(this.matrix);
        base.Render(source, destination);
    }

    protected override void ValidateSignature()
    {
        if (this.fuo != ChunkType.Mft1)
        {
            throw new InvalidSignatureException();
        }
    }

    protected virtual ushort ReadPaletteSize(BinaryStreamReader reader)
    {
        return 0x100;
    }

    protected virtual float[] ReadPaletteEntries(BinaryStreamReader reader, ushort length)
    {
        return reader.kmk((int)length);
    }

    private void FillEntries(ColorEntry[] blockData, BinaryStreamReader reader, ushort length)
    {
        // One Curv entry is created for each element already in the array, so the array length set
        // elsewhere decides how many entries are read.
        for (byte i = 0; i < blockData.Length; i++)
        {
            blockData[i] = (ColorEntry)ColorEntryFactory.d(ChunkType.Curv);
            blockData[i].d(this.ReadPaletteEntries(reader, length));
        }
    }

    protected virtual byte ReadChannelCount()
    {
        return 1;
    }
}
