/*
 * Prepares strip-based reading of a region of a TIFF image. The constructor works out per-plane
 * row sizes and splits the strip offset table into one slice per sample plane. ReadRegion then
 * picks a reading routine by color model and compression and records the region's top row.
 */
using System;
using ZenviNor;
using ZenviNor.CadExceptions.ImageFormats;
using ZenviNor.FileFormats.Tiff.Enums;
using ZenviNor.FileFormats.Tiff.FileManagement;

/// Strip-oriented TIFF reader.
internal sealed partial class TiffStripRegionReader : TiffRasterDecoder
{
    private readonly TiffTileReader4 img;
    private readonly OffsetTable rows;
    private readonly int bitsPerPixel;
    private readonly int samplePerPixel;

    // counted number of bytes in one row
    private readonly int stride;

    // last byte in one row
    private readonly int runtimePlane;

    private readonly int rowInterval;

    private readonly int colInterval;
    private readonly uint[][] offsetsByPlanes;
    private readonly StripDecompressor procContext;
    private int lastRowNumberJustRead;
    private int currentPosition;

    public TiffStripRegionReader(TiffTileReader4 sourceImage, TiffStreamReader streamContainer, RenderOptions6 options, IRenderOptions2 settings, Rectangle source) : base(streamContainer, options, settings, sourceImage)
    {
        this.img = sourceImage;
        colInterval = source.Left;
        rowInterval = source.Right;
        samplePerPixel = GetLayerSettings().bego;
        if (samplePerPixel <= 0 || samplePerPixel > ushort.MaxValue)
            throw new TiffImageException("Invalid samples per pixel value: " + samplePerPixel);
        procContext = sourceImage.CreateDecoder(Target, GetLayerSettings(), source);
        bitsPerPixel = GetLayerSettings().begm;

        stride = (bitsPerPixel * sourceImage.GetImageWidth() + 7) / 8 / samplePerPixel;
        // Per-plane sizes: the row's bit count is rounded up to whole bytes before it is divided
        // among samples. With 24 bits, width 10 and 3 samples, stride is (240 + 7) / 8 / 3 = 10
        // and this is 239 / 8 / 3 = 9, the last byte index of a plane row.
        runtimePlane = (bitsPerPixel * sourceImage.GetImageWidth() - 1) / 8 / samplePerPixel;
        uint[] offsets = sourceImage.GetDirectory().cfix(TiffTags.StripOffsets);
        rows = new OffsetTable(sourceImage.GetImageHeight(), offsets.Length / samplePerPixel, sourceImage.GetRowsPerStrip());

        // copy offsets between planes
        offsetsByPlanes = new uint[samplePerPixel][];
        // The offsets are split into samplePerPixel equal consecutive runs. For 12 offsets and 3
        // samples the planes get entries 0–3, 4–7 and 8–11, and entries left over from uneven
        // division are dropped.
        int planeLength = offsets.Length / samplePerPixel;
        uint[] buffer = sourceImage.GetDirectory().cfix(TiffTags.StripOffsets);
        for (int i = 0; i < samplePerPixel; i++)
        {
            offsets = new uint[planeLength];
            Array.Copy(buffer, i * planeLength, offsets, 0, planeLength);
            offsetsByPlanes[i] = offsets;
        }
    }

    protected override byte[] ReadRegion(Rectangle rect)
    {
        int y = rect.Top;

        // YCbCr data goes to bpcq unless the compression is JPEG or old-style JPEG; those cases
        // and every other photometric go to bpcp.
        byte[] buffer = (GetLayerSettings().begi == TiffPhotometrics.Ycbcr && (img.GetCompression() != TiffCompressions.Jpeg && img.GetCompression() != TiffCompressions.Ojpeg))
              ? bpcq(rect)
              : bpcp(rect);
        // Set only after the read returns, so a read that throws leaves the previous value.
        lastRowNumberJustRead = y;

        return buffer;
    }
}
