/// <summary>
/// Reads all bytes from a HexStream over GetPalette() into data, succeeding only when the result is
/// non-null and non-empty.
/// </summary>
internal sealed class CompressedDataExtractor : PixelDataSource
{
    public CompressedDataExtractor()
        : base()
    {
    }

    public override bool TryReadBytes(out byte[] data)
    {
        HexStream stream = new HexStream(this.GetPalette(), true);
        data = stream.ReadAllBytes();
        byte[] numArray = data;
        if (numArray == null)
        {
            return false;
        }
        return numArray.Length != 0;
    }
}
