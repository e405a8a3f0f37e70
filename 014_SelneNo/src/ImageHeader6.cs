/// <summary>
/// Gathers an image's header fields: version, compression, interlacing, palette tables, size,
/// sample layout, photometric and predictor codes, strip or tile layout, and byte order.
/// </summary>
internal sealed class ImageHeader6
{
    public int Version;
    public bool IsCompressed;
    public bool IsInterlaced;
    public bool HasPalette;
    /// <summary>
    /// The red, green and blue palette tables are separate short arrays, and each one is set on its
    /// own.
    /// </summary>
    public short[] RedTable;
    public short[] GreenTable;
    public short[] BlueTable;
    public int Width;
    public int Height;
    public int BitsPerSample;
    public int SamplesPerPixel;
    public int Compression;
    public int Photometric;
    public int Predictor;
    public int RowsPerStrip;
    public int TileWidth;
    public int TileHeight;
    public int PlanarConfiguration;
    public bool IsTiled;
    public bool IsBigEndian;
}
