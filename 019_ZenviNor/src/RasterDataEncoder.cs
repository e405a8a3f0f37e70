/*
 * Encodes one or more raster images into a single image object with its dictionary fields. The
 * constructors may recolor transparent pixels, then fix the compression mode, measuring trial
 * encodings when the requested mode is Image2d. Writing decodes each image, cropped by margins if
 * set, and fills the base buffer with JPEG or pixel bytes. It stacks the images' heights into one
 * bounds value, then lets the base class write, followed by any palette and mask streams.
 * CreateTransform and WriteFields read the bounds, color space, bit depth and palette state left
 * by that pass.
 */
using System;
using System.IO;

/// <summary>
/// Encodes raster images together with their dictionary fields.
/// </summary>
internal sealed class RasterDataEncoder : XObjectKindProvider
{
    /// <summary>
    /// Input images in order, after PrepareImageData; their heights add up in the written bounds.
    /// </summary>
    private byte[][] images;
    private Margins4 margins;
    private CompressionMode5 compression;
    /// <summary>
    /// Bounds, color space and bit depth describe the most recently decoded image and feed
    /// CreateTransform and WriteFields. SelectCompression sets them only temporarily.
    /// </summary>
    private RasterBounds bounds;
    private SortOrder colorSpace;
    private int bitDepth;
    /// <summary>
    /// Mask and palette writers are created during writing and cleared once they have been written
    /// out.
    /// </summary>
    private aavq maskWriter;
    private PayloadWriter6 paletteWriter;
    /// <summary>
    /// Number of palette colors; WriteFields writes paletteSize - 1 for indexed images.
    /// </summary>
    private int paletteSize;
    private readonly ColorRange colorRange;

    /// <summary> 
    /// Initializes a new instance of the <see cref="RasterDataEncoder"/> class.
    /// </summary>
    /// <param name="context">The conversion context.</param>
    /// <param name="data">The input data in bytes.</param>
    /// <param name="margins">The margins used to crop the image, or null.</param>
    /// <param name="colorRange">The color range, or null.</param>
    /// <param name="texture">The texture that sets the compression, or null.</param>
    internal RasterDataEncoder(ConversionContext context, byte[] data, Margins4 margins, ColorRange colorRange, BitmapTexture texture)
        : base(context)
    {
        images = new byte[1][];
        this.images[0] = data;
        images = PrepareImageData(images);
        this.margins = margins;
        this.compression = this.evnf.GetOptions().axfz();
        this.colorRange = colorRange;
        // A texture's layer overrides the compression taken from the options.
        if (texture != null)
        {
            compression = texture.GetLayer();
        }

        // Image2d is resolved here to a concrete mode by SelectCompression, which decodes
        // images[0] through CreateImage and so needs images and margins assigned first.
        if (this.compression == CompressionMode5.Image2d)
        {
            this.compression = SelectCompression();
        }
    }

    /// <summary> 
    /// Initializes a new instance of the <see cref="RasterDataEncoder"/> class.
    /// </summary>
    /// <param name="context">The conversion context.</param>
    /// <param name="images">The input images in bytes.</param>
    /// <param name="margins">The margins used to crop the images, or null.</param>
    /// <param name="colorRange">The color range, or null.</param>
    /// <param name="texture">The texture that sets the compression, or null.</param>
    internal RasterDataEncoder(ConversionContext context, byte[][] images, Margins4 margins, ColorRange colorRange, BitmapTexture texture)
        : base(context)
    {
        // Each image is prepared on its own; the remaining steps match the single-image
        // constructor.
        this.images = PrepareImageData(images);
        this.margins = margins;
        this.compression = this.evnf.GetOptions().axfz();
        this.colorRange = colorRange;
        if (texture != null)
        {
            compression = texture.GetLayer();
        }
        if (this.compression == CompressionMode5.Image2d)
        {
            this.compression = SelectCompression();
        }
    }

    internal CompressionMode5 GetCompression()
    {
        return this.compression;
    }

    private byte[] PrepareImageData(byte[] data)
    {
        // Recoloring runs only when the axgp option is on and axgn supplies a color; otherwise the
        // input array is returned unchanged.
        if (this.GetContext().GetOptions().axgp() && this.GetContext().GetOptions().axgn() != null)
        {
            using (ImageBuffer image = new ImageBuffer(data))
            {
                image.RecolorTransparentPixels(this.GetContext().GetOptions().axgn());
                using (MemoryStream result = new MemoryStream())
                {
                    // The re-encoded bytes stay JPEG when the source was JPEG; any other source
                    // format becomes PNG.
                    if (image.GetRawFormat() == ImageFormat.Jpeg)
                    {
                        image.Save(result, ImageFormat.Jpeg);
                    }
                    else
                    {
                        image.Save(result, ImageFormat.Png);
                    }

                    data = result.ToArray();
                }
            }
        }

        return data;
    }

    private byte[][] PrepareImageData(byte[][] source)
    {
        var res = new byte[source.Length][];
        for (int i = 0; i < source.Length; i++)
        {
            res[i] = PrepareImageData(source[i]);
        }

        return res;
    }

    /// <summary>
    /// Chooses between the Nd and non-Nd RLE modes by encoding images[0] both ways in memory. JPEG
    /// passthrough is chosen only when evnf is enabled and the data is JPEG.
    /// </summary>
    private CompressionMode5 SelectCompression()
    {
        byte[] originalData = this.images[0];
        if (this.evnf.IsEnabled())
        {
            // When the flag is enabled no size comparison is made: non-JPEG data gets the Nd RLE
            // mode and JPEG data is passed through as DwgEldeTix.
            if (ImageFormatDetector.DetectFormat(originalData) != ImageFormat.Jpeg)
            {
                return CompressionMode5.NdImage2dCompressedRle;
            }

            return CompressionMode5.DwgEldeTix;
        }

        using (ImageBuffer image = CreateImage(originalData))
        {
            // CreateTransform reads bounds, color space and bit depth, so these are set from the
            // probed image for the trial encodings and restored afterwards.
            var backupOriginalBounds = bounds;
            var backupOriginalColorSpace = colorSpace;
            var backupOriginalDepth = bitDepth;

            this.bounds = RasterBounds.CreateWithDpi(image.GetWidth(), image.GetHeight(), image.GetHorizontalResolution(), image.GetVerticalResolution());
            EncodedBlock imageBytes = image.LockPixels(false, false);
            this.colorSpace = SortOrder.FromKind(imageBytes.GetElementKind());
            this.bitDepth = imageBytes.GetLength();
            // Raw size treats bitDepth as bits per pixel: a 100 x 50 image at 24 gives 100 * 50 *
            // 24 / 8 = 15000 bytes.
            long rawSize = ((long)image.GetWidth() * image.GetHeight() * this.bitDepth) / 8; // calculate actual image size in bytes for raw data

            // Nd RLE is the default and wins ties. Non-Nd RLE is taken only when strictly smaller
            // than both the raw size and the Nd size. With raw 15000, Nd 9000 and non-Nd 8000 the
            // result is non-Nd; with Nd 16000 and non-Nd 15000 it stays Nd.
            var selectedCompression = CompressionMode5.NdImage2dCompressedRle;
            var streamSize = this.ComputeStreamLength(imageBytes.GetPrimaryBytes(), CompressionMode5.NdImage2dCompressedRle);

            if (streamSize < rawSize)
            {
                rawSize = streamSize;
                selectedCompression = CompressionMode5.NdImage2dCompressedRle;
            }

            streamSize = this.ComputeStreamLength(imageBytes.GetPrimaryBytes(), CompressionMode5.NonNdImage2dCompressedRle);
            if (streamSize < rawSize)
            {
                selectedCompression = CompressionMode5.NonNdImage2dCompressedRle;
            }

            this.bounds = backupOriginalBounds;
            this.colorSpace = backupOriginalColorSpace;
            this.bitDepth = backupOriginalDepth;

            return selectedCompression;
        }
    }

    // only compute stream length using certain algorithm
    private long ComputeStreamLength(byte[] data, CompressionMode5 mode)
    {
        // The compression field is swapped so CreateTransform builds the trial transform. It is
        // restored in finally even if encoding throws.
        CompressionMode5 backupCompression = this.compression;
        this.compression = mode;
        try
        {
            ImageDataSourceBase serializerBase = this.CreateTransform();
            using (var memoryStream = new MemoryStream())
            {
                using (Stream zippedStream = serializerBase.__n1c84983e9243ec52dec9b4f7(memoryStream))
                {
                    zippedStream.Write(data, 0, data.Length);
                }

                // The length is read after the compression stream is closed, so it reflects all
                // compressed output.
                return memoryStream.ToArray().LongLength;
            }
        }
        finally
        {
            this.compression = backupCompression;
        }
    }

#pragma warning disable SA1126
    /// <summary>
    /// If writing fails, the first image is replaced by BinaryUtil.ReadResourceBytes and margins
    /// are dropped, so the retry decodes uncropped. An exception in the retry propagates.
    /// </summary>
    public override void __n7fe0e7567112dcee212e8ace(OffsetTableWriter stream)
    {
        try
        {
            this.WriteImages(stream);
        }
        catch (Exception)
        {
            this.images[0] = BinaryUtil.ReadResourceBytes();
            this.margins = null;
            this.WriteImages(stream);
        }
    }

#pragma warning restore SA1126

    private void WriteImages(OffsetTableWriter stream)
    {
        var totalHeight = 0;
        for (var i = 0; i < this.images.Length; i++)
        {
            using (ImageBuffer imgCurrent = this.CreateImage(this.images[i]))
            {
                totalHeight += imgCurrent.GetHeight();
                this.bounds = RasterBounds.CreateWithDpi(imgCurrent.GetWidth(), imgCurrent.GetHeight(), imgCurrent.GetHorizontalResolution(), imgCurrent.GetVerticalResolution());

                // A bitonal image with a palette writes its palette and turns DwgEldeTix into Nd
                // RLE, so it goes through WritePixels. The changed mode stays for later images and
                // for the base write.
                if (imgCurrent.GetPixelKind() == PixelKind.BitonalWithPalette)
                {
                    this.WritePalette(imgCurrent.GetPalette());

                    if (this.compression == CompressionMode5.DwgEldeTix)
                    {
                        this.compression = CompressionMode5.NdImage2dCompressedRle;
                    }
                }

                this.WriteImage(imgCurrent);
            }
        }

        // Images are stacked vertically: bounds take the last image's width and DPI with the
        // summed height, so 100 x 40 and 100 x 60 images give 100 x 100.
        this.bounds = RasterBounds.CreateWithDpi(this.bounds.GetWidth(), totalHeight, this.bounds.GetDpiX(), this.bounds.GetDpiY());
        base.__n7fe0e7567112dcee212e8ace(stream);

        // Palette and mask streams are written after the base object and then cleared, so a later
        // write does not emit them again.
        if (this.paletteWriter != null)
        {
            this.paletteWriter.__n7fe0e7567112dcee212e8ace(stream);
            this.paletteWriter = null;
        }

        if (this.maskWriter != null)
        {
            this.maskWriter.__n7fe0e7567112dcee212e8ace(stream);
            this.maskWriter = null;
        }
    }

    private ImageBuffer CreateImage(byte[] data)
    {
        // Cropping applies only when margins exist and HasPositive reports true; otherwise the
        // bytes are decoded as they are.
        return this.margins != null && this.margins.HasPositive() ? this.margins.CropImage(data) : new ImageBuffer(data);
    }

    [Portable(true)]
    private void WriteImage(ImageBuffer image)
    {
        if (this.compression == CompressionMode5.DwgEldeTix)
        {
            this.WriteJpeg(image);
        }
        else
        {
            // Only Image3d and Image2dCompressedRle lock pixels with isRleV20 set; CreateTransform
            // serves these same modes with EntityWriter5.
            this.WritePixels(image, this.compression == CompressionMode5.Image3d || this.compression == CompressionMode5.Image2dCompressedRle);
        }
    }

    private void WriteJpeg(ImageBuffer image)
    {
        // The JPEG bytes go into the base buffer; the pixels are locked afterwards only to obtain
        // the mask data.
        image.SaveJpeg(this.GetBuffer(), this.evnf.GetOptions().axgb());
        bool drawFromZero = !this.evnf.IsEnabled();
        bool drawPartially = !drawFromZero;
        EncodedBlock imageBytes = image.LockPixels(false, drawPartially);

        // A mask writer is created only when the locked block is flagged and evnf is not enabled,
        // built from the secondary bytes and the current bounds.
        if (imageBytes.GetIsFlagged() && drawFromZero)
        {
            this.maskWriter = new aavq(this.evnf, imageBytes.GetSecondaryBytes(), this.bounds.GetWidth(), this.bounds.GetHeight());
        }

        switch (image.GetPixelKind())
        {
            case PixelKind.Grayscale:
                this.colorSpace = SortOrder.GetSecondary();
                this.bitDepth = 8;
                break;
            case PixelKind.Rgb:
                this.colorSpace = SortOrder.GetPrimary();
                this.bitDepth = 8;
                break;
            // Only grayscale and RGB images can be described as JPEG here; any other pixel kind
            // throws.
            default:
                throw new InvalidOperationException(ResourceStrings2.GetString(-922785889));
        }
    }

    private void WritePixels(ImageBuffer image, bool isRleV20)
    {
        bool drawFromZero = !this.evnf.IsEnabled();
        bool drawPartially = !drawFromZero;

        EncodedBlock imageBytes = image.LockPixels(isRleV20, drawPartially);
        // The primary bytes go into the base buffer unchanged; color space and bit depth follow
        // the locked block rather than the decoded image.
        this.WriteByteRange(imageBytes.GetPrimaryBytes(), 0, imageBytes.GetPrimaryBytes().Length);
        this.colorSpace = SortOrder.FromKind(imageBytes.GetElementKind());
        this.bitDepth = imageBytes.GetLength();
        if (imageBytes.GetIsFlagged() && drawFromZero)
        {
            this.maskWriter = new aavq(this.evnf, imageBytes.GetSecondaryBytes(), this.bounds.GetWidth(), this.bounds.GetHeight());
        }
    }

    private void WritePalette(ArgbColor3[] colors)
    {
        // Each color adds three bytes in red, green, blue order with alpha dropped, so a two-color
        // palette writes six bytes.
        this.paletteWriter = new PayloadWriter6(this.evnf);
        this.paletteSize = colors.Length;
        for (int i = 0; i < this.paletteSize; i++)
        {
            this.paletteWriter.WriteByte((byte)colors[i].Red2());
            this.paletteWriter.WriteByte((byte)colors[i].Green2());
            this.paletteWriter.WriteByte((byte)colors[i].Blue2());
        } 
    }
#pragma warning restore SA1205 // Partial elements should declare access
#pragma warning restore SA1202 // Elements should be ordered by access
    /// <summary>
    /// Maps the compression mode to its stream transform; Container returns null and any unlisted
    /// mode throws.
    /// </summary>
    internal override ImageDataSourceBase CreateTransform()
    {
        switch (this.compression)
        {
            case CompressionMode5.Image3d:
            case CompressionMode5.Image2dCompressedRle:
                return new EntityWriter5(this.compression, this.bounds);
            case CompressionMode5.NdImage2dCompressedRle:
                return new BrotliTransform();
            case CompressionMode5.DwgEldeTix:
                return new ContentStreamFilter();
            case CompressionMode5.NonNdImage2dCompressedRle:
            case CompressionMode5.BitonalCompressedRle:
                // The RLE compressor is configured from the current bit depth, bounds width and
                // color-space rank, so those fields must describe the image being encoded. Only
                // the non-Nd mode enables the header.
                CompressionFilter bitonalRleCompressor = new CompressionFilter();
                bitonalRleCompressor.SetBlockSize(this.bitDepth);
                bitonalRleCompressor.SetMemLevel(this.bounds.GetWidth());
                bitonalRleCompressor.SetWindowBits(this.colorSpace.GetRank());
                bitonalRleCompressor.SetUseHeader(this.compression == CompressionMode5.NonNdImage2dCompressedRle);
                return bitonalRleCompressor;
            case CompressionMode5.Container:
                return null; // serialized using block
            case CompressionMode5.WmfEldeTix:
                return new StreamFilter();
            default:
                throw new InvalidOperationException(ResourceStrings2.GetString(-922785935));
        }
    }

#pragma warning disable SA1201 // Elements should appear in the correct order
#pragma warning disable SA1202 // Elements should be ordered by access
#pragma warning disable SA1205 // Partial elements should declare access
    /// <summary>
    /// Writes dictionary entries from state set during writing: stacked width and height, optional
    /// color range, format, bit depth and mask index. An indexed color space dereferences
    /// paletteWriter, so a palette must have been written.
    /// </summary>
    internal override void WriteFields(OffsetTableWriter stream)
    {
        stream.WriteEntry(ResourceStrings2.GetString(-922785460), ResourceStrings2.GetString(-922786559));
        stream.WriteEntry(ResourceStrings2.GetString(-922785159), ResourceStrings2.GetString(-922786012));

        stream.WriteEntry(ResourceStrings2.GetString(-922785993), this.bounds.GetWidth());
        stream.WriteEntry(ResourceStrings2.GetString(-922785990), this.bounds.GetHeight());

        if (this.colorRange != null)
        {
            // if color range was set, write its bounds
            int[] graphicsBounds = { this.colorRange.Min().Red2(), this.colorRange.Max().Red2(), this.colorRange.Min().Green2(), this.colorRange.Max().Green2(), this.colorRange.Min().Blue2(), this.colorRange.Max().Blue2() };
            // The six values run min then max for red, green and blue in turn.
            stream.WriteEntry(ResourceStrings2.GetString(-922786036), graphicsBounds);
        }
        // encode image file format

        if (this.colorSpace == SortOrder.GetQuaternary())
        {
            // indexed image format
            stream.WriteEntry(
                ResourceStrings2.GetString(-922786032),
                string.Format(ResourceStrings2.GetString(-922781458), this.colorSpace.GetLabel(), this.paletteSize - 1, this.paletteWriter.FormatIndex()));
        }
        else
        {
            // not indexed image format
            stream.WriteEntry(
                ResourceStrings2.GetString(-922786032),
                string.Format(ResourceStrings2.GetString(-922784973), this.colorSpace.GetLabel()));
        }

        // encode bit depth
        stream.WriteEntry(ResourceStrings2.GetString(-922786690), this.bitDepth);

        // The mask entry appears only when a mask writer exists at this point.
        if (this.maskWriter != null)
        {
            stream.WriteEntry(ResourceStrings2.GetString(-922781489), this.maskWriter.FormatIndex());
        }
    }
}
