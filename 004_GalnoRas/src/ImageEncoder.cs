using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;

/// <summary>
/// Represents an image to be included in a PDF/A document.
/// </summary>
internal sealed class ImageEncoder
{
    /// <summary>
    /// The source image itself.
    /// </summary>
    private readonly byte[] sourceData;

    /// <summary>
    /// The options specifying how the image may be altered in order to optimize the integrated image.
    /// </summary>
    private readonly RelativeBounds masking;

    /// <summary>
    /// The options specifying how the integrated image should be treated by the codec.
    /// </summary>
    private readonly RenderSettings5 settings;

    /// <summary>
    /// The physical box of the image. If the image is rotated, this box is already transformed, i.e. its horizontal
    /// and vertical size are swapped, if the rotation is sideways.
    /// </summary>
    private RasterMetrics metrics;

    /// <summary>
    /// The color palette of this image. Contains at most 256 colors. Is null of an indexed color model is not used.
    /// only when alpha value need to be added to the image in StreamEncoder.
    /// </summary>
    private ArgbColor3[] palette;

    /// <summary>
    /// The color space object for this image.
    /// </summary>
    private ColorSpace3 colorSpace;

    /// <summary>
    /// The number of bits per color channel. Most of the time, this field is 8.
    /// </summary>
    private int bitsPerComponent;

    /// <summary>
    /// An optional soft mask for transparency.
    /// </summary>
    private byte[] softMask;

    /// <summary>
    /// Specifies whether the image has an alpha channel, and the soft mask is transparency graphics generated based
    /// on the alpha values. If false, no alpha correction will be done.
    /// </summary>
    private bool hasAlphaMask;

    /// <summary>
    /// A list of the masks to be applied. Null if no masks are to be applied.
    /// </summary>
    private readonly List<TransformMatrix> masks = new List<TransformMatrix>();

    /// <summary>
    /// The ratio of the physical width of the image after the document rotation is corrected and width of the image
    /// box on the page, identical to the copy box given as a command line option or via the web form. Used to scale
    /// the image when it is too large or too costly to be included. Downsampling is or should be considered if this
    /// value is greater than one.
    /// </summary>
    private double horizontalScale;

    /// <summary>
    /// The ratio of the physical height of the image after the document rotation is corrected and height of the
    /// image box on the page, identical to the copy box given as a command line option or via the web form. Used to
    /// scale the image when it is too large or too costly to be included. Downsampling is or should be considered
    /// only if this value is bigger than one.
    /// </summary>
    private double verticalScale;

    /// <summary>
    /// Specifies whether the internal Image object should be disposed of when finished. Needed for custom objects
    /// that cannot be included directly.
    /// </summary>
    private bool keepsSourceBitmap;

    /// <summary>
    /// Codec choice happens here, before any pixel work. Outside CMYK mode, an unset codec (0)
    /// becomes Flate for JFIF sources and Default for all others. A codec the caller did set is
    /// kept.
    /// </summary>
    private ImageEncoder(byte[] source, RelativeBounds opts, RenderSettings5 pars)
    {
        sourceData = source;
        masking = opts;
        settings = pars;

        if (!settings.GetCompact())
        {
            if (settings.GetHost() == 0)
            {
                settings.SetHost(ImageDecoder.DetectImageKind(sourceData) == ImageKind.JFIF ? ImageCodec.Flate : ImageCodec.Default);
            }
        }
        else
        {
            // The warning reads the codec the caller chose, so it must run before the codec is
            // forced to Default below. Unset (0) and Default pass without a warning.
            this.WarnUnsupportedCmykCodec();

            settings.SetHost(ImageCodec.Default);
        }
    }

    /// <summary>
    /// Externally provides encoder for image
    /// </summary>
    /// <param name="options">The options for working with pdf</param>
    /// <param name="source">The source image.</param>
    /// <param name="masking">The options specifying how the image may be altered in order to optimize the integrated image.</param>
    /// <returns>The initialized instance of the <see cref="ImageEncoder"/> class.</returns>
    internal static ImageEncoder CreateForPage(FormFieldContext options, byte[] source, RelativeBounds masking)
    {
        var pars = new RenderSettings5();
        pars.SetHost(options.Parent().GetImageCodec());
        pars.SetOpacity(options.Parent().GetImageQuality());
        pars.SetLocked(options.DocumentInfo().GetPreserveTransparency());
        pars.SetEnabled(options.Parent().GetDownsampling().IsEnabled());
        pars.SetResolution(options.Parent().GetDownsampling().GetResolution());
        pars.SetMargin(options.Parent().GetDownsampling().GetThreshold());
        pars.SetTheme(options.Parent().GetWarningHandler());
        // Warnings from this encoder are logged under the PdfA1b category.
        pars.SetPalette(LogCategory.PdfA1b);
        pars.SetAnimated(options.Parent().GetKeepAlphaChannel());
        // CMYK color mode turns on the compact flag, which the constructor and EncodeNative act
        // on.
        pars.SetCompact(options.Parent().GetColorMode() == ColorMode.Cmyk);
        pars.SetPrintable(options.Parent().GetInvertCmyk());

        return new ImageEncoder(source, masking, pars);
    }

    /// <summary>
    /// Externally provides encoder for image
    /// </summary>
    /// <param name="options">The options for working with xps.</param>
    /// <param name="source">The source image.</param>
    /// <param name="masking">The options specifying how the image may be altered in order to optimize the integrated image.</param>
    /// <returns>The initialized instance of the <see cref="ImageEncoder"/> class.</returns>
    internal static ImageEncoder CreateForImage(SortedEntryWriter options, byte[] source, RelativeBounds masking)
    {
        // Only the codec, the warning handler and the log category come from the XPS options, and
        // the alpha channel is never kept. Every other setting keeps the value a new
        // RenderSettings5 starts with.
        var pars = new RenderSettings5();
        pars.SetHost(options.GetOptions().GetImageCodec());
        pars.SetTheme(options.GetOptions().GetWarningHandler());
        pars.SetPalette(LogCategory.PdfX1a);
        pars.SetAnimated(false);

        return new ImageEncoder(source, masking, pars);
    }

    /// <summary>
    /// Commands to add a mask to the collection of masks.
    /// </summary>
    /// <param name="value">Specifies the mask to be added to the collection of masks.</param>
    public void AddClipPath(TransformMatrix value)
    {
        masks.Add(value);
    }

    /// <summary>
    /// Attempts to add the source image to an open PDF stream.
    /// </summary>
    internal void WriteImage(Stream stream)
    {
        // WriteImage must run before CreateFilter and GetImageInfo. Metrics, color space, bits per
        // component and possibly the codec itself are set only while writing.
        using (BitmapCanvas bitmap = this.PrepareBitmap())
        {
            // Metrics describe the bitmap after cropping and downsampling, not the source data.
            metrics = RasterMetrics.CreateWithDpi(
                bitmap.GetWidth(),
                bitmap.GetHeight(),
                bitmap.GetHorizontalResolution(),
                bitmap.GetVerticalResolution());

            this.EncodeBitmap(bitmap, stream);
        }
    }

    /// <summary>
    /// Converts and postprocesses the image data.
    /// </summary>
    /// <returns>The postprocessed internal image data.</returns>
    private BitmapCanvas PrepareBitmap()
    {
        BitmapCanvas bitmap = null;
        BitmapCanvas result;
        RasterMetrics boundingBox;

        try
        {
            bitmap = new BitmapCanvas(sourceData);

            bool automaticCropApplies;
            // Cropping applies only when masking is present and reports a positive offset. A null
            // masking always keeps the full image.
            if (masking != null)
            {
                automaticCropApplies = masking.HasPositiveOffset();
            }
            else
            {
                automaticCropApplies = false;
            }

            // The size comes from the encoded source via ReadMetrics, not from the decoded bitmap.
            boundingBox = ImageDecoder.ReadMetrics(sourceData);

            Rectangle croppingRectangle;
            if (automaticCropApplies)
            {
                croppingRectangle = masking.ApplyToRectangle(new Rectangle(
                    Point.Empty,
                    boundingBox.GetSize()));
            }
            else
            {
                croppingRectangle = new Rectangle(
                    Point.Empty,
                    boundingBox.GetSize());
            }

            Rectangle croppingBox2 = croppingRectangle;

            // GetTargetSize must run before ShouldResize, because ShouldResize reads the
            // horizontal and vertical scale that GetTargetSize stores.
            var targetSize = this.GetTargetSize(croppingBox2.Size);
            var isResized = this.ShouldResize(croppingBox2.Size, targetSize, bitmap);
            // When resizing is rejected, the crop size is kept, so Resample below only crops.
            targetSize = isResized ? targetSize : croppingBox2.Size;

            // With neither crop nor resize, the decoded bitmap itself is returned. The flag stops
            // the finally block from disposing it, and the caller's using block then owns it.
            if (!automaticCropApplies && !isResized)
            {
                this.keepsSourceBitmap = true;

                result = bitmap;
            }
            else
            {
                var croppedBitmap = bitmap.Resample(
                    croppingBox2,
                    targetSize,
                    bitmap.GetHorizontalResolution(),
                    bitmap.GetVerticalResolution());

                this.keepsSourceBitmap = false;

                result = croppedBitmap;
            }
        }
        finally
        {
            // Disposes the decoded bitmap whenever a resampled copy is returned in its place.
            if (bitmap != null && !this.keepsSourceBitmap)
            {
                bitmap.Dispose();
            }
        }

        return result;
    }

    /// <summary>
    /// Computes the pixel size for downsampling. It returns the source size unchanged when there
    /// are no clip masks or downsampling is disabled, and in that case the scale fields are not
    /// updated.
    /// </summary>
    private Size GetTargetSize(Size sourceSize)
    {
        if (masks.Count == 0 || !settings.GetEnabled())
        {
            return sourceSize;
        }

        const float Extent = 1f;

        double maximumWidth = 0;
        double maximumHeight = 0;

        // Each mask maps a unit square onto the page. The edge lengths from corner 0 to 1 and from
        // 0 to 3 give the placed width and height in points. The largest placement wins, so the
        // image keeps enough pixels for its biggest use.
        foreach (var mask in masks)
        {
            var corners = mask.TransformCorners(new RectangleF(0, 0, Extent, Extent));

            var width = GeometryHelpers.GetDistance(corners[0], corners[1]);
            var height = GeometryHelpers.GetDistance(corners[0], corners[3]);

            maximumWidth = width > maximumWidth ? width : maximumWidth;
            maximumHeight = height > maximumHeight ? height : maximumHeight;
        }

        // The scale is pixels per inch of the placed image. Example: 1200 px across 288 pt (4 in)
        // gives 300.
        horizontalScale = sourceSize.Width / UnitConverter5.PointsToInches(maximumWidth);
        verticalScale = sourceSize.Height / UnitConverter5.PointsToInches(maximumHeight);

        // A ratio below 1 means the image is denser than the target resolution. Example: a target
        // of 150 over a scale of 300 gives 0.5, so 1200 px becomes 600. Ratios of 1 or more keep
        // the size, so images are never upsampled.
        var horizontalMaskingResolutionRatio = settings.GetResolution() / horizontalScale;
        var verticalMaskingResolutionRatio = settings.GetResolution() / verticalScale;

        var targetWidth = horizontalMaskingResolutionRatio < 1 ? FloatComparer.RoundToInt(sourceSize.Width * horizontalMaskingResolutionRatio) : sourceSize.Width;
        var targetHeight = verticalMaskingResolutionRatio < 1 ? FloatComparer.RoundToInt(sourceSize.Height * verticalMaskingResolutionRatio) : sourceSize.Height;

        return new Size(targetWidth, targetHeight);
    }

    /// <summary>
    /// Resizes if the image if it is considered beneficial.
    /// </summary>
    /// <param name="sourceSize"></param>
    /// <param name="targetSize"></param>
    /// <param name="bitmap"></param>
    /// <returns></returns>
    private bool ShouldResize(Size sourceSize, Size targetSize, BitmapCanvas bitmap)
    {
        // A nonzero threshold blocks resizing when either axis is at or below it in pixels per
        // inch. A zero threshold skips this check.
        if (settings.GetMargin() != 0)
        {
            // Check if an upper limit is reached.
            var resolutionLimitIsReached = horizontalScale <= settings.GetMargin() || verticalScale <= settings.GetMargin();

            if (resolutionLimitIsReached)
            {
                return false;
            }
        }

        int sourceBytesPerPixel;
        int targetBytesPerPixel;

        // These are bytes per pixel before and after resampling. An indexed source counts 1 byte
        // but its resampled copy counts 3, which shrinks the expected saving.
        switch (bitmap.GetColorSpaceKind())
        {
            case ColorSpaceKind.Rgb:

                sourceBytesPerPixel = 3;
                targetBytesPerPixel = 3;

                break;

            case ColorSpaceKind.Gray:

                sourceBytesPerPixel = 1;
                targetBytesPerPixel = 1;

                break;

            case ColorSpaceKind.Indexed:

                sourceBytesPerPixel = 1;
                targetBytesPerPixel = 3;

                break;

            default:

                // Any other color space kind aborts the whole encode with this exception.
                throw new InvalidOperationException("Unexpected color model.");
        }

        // Resizing must save more than 76800 raw bytes. Example: 1000x1000 RGB is 3,000,000 bytes,
        // and a 500x500 target is 750,000 + 76,800, well below that, so the decision passes on to
        // IsScalingBeneficial.
        if (targetSize.Width * targetSize.Height * targetBytesPerPixel + 76800 >= sourceSize.Width * sourceSize.Height * sourceBytesPerPixel)
        {
            // Not enough scaling potential.
            return false;
        }

        return this.IsScalingBeneficial(sourceSize, targetSize, bitmap);
    }

    /// <summary>
    /// Verifies whether scaling the bitmap would likely result in a smaller image.
    /// </summary>
    /// <param name="sourceSize"></param>
    /// <param name="targetSize"></param>
    /// <param name="bitmap"></param>
    /// <returns>True if scaling is beneficial.</returns>
    private bool IsScalingBeneficial(Size sourceSize, Size targetSize, BitmapCanvas bitmap)
    {
        // We can determine whether scaling is beneficial quite easily for the Flate case.
        if (settings.GetHost() != ImageCodec.Flate || !this.CanStoreDirectly(bitmap))
        {
            // Only a Flate codec with a directly storable JFIF source can be measured. Every other
            // case assumes scaling pays off.
            return true;
        }

        // Test-encodes a full scaled copy at the configured quality, which costs one extra
        // resample and encode per image.
        using (var scaledBitmap = bitmap.Resample(new Rectangle(Point.Empty, sourceSize), targetSize, bitmap.GetHorizontalResolution(), bitmap.GetVerticalResolution()))
        using (var scaledStream = new MemoryStream())
        {
            scaledBitmap.Save(scaledStream, settings.GetOpacity());

            // An equal size counts as beneficial.
            return scaledStream.Length <= sourceData.Length;
        }
    }

    /// <summary>
    /// Decides the best method to compress and export the image data.
    /// </summary>
    /// <param name="bitmap">The source image as a bitmap.</param>
    [MarkerAttribute2(true)]
    private void EncodeBitmap(BitmapCanvas bitmap, Stream stream)
    {
        // WriteOpaque throws on indexed bitmaps, so indexed data never takes the Flate path. The
        // change persists in settings and therefore also decides which filter CreateFilter
        // returns.
        if (bitmap.GetColorSpaceKind() == ColorSpaceKind.Indexed && settings.GetHost() == ImageCodec.Flate)
        {
            settings.SetHost(ImageCodec.Default);
        }

        switch (settings.GetHost())
        {
            case ImageCodec.Flate:

                this.EncodeWithFlate(bitmap, stream);

                break;

            case ImageCodec.AutomaticCompression:
            case ImageCodec.AdoliD2Compression:

                // Both codecs use the native encoder with JFIF enabled. All remaining codecs,
                // Default included, use it with JFIF off.
                this.EncodeNative(bitmap, true, stream);

                break;

            default:

                this.EncodeNative(bitmap, false, stream);

                break;
        }
    }

    /// <summary>
    /// Handles compression and export if the PDF/A1-b compliant Flate filter should be used.
    /// </summary>
    /// <param name="bitmap">The source image as a bitmap.</param>
    /// <param name="stream">The stream.</param>
    private void EncodeWithFlate(BitmapCanvas bitmap, Stream stream)
    {
        // Path order: opaque images are written as they are. Transparency that may not be kept is
        // flattened onto white with a warning. Kept transparency is split off as a soft mask.
        if (!bitmap.HasTransparency())
        {
            this.WriteOpaque(bitmap, stream);
            return;
        }

        if (!settings.GetLocked())
        {
            this.WarnTransparencyRemoved();

            this.WriteWithBackground(bitmap, stream, ArgbColor3.White);

            return;
        }

        // ExtractAlpha yields null for non-RGB bitmaps, which then fall through to WriteOpaque
        // with no soft mask.
        softMask = ExtractAlpha(bitmap);

        if (softMask != null && settings.GetAnimated())
        {
            // With the alpha channel kept, color is flattened onto black while the soft mask holds
            // the transparency.
            this.WriteWithBackground(bitmap, stream, ArgbColor3.Black);

            return;
        }

        this.WriteOpaque(bitmap, stream);
    }

    /// <summary>
    /// Extracts the alpha bytes from a certain bitmap.
    /// </summary>
    /// <param name="bitmap">The bitmap the alpha bytes should be extracted from.</param>
    /// <returns>Returns an array stored with the alpha bytes.</returns>
    private static byte[] ExtractAlpha(BitmapCanvas bitmap)
    {
        if (bitmap.GetColorSpaceKind() != ColorSpaceKind.Rgb)
        {
            return null;
        }

        if (!bitmap.HasTransparency())
        {
            return null;
        }

        return bitmap.GetAlphaValues();
    }

    /// <summary>
    /// Stores the source image into the stream.
    /// </summary>
    /// <param name="bitmap">The subject to be stored.</param>
    /// <param name="stream">The stream to store the image to.</param>
    /// <param name="color">The background color.</param>
    private void WriteWithBackground(BitmapCanvas bitmap, Stream stream, ArgbColor3 color)
    {
        // Creates a canvas of the same size and resolution, filled with the background color
        // before the source pixels are copied over it.
        using (var withoutAlpha = new BitmapCanvas(
            bitmap.GetWidth(),
            bitmap.GetHeight(),
            bitmap.GetHorizontalResolution(),
            bitmap.GetVerticalResolution(),
            PixelFormat.Format32bppArgb))
        {
            using (var withoutAlphaSurface = new Graphics2(withoutAlpha))
            {
                withoutAlphaSurface.FillRectangleFromColorSource(color, 0f, 0f, bitmap.GetWidth(), bitmap.GetHeight());
            }

            var bounds = new Rectangle(0, 0, bitmap.GetWidth(), bitmap.GetHeight());

            // Copy again, the PixelFormat of the new bitmap is 32bpp, but no alpha will be blitted.
            bitmap.CopyTo(bounds, withoutAlpha, bounds);

            withoutAlpha.Save(stream, settings.GetOpacity());
        }

        // These fields are set on both the white and the black background path, so hasAlphaMask
        // becomes true on either.
        colorSpace = ColorSpace3.GetGrayscaleSpace();
        bitsPerComponent = 8;
        hasAlphaMask = true;
    }

    /// <summary>
    /// Stores the source image into the stream.
    /// </summary>
    /// <param name="bitmap">The subject to be stored.</param>
    /// <param name="stream">The stream to store the image to.</param>
    private void WriteOpaque(BitmapCanvas bitmap, Stream stream)
    {
        // A directly storable JFIF source is copied byte for byte, which avoids a second lossy
        // encode. Otherwise the bitmap is encoded at the configured quality.
        if (this.CanStoreDirectly(bitmap))
        {
            stream.Write(sourceData, 0, sourceData.Length);
        }
        else
        {
            bitmap.Save(stream, settings.GetOpacity());
        }

        // The color space fields follow the bitmap's kind. Indexed and any other kind throw, which
        // is why EncodeBitmap moves indexed input off the Flate path.
        switch (bitmap.GetColorSpaceKind())
        {
            case ColorSpaceKind.Rgb:

                colorSpace = ColorSpace3.GetGrayscaleSpace();
                bitsPerComponent = 8;

                break;

            case ColorSpaceKind.Gray:

                colorSpace = ColorSpace3.GetIndexedSpace();
                bitsPerComponent = 8;

                break;

            case ColorSpaceKind.Indexed:

            default:

                throw new InvalidOperationException("Unexpected color model.");
        }

        return;
    }

    /// <summary>
    /// Determines whether the bitmap can be stored without modifications.
    /// </summary>
    /// <param name="bitmap">The bitmap to be tested.</param>
    /// <returns>True if direct storage is possible.</returns>
    private bool CanStoreDirectly(BitmapCanvas bitmap)
    {
        // Direct storage needs a JFIF source that is not indexed, not transformed and requested at
        // quality 100. Any lower quality could only be honored by re-encoding.
        return bitmap.GetFrameInfo() == ImageKind.JFIF && bitmap.GetColorSpaceKind() != ColorSpaceKind.Indexed && !bitmap.IsTransformed() && settings.GetOpacity() == 100;
    }

    /// <summary>
    /// Handles compression by native encoders.
    /// </summary>
    /// <param name="bitmap">The source image as a bitmap.</param>
    /// <param name="useJfif">A value indicating whether the JFIF codec should be used.</param>
    /// <param name="stream">The stream to write the encoded data to.</param>
    private void EncodeNative(BitmapCanvas bitmap, bool useJfif, Stream stream)
    {
        ImageSampleData encoded = null;

        // Transparent data uses EncodeWithAlpha only when JFIF is off and transparency is not
        // preserved. All other cases use Encode.
        if (bitmap.HasTransparency())
        {
            if (!useJfif && !settings.GetLocked())
            {
                encoded = bitmap.EncodeWithAlpha();
            }
            else
            {
                encoded = bitmap.Encode(useJfif);
            }
        }
        else
        {
            encoded = bitmap.Encode(useJfif);
        }

        // Step order matters. Transparency is dropped first, remaining alpha is prepared next,
        // then compact mode converts, and only after that are color space, bit depth, palette and
        // mask read from the final data.
        if (!settings.GetLocked())
        {
            this.DropTransparency(encoded);
        }

        if (encoded.HasAlpha())
        {
            this.PrepareAlpha(encoded);
        }

        // In compact mode, a color space that cannot be converted is kept as it is after a
        // warning.
        if (settings.GetCompact())
        {
            if (encoded.IsSupportedColorSpace())
            {
                encoded = encoded.ConvertToRgb();
            }
            else
            {
                this.WarnUnsupportedColorMode();
            }
        }

        colorSpace = ColorSpace3.FromColorSpaceType(encoded.GetColorSpace());
        bitsPerComponent = encoded.GetBitsPerComponent();

        if (encoded.GetColorSpace() == ColorSpaceKind.Indexed)
        {
            palette = encoded.GetColorPalette();
        }

        if (encoded.HasAlpha())
        {
            softMask = encoded.GetMask();
        }

        stream.Write(encoded.GetData(), 0, encoded.GetData().Length);
    }

    /// <summary>
    /// Adapt an image to drop transparency.
    /// </summary>
    /// <param name="encoded">
    /// The encoded image for which the transparency should be dropped.
    /// </param>
    private void DropTransparency(ImageSampleData encoded)
    {
        // Images without alpha are left untouched and no warning is logged.
        if (!encoded.HasAlpha())
        {
            return;
        }

        // Only RGB data is blended onto white. Other color spaces just lose their mask.
        if (encoded.GetColorSpace() == ColorSpaceKind.Rgb)
        {
            BlendWithWhite(encoded);
        }

        // Clearing both the mask and the flag makes PrepareAlpha and the soft mask step in
        // EncodeNative skip this image.
        encoded.SetMask(ArrayComparer.EmptyBytes);
        encoded.SetHasAlpha(false);

        this.WarnTransparencyRemoved();
    }

    /// <summary>
    /// Alpha blending of pixels because of PDF/A.
    /// </summary>
    /// <param name="encoded">
    /// Given changes at image where needed
    /// </param>
    private static void BlendWithWhite(ImageSampleData encoded)
    {
        // The data holds 3 bytes per pixel in mask order, so pixel i starts at i*3. Fully opaque
        // pixels are skipped.
        for (var i = 0; i < encoded.GetMask().Length; i++)
        {
            if (encoded.GetMask()[i] != 255)
            {
                var alpha = NormalizeAlpha(encoded.GetMask()[i]);
                var index = i * 3;
                encoded.GetData()[index] = BlendOnWhite(encoded.GetData()[index], alpha);
                encoded.GetData()[index + 1] = BlendOnWhite(encoded.GetData()[index + 1], alpha);
                encoded.GetData()[index + 2] = BlendOnWhite(encoded.GetData()[index + 2], alpha);
            }
        }
    }

    /// <summary>
    /// This method corrects the color values and alpha channel to match the upstream media block requirements.
    /// </summary>
    /// <param name="encoded">The source image to be prepared.</param>
    private void PrepareAlpha(ImageSampleData encoded)
    {
        // RGB is premultiplied when the alpha channel is kept, otherwise only fully transparent
        // pixels turn white. Indexed images adjust the palette, gray is left alone, and any other
        // kind throws.
        switch (encoded.GetColorSpace())
        {
            case ColorSpaceKind.Rgb:

                if (settings.GetAnimated())
                {
                    // Transparency settings are respected. For PDF/A1b compliance, transparency information must be
                    // stored in a sub image that contains the alpha values and can be combined with the primary
                    // color data.
                    PremultiplyAlpha(encoded);

                    // Will establish an alpha mask.
                    hasAlphaMask = true;
                }
                else
                {
                    // Process for unused transparency sub image. Remove transparency areas.
                    WhitenTransparentPixels(encoded);
                }

                break;

            case ColorSpaceKind.Indexed:

                MaskTransparentPaletteEntries(encoded);

                break;

            case ColorSpaceKind.Gray:

                // No actions required.
                break;

            default:

                throw new InvalidOperationException("Unexpected color model.");
        }
    }

    /// <summary>
    /// Mask all pixels.
    /// </summary>
    /// <param name="encoded">
    /// The source image to be prepared.
    /// </param>
    private static void MaskTransparentPaletteEntries(ImageSampleData encoded)
    {
        // Palette entries with zero alpha are replaced by ArgbColor3.Transparent. Partly
        // transparent entries stay as they are.
        for (var i = 0; i < encoded.GetColorPalette().Length; i++)
        {
            if (encoded.GetColorPalette()[i].Alpha() == 0)
            {
                encoded.GetColorPalette()[i] = ArgbColor3.Transparent;
            }
        }
    }

    /// <summary>
    /// This method replaces all fully transparent pixels with white. Therefore a clean white image can be used in an
    /// PDF/A compliant document.
    /// </summary>
    /// <param name="encoded">The source image to be prepared.</param>
    private static void WhitenTransparentPixels(ImageSampleData encoded)
    {
        for (var i = 0; i < encoded.GetMask().Length; i++)
        {
            // Only pixels with alpha exactly 0 turn white. Partly transparent pixels keep their
            // color.
            if (encoded.GetMask()[i] == 0)
            {
                var index = i * 3;
                encoded.GetData()[index] = 255;
                encoded.GetData()[index + 1] = 255;
                encoded.GetData()[index + 2] = 255;
            }
        }
    }

    /// <summary>
    /// This method computes overlapping and places translucent or opaque color pixels onto a fully transparent
    /// alpha channel.
    /// </summary>
    /// <param name="encoded">The source image to be prepared.</param>
    private static void PremultiplyAlpha(ImageSampleData encoded)
    {
        for (var i = 0; i < encoded.GetMask().Length; i++)
        {
            // Opaque pixels (255) are skipped, since a factor of 1 would not change them.
            if (encoded.GetMask()[i] != 255)
            {
                var alpha = NormalizeAlpha(encoded.GetMask()[i]);
                var index = i * 3;
                encoded.GetData()[index] = Premultiply(encoded.GetData()[index], alpha);
                encoded.GetData()[index + 1] = Premultiply(encoded.GetData()[index + 1], alpha);
                encoded.GetData()[index + 2] = Premultiply(encoded.GetData()[index + 2], alpha);
            }
        }
    }

    /// <summary>
    /// Normalizes a transparency value to a range from zero to one.
    /// </summary>
    /// <param name="value">The subject to be normalized.</param>
    /// <returns>Normalized value.</returns>
    private static double NormalizeAlpha(byte value)
    {
        // Maps 0..255 to 0.0..1.0. For example, 128 gives about 0.502.
        return value / 255.0;
    }

    /// <summary>
    /// Aligns a 8 bit color value depending on a 0d to 1.0d factor.
    /// <returns>A translated value.</returns>
    /// </summary>
    private static byte Premultiply(byte rgb, double alpha)
    {
        // Example: 200 at alpha 0.502 gives 100.4, which rounds to 100. Math.Round rounds exact
        // halves to even.
        return (byte)Math.Round(alpha * rgb);
    }

    /// <summary>
    /// Aligns a 8 bit color value depending on a 0d to 1.0d factor.
    /// <returns>A translated value.</returns>
    /// </summary>
    private static byte BlendOnWhite(byte rgb, double alpha)
    {
        // This is a linear blend toward white: alpha 0 yields 255 and alpha 1 keeps the value.
        // Example: 0 at alpha 0.502 gives 127.
        return (byte)Math.Round(255.0 + alpha * (rgb - 255));
    }

    /// <summary>
    /// Determines the PDF/A1-b compliant filter.
    /// </summary>
    /// <returns>A matching filter.</returns>
    internal StreamFilter CreateFilter()
    {
        // Reads the codec as it stands after encoding, which may have turned Flate into Default
        // for indexed images. It also uses the metrics and bit depth set while writing.
        switch (settings.GetHost())
        {
            case ImageCodec.AutomaticCompression:
            case ImageCodec.AdoliD2Compression:

                return new NativeCodecFilter(settings.GetHost(), metrics);

            case ImageCodec.Default:

                return new FlateDecodeFilter();

            case ImageCodec.Flate:

                return new EncodedImageFilter();

            case ImageCodec.Jpeg:
            case ImageCodec.JpegDelegated:

                // Inversion is requested only for Jpeg, not JpegDelegated. Columns is the width of
                // the written bitmap.
                var filter = new ImageParametersFilter();
                filter.SetBitsPerComponent(bitsPerComponent);
                filter.SetColumns(metrics.GetWidth());
                filter.SetColors(colorSpace.GetBitDepth());
                filter.SetInvertColors(settings.GetHost() == ImageCodec.Jpeg);
                return filter;

            case ImageCodec.PdfPass:

                // PdfPass gets no filter, so callers must accept a null result.
                return null;

            case ImageCodec.RunLength:

                return new RunLengthFilter();

            default:

                throw new InvalidOperationException("Unknown image compression filter type.");
        }
    }

    /// <summary>
    /// Emits a warning if the default (or selected) codec for Cmyk color spaces is not acceptable.
    /// </summary>
    private void WarnUnsupportedCmykCodec()
    {
        if (settings.GetHost() != 0 && settings.GetHost() != ImageCodec.Default)
        {
            settings.GetTheme().Log(
                LogLevel3.Warning,
                settings.GetPalette(),
                "Unsupported codec for Cmyk color space is set. Using Flate instead.");
        }
    }

    /// <summary>
    /// Emits a warning upon adjusting an image's opacity.
    /// </summary>
    private void WarnTransparencyRemoved()
    {
        settings.GetTheme().Log(
            LogLevel3.Warning,
            settings.GetPalette(),
            "Transparency does not conform to PDF/A standard. Transparent image has been made opaque.");
    }

    /// <summary>
    /// Emits a warning upon an attempt to convert an image whose color mode is not supported.
    /// </summary>
    private void WarnUnsupportedColorMode()
    {
        settings.GetTheme().Log(
            LogLevel3.Warning,
            settings.GetPalette(),
            "Unsupported color mode of source image for Cmyk conversion.");
    }

    /// <summary>
    /// Gets the color palette of this image.
    /// </summary>
    /// <value>An array of colors that make up the image at maximum, or null if an alternate color model is used.</value>
    internal ArgbColor3[] GetPalette()
    {
        return this.palette;
    }

    /// <summary>
    /// Gets the soft mask that applies to this image.
    /// </summary>
    internal byte[] GetSoftMask()
    {
        return this.softMask;
    }

    /// <summary>
    /// Gets the physical boundaries of this image regarding the spot on the page.
    /// </summary>
    /// <returns>A rotated box.</returns>
    internal RasterMetrics GetImageInfo()
    {
        return metrics;
    }

    /// <summary>
    /// Gets the object encapsulating the color space used for encoding this image.
    /// </summary>
    /// <returns>The color space of the image.</returns>
    /// <remarks>This property has to be queried after most other properties because the color space's value may vary
    /// depending on the applied filters.</remarks>
    internal ColorSpace3 GetColorSpace()
    {
        return this.colorSpace;
    }

    /// <summary>
    /// Gets the number of bits per color channel. Most of the time, this field will evaluate to 8 bits.
    /// </summary>
    public int GetBitsPerComponent()
    {
        return this.bitsPerComponent;
    }

    /// <summary>
    /// Gets a value indicating whether the image has (legal) transparency settings that should be displayed. This
    /// translates to the PDF SMask attribute. This is ANDed with the other conditions when the alpha mask is set.
    /// </summary>
    public bool IsModified()
    {
        // This is set by WriteWithBackground, by PrepareAlpha for kept RGB alpha, or from outside
        // through SetModified.
        return this.hasAlphaMask;
    }

    /// <summary>
    /// sets image transparency state
    /// </summary>
    /// <param name="value">transparency state</param>
    public void SetModified( bool value)
    {
    	hasAlphaMask=value;
    }

    /// <summary>
    /// Gets a value indicating whether images in this jpeg should be treated as cmyk to invert pixel colors in a
    /// PDF stream
    /// </summary>
    public bool IsCompressionEnabled()
    {
        return this.settings.GetPrintable();
    }
}
