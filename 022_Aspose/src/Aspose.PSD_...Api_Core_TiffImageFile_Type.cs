/*
 * Reads TIFF raster pixels for a requested rectangle. The constructor works out the packed row
 * size and builds a strip reader from the loader's layout values, plus a YCbCr subsampling encoder
 * when one is needed. SetRegion passes the rectangle, with this object as region provider, to an
 * mo tiler. GetRegionBytes assembles raw bytes according to the planar layout and converts them
 * with ConvertRawData. ReadRawTile always throws.
 */
using System;
using Aspose.PSD;
using Aspose.PSD.FileFormats.Tiff.Enums;
using Aspose.PSD.FileFormats.Tiff.FileManagement;

internal sealed partial class TiffRasterReader : TiffRawDataLoaderBase, IRegionDataProvider
{
    public TiffRasterReader(TiffImageLoaderBase imageLoader, TiffStreamReader streamReader, RawDataSettings rawDataSettings, IPartialRawDataLoader rawDataLoader) : base(streamReader, rawDataSettings, rawDataLoader, imageLoader)
    {
        this.imageLoader = imageLoader;
        int realStripsCount = imageLoader.zhv();
        int bpp = this.GetTiffData().yxv;
        // Bits per row rounded up to whole bytes: asnx() of 10 at 1 bit per pixel gives (10 + 7) /
        // 8 = 2, and asnx() of 3 at 24 bits gives (72 + 7) / 8 = 9.
        this.rowStride = (this.imageLoader.asnx() * bpp + 7) / 8;
        this.stripReader = new TiffStripReader(streamReader, imageLoader.asny(), imageLoader.zhs(), imageLoader.asoa(), imageLoader.asoc(), realStripsCount);
        // JPEG and OJPEG are excluded, so the encoder is built only for YCbCr data under other
        // compressions; in every other case subsamplingFilter stays null.
        this.isSubsampled = (this.GetTiffData().yxr == TiffPhotometrics.Ycbcr && this.imageLoader.asnz() != TiffCompressions.Jpeg && this.imageLoader.asnz() != TiffCompressions.Ojpeg);
        if (this.isSubsampled)
        {
            this.subsamplingFilter = YCbCrSubsampledImage.CreateEncoder(this.imageLoader.asny(), this.imageLoader.zht(), this.imageLoader.zhu(), this.Options);
        }
    }

    public override void SetRegion(Rectangle region)
    {
        mo tiler = new mo(this.imageLoader.asnx(), this.imageLoader.zht(), this.imageLoader.zhu(), this.PartialLoader, (this.TargetSettings != null) ? this.TargetSettings : this.SourceSettings, this.LoadOptions);
        tiler.prilatro(region, this);
    }

    public byte[] GetRegionBytes(int first, int second, int third, Rectangle region)
    {
        // Contiguous data goes through juo and any other planar configuration goes through jup.
        byte[] data = (this.GetTiffData().yxt == TiffPlanarConfigs.Contiguous) ? this.juo(first, second, third, region) : this.jup(first, second, third, region);
        return this.ConvertRawData(data, region);
    }

    protected override byte[] ReadRawTile(Rectangle region)
    {
        throw new NotSupportedException();
    }

    private readonly TiffImageLoaderBase imageLoader;

    private readonly TiffStripReader stripReader;

    private readonly int rowStride;

    private readonly bool isSubsampled;

    private readonly IByteFilter subsamplingFilter;

    private IStateMachine2 state;
}
