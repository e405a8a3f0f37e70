/// <summary>
/// Holds size, bit depth, compression, predictor and color type of a raster.
/// </summary>
internal sealed class RasterInfo : RasterDataBase, IRasterCompressionInfo, IRasterKindSource
{
    /// <summary>
    /// Backing values for the getters; each constructor sets the bit depth, from the source, from
    /// the header, or to 32.
    /// </summary>
    private int BitDepth;
    private int Height2;
    private int Width2;
    /// <summary>
    /// Flip flag returned only when no source answers IsFlipped.
    /// </summary>
    private bool IsFlipped2;
    private short Compression2;
    private short Predictor2;
    private short ColorType2;

    /// <summary>
    /// Copies width, height and bit depth from source when constructed and keeps source, wrapped in
    /// a RasterDataWrapper, as the source.
    /// </summary>
    public RasterInfo(IRasterData source)
    {
        Width2 = source.Width();
        Height2 = source.Height();
        BitDepth = source.BitsPerPixel();
        SetSource(new RasterDataWrapper(source));
    }

    /// <summary>
    /// Creates a raster of the given size at 32 bits per pixel with no source, so IsFlipped returns
    /// the stored flag, which is false here.
    /// </summary>
    public RasterInfo(int width, int height)
    {
        Width2 = width;
        Height2 = height;
        BitDepth = 32;
    }

    /// <summary>
    /// Takes size and compression from the header, reads flip and bit depth through a
    /// RasterHeaderReader, and makes that reader the source.
    /// </summary>
    internal RasterInfo(RasterStreamHeader header)
    {
        RasterHeaderReader reader = new RasterHeaderReader(header);
        Width2 = header.GetWidth();
        Height2 = header.GetHeight();
        IsFlipped2 = reader.IsFlipped();
        SetCompression((short)header.GetCompression());
        BitDepth = reader.GetBitDepth();
        SetSource(reader);
    }

    public override int BitsPerPixel()
    {
        return BitDepth;
    }

    public override int Height()
    {
        return Height2;
    }

    public override int Width()
    {
        return Width2;
    }

    /// <summary>
    /// The source answers first: as a RasterHeaderReader, otherwise as any IRasterData. The stored
    /// flag is used only when there is no source or it is neither type.
    /// </summary>
    public override bool IsFlipped()
    {
        if (GetSource() != null)
        {
            RasterHeaderReader reader = (object)GetSource() as RasterHeaderReader;
            if (reader != null)
            {
                return reader.IsFlipped();
            }
            IRasterData data = (object)GetSource() as IRasterData;
            if (data != null)
            {
                return data.IsFlipped();
            }
        }
        return IsFlipped2;
    }

    internal override ProcessingSettings GetSettings()
    {
        // Settings come from the owner when one is set, otherwise from the base class.
        return GetOwner() != null ? GetOwner().GetSettings() : base.GetSettings();
    }

    public short Compression()
    {
        return Compression2;
    }

    public void SetCompression(short value)
    {
        Compression2 = value;
    }

    public short Predictor()
    {
        return Predictor2;
    }

    public void SetPredictor(short value)
    {
        Predictor2 = value;
    }

    public short ColorType()
    {
        return ColorType2;
    }

    public void SetColorType(short value)
    {
        ColorType2 = value;
    }

    /// <summary>
    /// These return the stored short values widened to int.
    /// </summary>
    public int CompressionValue()
    {
        return Compression();
    }

    public int ColorTypeValue()
    {
        return ColorType();
    }

    public int PredictorValue()
    {
        return Predictor();
    }

    public RasterKind Kind()
    {
        return RasterKind.Raster;
    }

    public IRasterData AsRasterData()
    {
        return this;
    }

    /// <summary>
    /// Only width and height change; bit depth and source stay as they were.
    /// </summary>
    protected override void SetDimensions(int width, int height)
    {
        Width2 = width;
        Height2 = height;
    }
}
