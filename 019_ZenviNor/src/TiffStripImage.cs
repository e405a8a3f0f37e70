/*
 * Decodes a strip-organized TIFF image and passes rectangles of decoded pixels to a region filler.
 * The constructor reads the strip offsets from the TIFF directory, splits them evenly across
 * planes, and derives the per-plane row size and last byte index. It also chooses the background
 * color and builds the decoder and, when visible, a clipper. SetBounds reads pixels for a
 * rectangle and branches on the sixteen-bit flag fixed at construction. It blends associated alpha
 * and then fills through the region filler, recording the rectangle's top in lastRow.
 */
using System;
using ZenviNor;
using ZenviNor.FileFormats.Tiff.FileManagement;

internal sealed partial class TiffStripImage : RasterLayerBase2
{
    private readonly TiffStreamReader streamReader;

    private readonly uint[][] stripOffsetsByPlane;

    private readonly IRegionFiller regionFiller;

    private readonly OffsetTable offsetTable;

    private readonly int bytesPerRow;

    private readonly IBinaryEntry decoder;

    private readonly EntityAppearance appearance;

    /// <summary>
    /// Defaults to white and is replaced by the appearance color only when the appearance has a
    /// nonzero line weight.
    /// </summary>
    private readonly int backgroundColor = ColorUtilities.GetWhiteArgb();

    private readonly int bitsPerSample;

    private readonly int right;

    private readonly int left;

    private readonly int lastByteIndex;

    private readonly TiffTileReader4 tiffReader;

    private readonly int planeCount;

    private readonly IClippable clipper;

    private int lastRow;

    private int stripIndex;

    private bool sixteenBit;

    public TiffStripImage(TiffTileReader4 tiffReader, TiffStreamReader streamReader, IRegionFiller regionFiller, Rectangle bounds, CacheNode cacheNode)
        : base(tiffReader.GetDirectory(), cacheNode)
    {
        left = bounds.Left;
        right = bounds.Right;
        this.regionFiller = regionFiller;
        this.streamReader = streamReader;
        this.tiffReader = tiffReader;
        // This flag is decided once. It governs whether SetBounds expects a long[] or an int[]
        // buffer and what MeasureArea returns.
        SetIsSixteenBit(AreAllCodesSixteen(this.regionFiller, this.tiffReader));
        uint[] offsets = tiffReader.GetDirectory().cfix(ZenviNor.FileFormats.Tiff.Enums.TiffTags.StripOffsets);
        planeCount = GetLayerSettings().bego;
        // A plane count of zero throws DivideByZeroException here, before the remainder check
        // further down runs.
        int stripsPerPlane = offsets.Length / planeCount;
        int[][] colorLookup = TiffRasterBase.BuildColorLookup(GetLayerSettings());
        decoder = tiffReader.CreateDecoder(GetLayerSettings(), colorLookup, bounds, IsSixteenBit());
        bitsPerSample = GetLayerSettings().begm;
        // The row length is rounded up to whole bytes, then split per plane; 8 bits over width 100
        // gives 100 bytes, and 24 bits over width 100 with 3 planes gives (2400+7)/8/3 = 100.
        bytesPerRow = (bitsPerSample * tiffReader.GetImageWidth() + 7) / 8 / planeCount;
        appearance = tiffReader.GetDecoderInfo();
        // This is the 0-based index of the last byte holding image bits; 1 bit per sample over
        // width 10 gives (10-1)/8 = 1.
        lastByteIndex = (bitsPerSample * tiffReader.GetImageWidth() - 1) / 8 / planeCount;
        if (appearance != null && appearance.GetLineWeight() != 0)
        {
            backgroundColor = appearance.GetColor().ToArgb();
        }
        offsetTable = new OffsetTable(tiffReader.GetImageHeight(), offsets.Length / planeCount, tiffReader.GetRowsPerStrip());
        // The offsets must divide evenly across planes; for example, 7 offsets over 2 planes
        // throws with both counts in the message.
        if (offsets.Length % planeCount != 0)
        {
            throw new ZenviNor.CadExceptions.ImageFormats.TiffImageException(string.Format(ResourceStrings2.GetString(-923662801), offsets.Length, GetLayerSettings().bego));
        }
        stripOffsetsByPlane = new uint[planeCount][];
        uint[] allOffsets = tiffReader.GetDirectory().cfix(ZenviNor.FileFormats.Tiff.Enums.TiffTags.StripOffsets);
        for (int i = 0; i < planeCount; i++)
        {
            offsets = new uint[stripsPerPlane];
            // Plane i takes the consecutive block starting at i*stripsPerPlane; for example, 6
            // offsets over 3 planes give plane 1 entries 2 and 3.
            Array.Copy(allOffsets, i * stripsPerPlane, offsets, 0, stripsPerPlane);
            stripOffsetsByPlane[i] = offsets;
        }
        // When the appearance is hidden, clipper stays null. SetBounds and ReleaseManagedResources
        // both check for null before using it.
        if (appearance == null || appearance.IsVisible())
        {
            clipper = CreateRasterLayer(GetLayerSettings(), bounds, appearance);
        }
    }

    private bool IsSixteenBit()
    {
        return sixteenBit;
    }

    private void SetIsSixteenBit(bool value)
    {
        sixteenBit = value;
    }

    public override void SetBounds(Rectangle bounds)
    {
        object pixelData = null;
        int top = bounds.Top;
        // YCbCr data takes the separate YCbCr reader only when the compression is neither JPEG nor
        // OJPEG.
        if (GetLayerSettings().begi == ZenviNor.FileFormats.Tiff.Enums.TiffPhotometrics.Ycbcr && tiffReader.GetCompression() != ZenviNor.FileFormats.Tiff.Enums.TiffCompressions.Jpeg && tiffReader.GetCompression() != ZenviNor.FileFormats.Tiff.Enums.TiffCompressions.Ojpeg)
        {
            pixelData = ReadYCbCrPixels(bounds);
        }
        else
        {
            pixelData = ReadPixels(bounds);
        }
        if (IsSixteenBit())
        {
            // The buffer type must match the sixteen-bit flag; otherwise this cast, or the int[]
            // cast below, throws InvalidCastException.
            long[] widePixels = (long[])pixelData;
            if (tiffReader.HasAssociatedAlpha())
            {
                tiffReader.BlendWithBackground16(widePixels, 0, widePixels.Length);
            }
            // The sixteen-bit path applies no clipper and passes the buffer through the filler
            // cast to IClipper. That cast throws if the filler does not implement it.
            lastRow = top;
            ((IClipper)regionFiller).ClipSegment(bounds, widePixels, bounds.Location, new Point(bounds.Right, bounds.Bottom));
        }
        else
        {
            int[] pixels = (int[])pixelData;
            if (appearance == null || appearance.IsVisible())
            {
                if (clipper != null && clipper.IsOpen())
                {
                    // Clipping runs before alpha blending and filling, so the filler receives
                    // clipped, blended pixels.
                    clipper.Clip(pixels, bounds);
                }
            }
            if (tiffReader.HasAssociatedAlpha())
            {
                tiffReader.BlendWithBackground(pixels, 0, pixels.Length);
            }
            lastRow = top;
            regionFiller.FillRegion(bounds, pixels, bounds.Location, new Point(bounds.Right, bounds.Bottom));
        }
    }

    public override ulong MeasureArea()
    {
        // Returns 8 in sixteen-bit mode and 4 otherwise, matching the element size of the long and
        // int buffers.
        return (ulong)(IsSixteenBit() ? 8 : 4);
    }

    protected override void ReleaseManagedResources()
    {
        if (clipper != null)
        {
            clipper.Dispose();
        }
        base.ReleaseManagedResources();
    }

    /// <summary>
    /// Writes the background color from index up to the smaller of end and limit, and advances
    /// index through the ref so the caller can continue after it. With index 10, end 20 and limit
    /// 15, five entries are written and index becomes 15. A buffer that is neither int[] nor long[]
    /// is left untouched.
    /// </summary>
    private void FillWithBackground(object buffer, int end, int limit, ref int index)
    {
        int count = Math.Min(end - index, limit - index);
        if (!(buffer is int[] pixels))
        {
            if (buffer is long[] widePixels)
            {
                long wideColor = ColorUtilities.ExpandToLong(backgroundColor);
                for (int i = 0; i < count; i++)
                {
                    widePixels[index++] = wideColor;
                }
            }
        }
        else
        {
            for (int j = 0; j < count; j++)
            {
                pixels[index++] = backgroundColor;
            }
        }
    }
}
