/*
 * Shares region-loading logic for TIFF frame loaders, while pixel writing and block decoding are
 * left to subclasses through WritePixels and DecodeBlock. Both tqw overloads pick a raster reader
 * by the same rule and wrap it in using, so it is disposed after the pass.
 * RectangleTiler.ProcessRegion then drives the reader over the requested rectangle with the value
 * from czwh().
 */
using SelneNo;
using SelneNo.FileFormats.Tiff.Enums;
using SelneNo.FileFormats.Tiff.FileManagement;
using SelneNo.ImageOptions;

/// <summary>
/// This is a base class for Chunky and Planar byte loaders.
/// </summary>
[Configuration(FormatKind.Multithreaded)]
internal abstract class TiffLoaderBase : FrameLoader
{
    public abstract void WritePixels(TiffStripReader reader);

    public abstract Flags3 DecodeBlock(byte[] data, int length);

    protected TiffLoaderBase(TiffOptions options, int width, int height, LoadOptions loadOptions) 
        : base(options, width, height, loadOptions)
    {
    }

    [DefaultConstructor]
    protected TiffLoaderBase()
    {
    }

    public int GetSamplesPerPixel()
    {
        return dqid.SamplesPerPixel;
    }

    public override void tqw(TiffStreamReader reader, Rectangle areaRect, IPartialArgb32PixelLoader pixelsLoader)
    {
        var planarConfiguration = dqid.PlanarConfiguration;

        // This is null when dqia is null, because of the null-conditional operator; the chosen
        // reader then receives a null predictor.
        var predictor = dqia?.dobu();

        TiffRasterReader<TiffLoaderBase> chunkyRowReader;
        // The dqif check wins first. Otherwise a Contiguous planar configuration gets
        // TiffArgb32TileLoader, and any other configuration falls to lrc.
        if (dqif)
            chunkyRowReader = new TiffPartialPixelLoader(this, reader, pixelsLoader, areaRect, predictor);
        else if (planarConfiguration == TiffPlanarConfigs.Contiguous)
            chunkyRowReader = new TiffArgb32TileLoader(this, reader, pixelsLoader, areaRect, predictor);
        else
            chunkyRowReader = new lrc(this, reader, pixelsLoader, areaRect, predictor);

        using (chunkyRowReader)
        {
            RectangleTiler.ProcessRegion(areaRect, chunkyRowReader, czwh());
        }
    }

    /// <summary>
    /// Raw-data counterpart of the overload above, with the same three-way choice. Here the readers
    /// feed an IPartialRawDataLoader with the given RawDataSettings, and the dqif reader gets no
    /// area rectangle.
    /// </summary>
    public override void tqw(TiffStreamReader reader, Rectangle areaRect, RawDataSettings dataSettings, IPartialRawDataLoader byteRowReader)
    {
        TiffRasterReader<TiffLoaderBase> chunkyRowReader;
        if (dqif)
        {
            chunkyRowReader = new fsg(this, reader, dataSettings, byteRowReader);
        }
        else if (dqid.PlanarConfiguration == TiffPlanarConfigs.Contiguous)
            chunkyRowReader = new TiffRegionDecoder(this, reader, dataSettings, byteRowReader, areaRect);
        else
            chunkyRowReader = new gfh(this, reader, dataSettings, byteRowReader, areaRect);

        using (chunkyRowReader)
        {
            RectangleTiler.ProcessRegion(areaRect, chunkyRowReader, czwh());
        }
    }

}
