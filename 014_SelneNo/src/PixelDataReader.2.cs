/// <summary>
/// Reads the color map data of an image.
/// </summary>
internal sealed class PixelDataReader
{
    private OffsetStreamReader tiffStreamReader;
    private CodeSource tiffIfd;

    public PixelDataReader(CodeSource tiffIfd, OffsetStreamReader tiffStreamReader)
    {
        this.tiffStreamReader = tiffStreamReader;
        this.tiffIfd = tiffIfd;
    }

    public void ReadPixelData(PaletteDecoder pair)
    {
        // Seeks to the directory's color map offset. The first byte read there sets how many bytes
        // follow.
        tiffStreamReader.SeekTo(tiffIfd.GetDirectory().GetColorMap().ToLong());
        pair.SetEncodingMode(tiffStreamReader.ReadByteOrThrow());

        int count = 0;
        byte value = pair.GetEncodingMode();
        // Mode 0 reads one byte per sample. Mode 3 reads a big-endian 16-bit color count n and
        // then n*3+2 bytes, so 256 colors gives 770. Any other mode reads no bytes.
        switch (value)
        {
            case 0:
                count = tiffIfd.Samples();
                break;

            case 3:
                {
                    int paletteColorCount = tiffStreamReader.ReadUInt16BigEndianRaw();
                    count = paletteColorCount * 3 + 2;
                    break;
                }
        }

        pair.SetEncodedData(new byte[count]);

        for (int i = 0; i < pair.GetEncodedData().Length; i++)
        {
            pair.GetEncodedData()[i] = tiffStreamReader.ReadByteOrThrow();
        }
    }
}
