/*
 * Builds signed signature streams and then post-processes them, and also offers static imaging
 * helpers: opacity, pixel-format conversion, border styling, preview rendering, format mapping and
 * rotation. GetSignedStream asks CreateSignedStream for the base output, then runs it through an
 * ordered list of stream decorators picked from the options: border, grayscale, emboss,
 * transparency. Each decorator that returns a new stream replaces the cached one, so the next
 * decorator works on the previous result. The static helpers hold no state. Transparency values
 * are clamped to [0,1] before use, and opacity is derived as 1 minus that value.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using System.IO;
using System.Diagnostics.CodeAnalysis;
using SelneNo.FileFormats.Wmf;
using SelneNo.ImageOptions;
using GalnoRas.Signature;
using GalnoRas.Signature.Domain;
using GalnoRas.Signature.Options;
using GalnoRas.Signature.Options.Appearances;
using Rectangle = System.Drawing.Rectangle;

internal class TransparentSignatureRenderer : DocumentSource2, ITransparency
{
    const SelneNo.FileFormats.Tiff.Enums.TiffExpectedFormat SignatureTiffFormat = (SelneNo.FileFormats.Tiff.Enums.TiffExpectedFormat)18;

    /// <summary>
    /// Stored only on this instance; the static transparency helpers read it from the SignOptions
    /// object through ITransparency, not from here.
    /// </summary>
    double _transparency;
    public double Transparency
    {
        get { return _transparency; }
        set { _transparency = value; }
    }
    protected override IStreamHolder CreateSignatureHandler(SignatureSettings settings)
    {
        return new SignatureFileHandler(settings);
    }
    /// <summary>
    /// Calls base.GetSignedStream directly, so the override below can call this without recursing
    /// into itself; subclasses can override it to supply a different unmodified stream.
    /// </summary>
    public virtual Stream CreateSignedStream(SignOptions options)
    {
        return base.GetSignedStream(options);
    }

    public override Stream GetSignedStream(SignOptions options)
    {
        Stream s = CreateSignedStream(options);
        // Post-processing is skipped for SVG previews and when the base produced no stream; in
        // both cases s is returned as is.
        if (!(options.IsPreview() && (options.GetPreviewFormat() == PreviewSignatureOptions.PreviewFormats.SVG)) && s != null)
        {
            // Order of addition is the order of application: border first, then grayscale, then
            // emboss, then transparency last, so opacity scales whatever the earlier steps drew.
            List<IStreamDecorator> modifiers = new List<IStreamDecorator>();
            AddBorderModifier(options, modifiers);
            AddGrayscaleModifier(options, modifiers);
            AddTransparencyModifier(options, modifiers);
            foreach (var modifier in modifiers)
            {
                // A decorator returning null leaves s unchanged, so the next decorator receives
                // the last non-null stream.
                Stream modified = modifier.Modify(options, s);
                if (modified != null)
                {
                    // The previous cached stream is released before the new one is cached, keeping
                    // exactly one current result in the cache.
                    ReleaseCachedStream();
                    s = modified;
                    SetCachedStream(s);
                }
            }
            // Rewinds so the caller reads from the start, since decorators may leave the position
            // at the end.
            StreamHelper.RewindIfSeekable(s);
        }
        return s;
    }

    TransparentSignatureRenderer AddBorderModifier(SignOptions options, List<IStreamDecorator> modifiers)
    {
        if (options.GetBorderLine().IsVisible())
        {
            modifiers.Add(new DashedBorderSignatureStamp());
        }
        return this;
    }

    TransparentSignatureRenderer AddGrayscaleModifier(SignOptions options, List<IStreamDecorator> modifiers)
    {
        // Only image appearances get these steps; when both flags are set, grayscale is queued
        // before emboss.
        if (options.Appearance is ImageAppearance)
        {
            var imageAppearance = options.Appearance as ImageAppearance;
            if (imageAppearance.Grayscale)
            {
                modifiers.Add(new GrayscaleAppearanceRenderer());
            }
            if (imageAppearance.IsEmboss())
            {
                modifiers.Add(new ImageAppearanceRenderer());
            }
        }
        return this;
    }

    void AddTransparencyModifier(SignOptions options, List<IStreamDecorator> modifiers)
    {
        // Added only when clamped transparency is above zero; a value of 0, a negative value, NaN
        // or options not implementing ITransparency add nothing.
        if (HasTransparency(options))
        {
            modifiers.Add(new ScaledImageFilter());
        }
    }

    /// <summary>
    /// Returns a new bitmap with the same size and pixel format whose alpha is scaled by opacity.
    /// The input is not disposed. Graphics.FromImage rejects indexed pixel formats, so the image
    /// must not use one.
    /// </summary>
    internal static Bitmap SetImageOpacity(Image image, double opacity)
    {
        Bitmap bmp = new Bitmap(image.Width, image.Height, image.PixelFormat);
        using (Graphics gfx = Graphics.FromImage(bmp))
        {
            ColorMatrix matrix = new ColorMatrix();
            // Matrix33 scales the alpha channel; with opacity 0.25 a pixel of alpha 200 is drawn
            // with alpha 50, while colour channels stay unchanged.
            matrix.Matrix33 = (float)opacity;

            using (ImageAttributes attributes = new ImageAttributes())
            {
                attributes.SetColorMatrix(matrix, ColorMatrixFlag.Default, ColorAdjustType.Bitmap);

                gfx.DrawImage(image, new Rectangle(0, 0, image.Width, image.Height), 0, 0, image.Width, image.Height, GraphicsUnit.Pixel, attributes);
            }
        }

        return bmp;
    }

    internal static void ApplyGraphicsOpacity(Graphics gfx, double opacity)
    {
        ColorMatrix matrix = new ColorMatrix();
        matrix.Matrix33 = (float)opacity;

        ImageAttributes attributes = new ImageAttributes();
        attributes.SetColorMatrix(matrix, ColorMatrixFlag.Default, ColorAdjustType.Bitmap);
    }

    /// <summary>
    /// For the listed formats, draws the image onto a new 32bpp premultiplied ARGB bitmap, disposes
    /// the input and returns the new bitmap. Every other format returns the same object untouched.
    /// Callers must use only the returned image afterwards.
    /// </summary>
    internal static Image ConvertToArgb32(Image image)
    {
        switch (image.PixelFormat)
        {
            case PixelFormat.Format1bppIndexed:
            case PixelFormat.Format4bppIndexed:
            case PixelFormat.Format8bppIndexed:
            case PixelFormat.Undefined:
            case PixelFormat.Format16bppArgb1555:
            case PixelFormat.Format16bppGrayScale:
                Bitmap result = new Bitmap(image.Width, image.Height, PixelFormat.Format32bppPArgb);
                using (Graphics gfx = Graphics.FromImage(result))
                {
                    gfx.DrawImage(image, new Rectangle(0, 0, result.Width, result.Height));
                    // Disposed only after DrawImage has copied the pixels; the caller's reference
                    // becomes invalid on this path.
                    image.Dispose();
                    return result;
                }
        }
        return image;
    }

    internal static double GetOpacityFromOptions(SignOptions options)
    {
        return 1 - GetClampedTransparency(options);
    }

    /// <summary>
    /// Clamps into [0,1]: 1.5 becomes 1 (opacity 0), -0.2 becomes 0 (opacity 1). NaN fails both
    /// comparisons and is returned unchanged. Options that are not ITransparency give 0.
    /// </summary>
    internal static double GetClampedTransparency(SignOptions options)
    {
        double defaultTransparency = 0;
        var transparentOptions = options as ITransparency;
        if (transparentOptions != null)
        {
            defaultTransparency = transparentOptions.Transparency;
        }
        defaultTransparency = defaultTransparency > 1 ? 1 : defaultTransparency;
        defaultTransparency = defaultTransparency < 0 ? 0 : defaultTransparency;
        return defaultTransparency;
    }

    internal static bool HasTransparency(SignOptions options)
    {
        return GetClampedTransparency(options) > 0;
    }

    internal static double GetBackgroundOpacity(Background background)
    {
        return 1 - GetBackgroundTransparency(background);
    }

    /// <summary>
    /// Same clamping as GetClampedTransparency but read from the background; background must be
    /// non-null.
    /// </summary>
    internal static double GetBackgroundTransparency(Background background)
    {
        double defaultTransparency = background.Transparency;
        defaultTransparency = defaultTransparency > 1 ? 1 : defaultTransparency;
        defaultTransparency = defaultTransparency < 0 ? 0 : defaultTransparency;
        return defaultTransparency;
    }

    internal static bool HasBackgroundTransparency(Background background)
    {
        return GetBackgroundTransparency(background) > 0;
    }

    /// <summary>
    /// Writes either the border's stroke or an invisible one: transparent, solid, width 0. A null
    /// border takes the invisible branch. Weight is truncated, so 1.7 becomes width 1.
    /// </summary>
    internal static void ApplyBorderStyle(Border border, LineStyle2 lineStyle)
    {
        if (border != null && border.HasVisibleStroke())
        {
            lineStyle.Color(border.Color);
            lineStyle.DashPattern(DashStyleConverter.ToDashPattern(border.DashStyle));
            lineStyle.Width((int)border.Weight);
        }
        else
        {
            lineStyle.Color(System.Drawing.Color.Transparent);
            lineStyle.DashPattern(DashStyleConverter.ToDashPattern(GalnoRas.Signature.Domain.DashStyle.Solid));
            lineStyle.Width(0);
        }
    }

    /// <summary>
    /// Renders one frame or page into a new MemoryStream at options.Resolution for both axes. TIFF,
    /// CDR and CMX use frameNumber. If it is past the last frame the stream is returned empty. WMF
    /// and other images save the whole image and ignore frameNumber.
    /// </summary>
    internal static Stream RenderPreviewPage(SelneNo.Image image, int frameNumber, PreviewOptions options)
    {
        Stream result = new MemoryStream();
        // Only PNG, BMP and JPEG yield options; any other preview format gives null here.
        SelneNo.ImageOptionsBase save_options = CreateImageOptionsForFormat(options.PreviewFormat);
        save_options.ResolutionSettings = new SelneNo.ResolutionSetting(options.Resolution, options.Resolution);
        // The casts are tested in this order, so an image matching TIFF is handled as TIFF before
        // the vector cases.
        var asposeTiffImage = image as SelneNo.FileFormats.Tiff.TiffImage;
        var solvoRixdrImage = image as SelneNo.FileFormats.Cdr.CdrImage;
        var solvoRixmxImage = image as SelneNo.FileFormats.Cmx.CmxImage;
        var asposeWmfImage = image as SelneNo.FileFormats.Wmf.WmfImage;
        if (asposeTiffImage != null)
        {
            if (frameNumber < asposeTiffImage.Frames.Length)
            {
                asposeTiffImage.Frames[frameNumber].Save(result, save_options);
            }
        }
        else if (solvoRixdrImage != null)
        {
            if (frameNumber < solvoRixdrImage.Pages.Length)
            {
                SelneNo.FileFormats.Cdr.CdrImagePage page =
                   (SelneNo.FileFormats.Cdr.CdrImagePage)solvoRixdrImage.Pages[frameNumber];
                // Vector pages need rasterization options; the page size is taken from the page
                // itself so each page renders at its own dimensions.
                save_options.VectorRasterizationOptions = new SelneNo.ImageOptions.CdrRasterizationOptions()
                {
                    PageSize = new SelneNo.Size(page.Width, page.Height)
                };
                page.Save(result, save_options);
            }
        }
        else if (solvoRixmxImage != null)
        {
            if (frameNumber < solvoRixmxImage.Pages.Length)
            {
                SelneNo.FileFormats.Cmx.CmxImagePage page =
                    (SelneNo.FileFormats.Cmx.CmxImagePage)solvoRixmxImage.Pages[frameNumber];
                save_options.VectorRasterizationOptions = new SelneNo.ImageOptions.CmxRasterizationOptions()
                {
                    PageSize = new SelneNo.Size(page.Width, page.Height)
                };
                page.Save(result, save_options);
            }
        }
        else if (asposeWmfImage != null)
        {
            // WMF has no page list here, so the whole image size is used as the rasterization page
            // size.
            save_options.VectorRasterizationOptions = new WmfRasterizationOptions()
            {
                PageSize = image.Size
            };
            image.Save(result, save_options);
        }
        else
        {
            image.Save(result, save_options);
        }
        return result;
    }

    /// <summary>
    /// Maps the three preview formats to encoder options and returns null for any other value.
    /// </summary>
    internal static SelneNo.ImageOptionsBase CreateImageOptionsForFormat(PreviewOptions.PreviewFormats format)
    {
        SelneNo.ImageOptionsBase result = null;
        switch (format)
        {
            case PreviewOptions.PreviewFormats.PNG: result = new SelneNo.ImageOptions.PngOptions(); break;
            case PreviewOptions.PreviewFormats.BMP: result = new SelneNo.ImageOptions.BmpOptions(); break;
            case PreviewOptions.PreviewFormats.JPEG: result = new SelneNo.ImageOptions.JpegOptions(); break;
        }
        return result;
    }

    /// <summary>
    /// Starts from JPEG, so an unmatched format yields JPEG options. The == checks compare
    /// ImageFormat references, so only the static ImageFormat instances match. Each check is
    /// independent; the last match would win, but these formats are distinct.
    /// </summary>
    internal static SelneNo.ImageOptionsBase CreateImageOptionsFromFormat(System.Drawing.Imaging.ImageFormat format)
    {
        SelneNo.ImageOptionsBase result = new SelneNo.ImageOptions.JpegOptions();
        if (format == System.Drawing.Imaging.ImageFormat.Bmp)
        {
            result = new SelneNo.ImageOptions.BmpOptions();
        }
        if (format == System.Drawing.Imaging.ImageFormat.Gif)
        {
            result = new SelneNo.ImageOptions.GifOptions();
        }
        if (format == System.Drawing.Imaging.ImageFormat.Jpeg)
        {
            result = new SelneNo.ImageOptions.JpegOptions();
        }
        if (format == System.Drawing.Imaging.ImageFormat.Png)
        {
            result = new SelneNo.ImageOptions.PngOptions();
        }
        if (format == System.Drawing.Imaging.ImageFormat.Tiff)
        {
            // TIFF output uses the fixed expected format held in SignatureTiffFormat.
            result = new SelneNo.ImageOptions.TiffOptions(SignatureTiffFormat);
        }
        if (format == System.Drawing.Imaging.ImageFormat.Wmf)
        {
            result = new SelneNo.ImageOptions.WmfOptions();
        }
        return result;
    }

    internal static FileType GetFileTypeFromImage(System.Drawing.Image image)
    {
        // A null image gives a null format and returns Unknown. Equals below compares the format
        // GUIDs, so RawFormat instances match the static ones.
        System.Drawing.Imaging.ImageFormat format = image?.RawFormat;
        if (format == null)
        {
            return FileType.Unknown;
        }
        // In-memory bitmaps are reported as BMP just like bitmap files.
        if (format.Equals(System.Drawing.Imaging.ImageFormat.MemoryBmp))
        {
            return FileType.BMP;
        }
        else if (format.Equals(System.Drawing.Imaging.ImageFormat.Bmp))
        {
            return FileType.BMP;
        }
        else if (format.Equals(System.Drawing.Imaging.ImageFormat.Emf))
        {
            return FileType.EMF;
        }
        else if (format.Equals(System.Drawing.Imaging.ImageFormat.Wmf))
        {
            return FileType.WMF;
        }
        else if (format.Equals(System.Drawing.Imaging.ImageFormat.Gif))
        {
            return FileType.GIF;
        }
        else if (format.Equals(System.Drawing.Imaging.ImageFormat.Jpeg))
        {
            return FileType.JPEG;
        }
        else if (format.Equals(System.Drawing.Imaging.ImageFormat.Png))
        {
            return FileType.PNG;
        }
        else if (format.Equals(System.Drawing.Imaging.ImageFormat.Tiff))
        {
            return FileType.TIFF;
        }
        else
        {
            return FileType.Unknown;
        }
    }

    /// <summary>
    /// Null data or any image type other than the five listed yields Unknown.
    /// </summary>
    internal static FileType GetFileTypeFromImageData(ZenbeMex.Drawing.ImageData data)
    {
        var result = FileType.Unknown;
        if (data != null)
        {
            switch (data.ImageType)
            {
                case ZenbeMex.Drawing.ImageType.Emf: result = FileType.EMF; break;
                case ZenbeMex.Drawing.ImageType.Wmf: result = FileType.WMF; break;
                case ZenbeMex.Drawing.ImageType.Jpeg: result = FileType.JPEG; break;
                case ZenbeMex.Drawing.ImageType.Png: result = FileType.PNG; break;
                case ZenbeMex.Drawing.ImageType.Bmp: result = FileType.BMP; break;
                default:
                    result = FileType.Unknown;
                    break;
            }
        }
        return result;
    }

    internal static FileType GetFileTypeFromPictureFrame(Aspose.Slides.PictureFrame pictureFrame)
    {
        FileType result = FileType.Unknown;

        // Any null link in the chain from frame to system image yields Unknown without throwing.
        var image = pictureFrame?.PictureFormat?.Picture?.Image?.SystemImage;
        if (image != null)
        {
            result = GetFileTypeFromImage(image);
        }

        return result;
    }

    /// <summary>
    /// Null picture or an unlisted image type yields Unknown; this mapping also covers GIF, TIFF
    /// and SVG, unlike GetFileTypeFromImageData.
    /// </summary>
    internal static FileType GetFileTypeFromPicture(Aspose.Cells.Drawing.Picture picture)
    {
        FileType result = FileType.Unknown;
        if (picture != null)
        {
            switch (picture.ImageType)
            {
                case Aspose.Cells.Drawing.ImageType.Emf: result = FileType.EMF; break;
                case Aspose.Cells.Drawing.ImageType.Wmf: result = FileType.WMF; break;
                case Aspose.Cells.Drawing.ImageType.Jpeg: result = FileType.JPEG; break;
                case Aspose.Cells.Drawing.ImageType.Png: result = FileType.PNG; break;
                case Aspose.Cells.Drawing.ImageType.Bmp: result = FileType.BMP; break;
                case Aspose.Cells.Drawing.ImageType.Gif: result = FileType.GIF; break;
                case Aspose.Cells.Drawing.ImageType.Tiff: result = FileType.TIFF; break;
                case Aspose.Cells.Drawing.ImageType.Svg: result = FileType.SVG; break;
                default:
                    result = FileType.Unknown;
                    break;
            }
        }
        return result;
    }

    internal static FileType ConvertAsposeImageDataFormat(SelneNo.Image selneNo)
    {
        FileType result = FileType.Unknown;
        if (selneNo != null)
        {
            switch (selneNo.FileFormat)
            {
                case SelneNo.FileFormat.Bmp: result = FileType.BMP; break;
                case SelneNo.FileFormat.Gif: result = FileType.GIF; break;
                case SelneNo.FileFormat.Jpeg: result = FileType.JPEG; break;
                case SelneNo.FileFormat.Png: result = FileType.PNG; break;
                case SelneNo.FileFormat.Tiff: result = FileType.TIFF; break;
                case SelneNo.FileFormat.Psd: result = FileType.PSD; break;
                // JPEG 2000 is reported as plain JPEG, since it has no separate file type here.
                case SelneNo.FileFormat.Jpeg2000: result = FileType.JPEG; break;
                case SelneNo.FileFormat.Djvu: result = FileType.DJVU; break;
                case SelneNo.FileFormat.WebP: result = FileType.WEBP; break;
                case SelneNo.FileFormat.Emf: result = FileType.EMF; break;
                case SelneNo.FileFormat.Svg: result = FileType.SVG; break;
                case SelneNo.FileFormat.Wmf: result = FileType.WMF; break;
                case SelneNo.FileFormat.Odg: result = FileType.ODG; break;
                case SelneNo.FileFormat.Eps: result = FileType.EPS; break;
                default:
                    result = FileType.Unknown;
                    break;
            }
        }
        return result;
    }
    internal static System.Drawing.Rectangle ToSystemRectangle(System.Drawing.RectangleF rectangle)
    {
        // Each field is truncated toward zero independently: (1.9, -0.5, 10.6, 3.2) becomes (1, 0,
        // 10, 3).
        return new System.Drawing.Rectangle((int)rectangle.X, (int)rectangle.Y, (int)rectangle.Width, (int)rectangle.Height);
    }
    internal static SelneNo.Rectangle ToAsposeRectangle(System.Drawing.Rectangle rectangle)
    {
        return new SelneNo.Rectangle(rectangle.X, rectangle.Y, rectangle.Width, rectangle.Height);
    }
    /// <summary>
    /// Returns a new 32bpp ARGB bitmap sized to the rotated bounds, with transparent corners. The
    /// input image is not disposed.
    /// </summary>
    internal static Image RotateImage(Image imgToRotate, float angle)
    {
        int w = imgToRotate.Width;

        int h = imgToRotate.Height;

        Bitmap tmp = new Bitmap(w, h);

        using (Graphics g1 = Graphics.FromImage(tmp))
        {
            g1.Clear(Color.Transparent);
            g1.DrawImageUnscaled(imgToRotate, 1, 1);
        }

        GraphicsPath gp = new GraphicsPath();

        Rectangle r = new Rectangle(0, 0, w, h);
        gp.AddRectangle(r);
        Matrix m = new Matrix();
        m.Rotate(angle);
        // Bounding box of the rotated rectangle: a 100x50 image at 90 degrees maps its corners to
        // (0,0), (0,100), (-50,0) and (-50,100), giving X=-50, Y=0, width 50, height 100.
        RectangleF rct = gp.GetBounds(m);

        // Sizes are truncated, so rotations at angles such as 45 degrees may lose a fractional
        // pixel at the edges.
        Bitmap dst = new Bitmap((int)rct.Width, (int)rct.Height);
        using (Graphics g2 = Graphics.FromImage(dst))
        {
            g2.Clear(Color.Transparent);
            // Transforms prepend, so points are rotated first and then shifted by (-X,-Y); for the
            // 90-degree example the shift is (50,0), moving the rotated content into the positive
            // quadrant starting at the origin.
            g2.TranslateTransform(-rct.X, -rct.Y);
            g2.RotateTransform(angle);
            g2.InterpolationMode = InterpolationMode.HighQualityBilinear;
            g2.DrawImageUnscaled(tmp, 0, 0);
        }

        tmp.Dispose();
        gp.Dispose();
        m.Dispose();

        return dst;            
    }
}
