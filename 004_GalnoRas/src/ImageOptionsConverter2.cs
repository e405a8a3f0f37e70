/*
 * Builds SelneNo save options for one image conversion. First, a target-format lookup creates a
 * fresh format-specific options object, or PNG options when the format has no entry. Next, a
 * source-type lookup attaches rasterization or multipage options for vector and DjVu inputs, then
 * sets page size and a transparent background. Finally, the user's image settings tune resolution,
 * TIFF, JPEG, WebP, EMF/WMF and PSD fields. ConvertItem runs these three steps in that fixed order
 * on one shared options object, and each later step only adjusts what an earlier one created. No
 * state is kept between calls, since every lookup table is a local rebuilt on each call.
 */
using System;
using System.Collections.Generic;

using SelneNo;
using SelneNo.FileFormats.Cdr;
using SelneNo.FileFormats.Cmx;
using SelneNo.FileFormats.Djvu;
using SelneNo.FileFormats.Eps;
using SelneNo.FileFormats.Psd;
using SelneNo.FileFormats.Svg;
using SelneNo.ImageOptions;

using GalnoRas.Conversion.FileTypes;
using GalnoRas.Conversion.Options.Convert;

using GifOptions = SelneNo.ImageOptions.GifOptions;
using JpegOptions = SelneNo.ImageOptions.JpegOptions;
using PsdOptions = SelneNo.ImageOptions.PsdOptions;
using TiffOptions = SelneNo.ImageOptions.TiffOptions;

/// <summary>
/// Turns a loaded image and the user's convert options into SelneNo save options. It does
/// this in three steps: pick options by target format, prepare vector rasterizing, then apply the
/// user's settings.
/// </summary>
internal class ImageOptionsConverter2 : LoadConverterBase<Image, ImageOptionsBase>
{
    /// <summary>
    /// Each step changes the same options object. The order matters: the user settings step
    /// switches on the concrete type created by the first step, and the JFIF density it writes
    /// reads resolution settings assigned earlier within that same step.
    /// </summary>
    public override ImageOptionsBase ConvertItem(Image image, QuavaLioptions options)
    {
        ImageOptionsBase imageOptions = GetOptionsForFormat(options.Format, image);
        ConfigureVectorOptions(imageOptions, image, options);
        // When the convert options are not image options, this returns at once and leaves the
        // options as the first two steps made them.
        ApplyQuavaLioptions(imageOptions, image, options);
        return imageOptions;
    }

    /// <summary>
    /// Maps the target format to a factory rather than to an instance, so every call returns a new
    /// options object that this conversion can change freely. Formats sharing a container share a
    /// type: Jpeg, Jpg and Jfif all yield JpegOptions, Tif and Tiff both yield TiffOptions, and Psd
    /// and Psb both yield PsdOptions.
    /// </summary>
    protected static ImageOptionsBase GetOptionsForFormat(FileType format, Image image)
    {
        // Emz and Wmz start as Emf and Wmf options with Compress set. Tif and Tiff start from a
        // Deflate TIFF, which SetupTiffOptions replaces when image options are given. Png has no
        // entry, so a PNG target goes through CreateDefault like any other unlisted format.
        Dictionary<FileType, Func<ImageOptionsBase>> factory = new Dictionary<FileType, Func<ImageOptionsBase>>
                                                               {
                                                                   { ImageFileType.Bmp, () => new SelneNo.ImageOptions.BmpOptions() },
                                                                   { ImageFileType.Jpeg, () => new JpegOptions() },
                                                                   { ImageFileType.Jpg, () => new JpegOptions() },
                                                                   { ImageFileType.Jp2, () => new Jpeg2000Options() },
                                                                   { ImageFileType.J2k, () => new Jpeg2000Options() },
                                                                   { ImageFileType.Tif, () => new TiffOptions(SelneNo.FileFormats.Tiff.Enums.TiffExpectedFormat.TiffDeflate) },
                                                                   { ImageFileType.Tiff, () => new TiffOptions(SelneNo.FileFormats.Tiff.Enums.TiffExpectedFormat.TiffDeflate) },
                                                                   { ImageFileType.Gif, () => new GifOptions() },
                                                                   { ImageFileType.Psd, () => new SelneNo.ImageOptions.PsdOptions() },
                                                                   { ImageFileType.Psb, () => new SelneNo.ImageOptions.PsdOptions() },
                                                                   { ImageFileType.Webp, () => new WebPOptions() },
                                                                   { ImageFileType.Dcm, () => new SelneNo.ImageOptions.DicomOptions() },
                                                                   { ImageFileType.Dicom, () => new SelneNo.ImageOptions.DicomOptions() },
                                                                   { PdfFileType.Pdf, () => new SelneNo.ImageOptions.PdfOptions() },
                                                                   { ImageFileType.Emz, () => new EmfOptions { Compress = true } },
                                                                   { ImageFileType.Emf, () => new EmfOptions() },
                                                                   { ImageFileType.Wmz, () => new WmfOptions { Compress = true } },
                                                                   { ImageFileType.Wmf, () => new WmfOptions() },
                                                                   { ImageFileType.Tga, () => new TargaOptions() },
                                                                   { ImageFileType.Jfif, () => new JpegOptions() },
                                                               };

        // Unlisted formats fall back to PNG instead of failing. For example, a Bmp request hits
        // the table, while a Png request or an unknown format gets CreateDefault(image).
        if (!factory.ContainsKey(format))
        {
            return CreateDefault(image);
        }

        // Invoking the stored factory creates a new object on each call.
        return factory[format]();
    }

    /// <summary>
    /// Builds the fallback PNG options. For a raster source, the color type follows the alpha
    /// channel so transparency is kept: HasAlpha true gives TruecolorWithAlpha, and false gives
    /// Truecolor.
    /// </summary>
    private static ImageOptionsBase CreateDefault(Image image)
    {
        RasterImage rasterImage = image as RasterImage;
        PngOptions default_options = new PngOptions();

        // A non-raster source has no HasAlpha to inspect, so PngOptions keeps the library's
        // default color type.
        if (rasterImage == null)
        {
            return default_options;
        }

        default_options.ColorType = rasterImage.HasAlpha ? SelneNo.FileFormats.Png.PngColorType.TruecolorWithAlpha : SelneNo.FileFormats.Png.PngColorType.Truecolor;

        return default_options;
    }

    /// <summary>
    /// Chooses rasterization setup by the source image's exact runtime type, then sizes the page.
    /// Because the lookup uses GetType() rather than an is-check, a subclass of a listed type gets
    /// no setup.
    /// </summary>
    protected void ConfigureVectorOptions(ImageOptionsBase options, SelneNo.Image image, QuavaLioptions quavaLioptions)
    {
        // Each entry is a setter that assigns new rasterization options to the options object.
        // DjVu is the one listed entry that assigns multipage options instead.
        Dictionary<Type, Action<ImageOptionsBase>> vectorsFactory = new Dictionary<Type, Action<ImageOptionsBase>>
                                                                    {
                                                                        { typeof(SelneNo.FileFormats.Wmf.WmfImage), SetupWmfOptions },
                                                                        { typeof(SelneNo.FileFormats.Emf.EmfImage), SetupEmfOptions },
                                                                        { typeof(SelneNo.FileFormats.OpenDocument.OdgImage), SetupOdgOptions },
                                                                        { typeof(DjvuImage), SetupDjvuOptions },
                                                                        { typeof(CdrImage), SetupCdrOptions },
                                                                        { typeof(CmxImage), SetupCmxOptions },
                                                                        { typeof(SelneNo.FileFormats.OpenDocument.OtgImage), SetupOtgOptions },
                                                                        { typeof(SvgImage), SetupSvgOptions },
                                                                        { typeof(EpsImage), SetupEpsOptions },
                                                                    };

        // Raster sources and other unlisted types skip setup and keep whatever rasterization
        // options the format factory produced.
        if (vectorsFactory.ContainsKey(image.GetType()))
        {
            vectorsFactory[image.GetType()](options);
        }

        // This checks the options themselves rather than whether the lookup hit. As a result, a
        // DjVu source, whose setup assigns no rasterization options, reaches this block only if
        // the options already held some.
        if (options.VectorRasterizationOptions != null)
        {
            // Each side is clamped on its own to 7680 by 4320, so the aspect ratio can change. A
            // 10000 by 2000 source becomes 7680 by 2000, while 800 by 600 stays unchanged.
            int width = Math.Min(image.Width, 7680);
            int height = Math.Min(image.Height, 4320);

            options.VectorRasterizationOptions.PageSize = new SelneNo.SizeF(width, height);
            // Areas the drawing does not cover are rendered transparent rather than with a solid
            // color.
            options.VectorRasterizationOptions.BackgroundColor = SelneNo.Color.Transparent;
        }
    }

    /// <summary>
    /// Unlike the other setups, EPS also receives a palette, built by Create8Bit, on its
    /// rasterization options.
    /// </summary>
    private void SetupEpsOptions(ImageOptionsBase options)
    {
        EpsRasterizationOptions epsOption = new EpsRasterizationOptions();

        epsOption.Palette = SelneNo.ColorPaletteHelper.Create8Bit();
        options.VectorRasterizationOptions = epsOption;
    }

    private void SetupOtgOptions(ImageOptionsBase options)
    {
        OtgRasterizationOptions otgOptions = new OtgRasterizationOptions();

        options.VectorRasterizationOptions = otgOptions;
    }

    /// <summary>
    /// CenterDrawing is set only for EMF. The WMF, ODG, OTG, CDR and CMX setups keep the
    /// rasterization defaults, apart from the page size and background applied afterwards.
    /// </summary>
    private void SetupEmfOptions(ImageOptionsBase options)
    {
        EmfRasterizationOptions emfOptions = new EmfRasterizationOptions();

        emfOptions.CenterDrawing = true;
        options.VectorRasterizationOptions = emfOptions;
    }

    private void SetupWmfOptions(ImageOptionsBase options)
    {
        WmfRasterizationOptions wmfOptions = new WmfRasterizationOptions();

        options.VectorRasterizationOptions = wmfOptions;
    }

    private void SetupOdgOptions(ImageOptionsBase options)
    {
        OdgRasterizationOptions odgOptions = new OdgRasterizationOptions();

        options.VectorRasterizationOptions = odgOptions;
    }

    /// <summary>
    /// This is the only setup that attaches multipage options instead of rasterization options, so
    /// the page sizing in ConfigureVectorOptions sets nothing on its behalf.
    /// </summary>
    private void SetupDjvuOptions(ImageOptionsBase options)
    {
        options.MultiPageOptions = new DjvuMultiPageOptions();
    }

    private void SetupCdrOptions(ImageOptionsBase options)
    {
        CdrRasterizationOptions cdrOptions = new CdrRasterizationOptions();

        options.VectorRasterizationOptions = cdrOptions;
    }

    private void SetupCmxOptions(ImageOptionsBase options)
    {
        CmxRasterizationOptions cmxOptions = new CmxRasterizationOptions();

        options.VectorRasterizationOptions = cmxOptions;
    }

    /// <summary>
    /// SVG rendering is switched to high-quality smoothing; its other settings come from the
    /// defaults and the page sizing applied afterwards.
    /// </summary>
    private void SetupSvgOptions(ImageOptionsBase options)
    {
        SvgRasterizationOptions svgOptions = new SvgRasterizationOptions();

        svgOptions.SmoothingMode = SelneNo.SmoothingMode.HighQuality;
        options.VectorRasterizationOptions = svgOptions;
    }

    /// <summary>
    /// Applies user settings only for image convert options. Resolution is copied from raster
    /// sources before the per-format switch, so that the JFIF density in SetupJpegOptions can read
    /// it.
    /// </summary>
    protected static void ApplyQuavaLioptions(ImageOptionsBase options, SelneNo.Image image, QuavaLioptions quavaLioptions)
    {
        // Only ImageQuavaLioptions carry per-format settings. For any other options type the
        // options keep their defaults, resolution included.
        if (!(quavaLioptions is ImageQuavaLioptions imageOptions))
        {
            return;
        }

        // Both values stay zero for non-raster sources, which later skips the resolution
        // assignment.
        double horizontalResolution = 0;
        double verticalResolution = 0;

        if (image is RasterImage rasterImage)
        {
            horizontalResolution = rasterImage.HorizontalResolution;
            verticalResolution = rasterImage.VerticalResolution;
        }

        // TIFF compression is chosen by the target format, whatever the source image type. A
        // TIFF source going to another format leaves the options untouched.
        if (options is TiffOptions)
        {
            SetupTiffOptions(options, imageOptions);
        }

        // Both axes must be positive. A raster image reporting 0 on either axis keeps the
        // library's default resolution, so a half-set resolution is never written.
        if (horizontalResolution > 0 && verticalResolution > 0)
        {
            options.ResolutionSettings = new SelneNo.ResolutionSetting(horizontalResolution, verticalResolution);
        }

        // Matches on the concrete type from GetOptionsForFormat. Options types with no case here
        // get no further settings, and TIFF was already handled above.
        switch (options)
        {
            case JpegOptions jpegOptions:
                SetupJpegOptions(jpegOptions, imageOptions);
                break;
            case WebPOptions webpOptions:
                SetupWebpOptions(webpOptions, imageOptions);
                break;
            case EmfOptions emfOptions:
                // Overrides the Compress value set by the factory: it is true only for an Emz
                // request, so Emz gives true and Emf gives false. WMF follows the same rule with
                // Wmz.
                emfOptions.Compress = quavaLioptions.Format == ImageFileType.Emz;
                break;
            case WmfOptions wmfOptions:
                wmfOptions.Compress = quavaLioptions.Format == ImageFileType.Wmz;
                break;
            // PsdOptions here is the SelneNo alias, so both PSD and PSB targets land in this case.
            case PsdOptions psdOptions:
                SetupPsdOptions(psdOptions, imageOptions);
                break;
        }
    }

    /// <summary>
    /// Copies the user's JPEG quality, color mode and compression. A mode missing from either map
    /// falls back to a library value instead of throwing: YCbCr for color and Baseline for
    /// compression.
    /// </summary>
    private static void SetupJpegOptions(JpegOptions options, ImageQuavaLioptions imageOptions)
    {
        Dictionary<JpgColorModes, SelneNo.FileFormats.Jpeg.JpegCompressionColorMode> map_color_mode = new Dictionary<JpgColorModes, SelneNo.FileFormats.Jpeg.JpegCompressionColorMode>
                                                                                                              {
                                                                                                                  { JpgColorModes.Cmyk, SelneNo.FileFormats.Jpeg.JpegCompressionColorMode.Cmyk },
                                                                                                                  { JpgColorModes.Grayscale, SelneNo.FileFormats.Jpeg.JpegCompressionColorMode.Grayscale },
                                                                                                                  { JpgColorModes.Rgb, SelneNo.FileFormats.Jpeg.JpegCompressionColorMode.Rgb },
                                                                                                                  { JpgColorModes.Ycck, SelneNo.FileFormats.Jpeg.JpegCompressionColorMode.Ycck },
                                                                                                                  { JpgColorModes.YCbCr, SelneNo.FileFormats.Jpeg.JpegCompressionColorMode.YCbCr },
                                                                                                              };
        Dictionary<JpgCompressionMethods, SelneNo.FileFormats.Jpeg.JpegCompressionMode> map_compression_mode = new Dictionary<JpgCompressionMethods, SelneNo.FileFormats.Jpeg.JpegCompressionMode>
                                                                                                                      {
                                                                                                                          { JpgCompressionMethods.Baseline, SelneNo.FileFormats.Jpeg.JpegCompressionMode.Baseline },
                                                                                                                          { JpgCompressionMethods.JpegLs, SelneNo.FileFormats.Jpeg.JpegCompressionMode.JpegLs },
                                                                                                                          { JpgCompressionMethods.Progressive, SelneNo.FileFormats.Jpeg.JpegCompressionMode.Progressive },
                                                                                                                          { JpgCompressionMethods.Lossless, SelneNo.FileFormats.Jpeg.JpegCompressionMode.Lossless },
                                                                                                                      };

        // JFIF data is attached only for the Jfif target. Jpeg and Jpg share JpegOptions but get
        // no JFIF block.
        if (imageOptions.Format == ImageFileType.Jfif)
        {
            options.Jfif = new SelneNo.FileFormats.Jpeg.JFIFData();

            // Density is written only when resolution settings were assigned in
            // ApplyQuavaLioptions. Otherwise the JFIF block keeps its defaults.
            if (options.ResolutionSettings != null)
            {
                options.Jfif.DensityUnits = SelneNo.FileFormats.Jpeg.JfifDensityUnits.PixelsPerInch;
                // The cast drops any fraction, so a resolution of 72.6 pixels per inch is written
                // as 72.
                options.Jfif.XDensity = (short)options.ResolutionSettings.HorizontalResolution;
                options.Jfif.YDensity = (short)options.ResolutionSettings.VerticalResolution;
            }
        }

        // Quality is copied as given, with no range check in this method.
        options.Quality = imageOptions.JpegOptions.Quality;
        options.ColorType = map_color_mode.ContainsKey(imageOptions.JpegOptions.ColorMode) ? map_color_mode[imageOptions.JpegOptions.ColorMode] : SelneNo.FileFormats.Jpeg.JpegCompressionColorMode.YCbCr;
        options.CompressionType = map_compression_mode.ContainsKey(imageOptions.JpegOptions.Compression) ? map_compression_mode[imageOptions.JpegOptions.Compression] : SelneNo.FileFormats.Jpeg.JpegCompressionMode.Baseline;
    }

    /// <summary>
    /// The WebP lossless flag and quality are copied as given, with no mapping or fallback values.
    /// </summary>
    private static void SetupWebpOptions(WebPOptions options, ImageQuavaLioptions imageOptions)
    {
        options.Lossless = imageOptions.WebpOptions.Lossless;
        options.Quality = imageOptions.WebpOptions.Quality;
    }

    /// <summary>
    /// Maps the user's TIFF compression and sets a matching photometric and sample layout. An
    /// unmapped compression becomes Lzw, and Rle maps to the library's Packbits scheme.
    /// </summary>
    private static void SetupTiffOptions(ImageOptionsBase options, ImageQuavaLioptions imageOptions)
    {
        IDictionary<TiffCompressionMethods, SelneNo.FileFormats.Tiff.Enums.TiffCompressions> compressions = new Dictionary<TiffCompressionMethods, SelneNo.FileFormats.Tiff.Enums.TiffCompressions>
                                                                                                                   {
                                                                                                                       { TiffCompressionMethods.Ccitt3, SelneNo.FileFormats.Tiff.Enums.TiffCompressions.Ccitt3 },
                                                                                                                       { TiffCompressionMethods.Ccitt4, SelneNo.FileFormats.Tiff.Enums.TiffCompressions.Ccitt4 },
                                                                                                                       { TiffCompressionMethods.Lzw, SelneNo.FileFormats.Tiff.Enums.TiffCompressions.Lzw },
                                                                                                                       { TiffCompressionMethods.Rle, SelneNo.FileFormats.Tiff.Enums.TiffCompressions.Packbits },
                                                                                                                       { TiffCompressionMethods.None, SelneNo.FileFormats.Tiff.Enums.TiffCompressions.None },
                                                                                                                   };
        SelneNo.FileFormats.Tiff.Enums.TiffCompressions compression = compressions.ContainsKey(imageOptions.TiffOptions.Compression) ? compressions[imageOptions.TiffOptions.Compression] : SelneNo.FileFormats.Tiff.Enums.TiffCompressions.Lzw;

        // Options of any other type pass through this method untouched.
        if (options is TiffOptions tiffOptions)
        {
            tiffOptions.Compression = compression;
            tiffOptions.Photometric = SelneNo.FileFormats.Tiff.Enums.TiffPhotometrics.Rgb;

            // CCITT compression encodes bilevel data, so both CCITT cases write a single 1-bit
            // sample with MinIsBlack photometric. They then return before the 8-bit layout below
            // is applied.
            if (tiffOptions.Compression == SelneNo.FileFormats.Tiff.Enums.TiffCompressions.Ccitt3 || tiffOptions.Compression == SelneNo.FileFormats.Tiff.Enums.TiffCompressions.Ccitt4)
            {
                tiffOptions.BitsPerSample = new ushort[] { 1 };
                tiffOptions.Photometric = SelneNo.FileFormats.Tiff.Enums.TiffPhotometrics.MinIsBlack;

                return;
            }

            // Every other compression gets four 8-bit samples with the Rgb photometric set above;
            // for example, both Lzw and None end here.
            tiffOptions.BitsPerSample = new ushort[] { 8, 8, 8, 8 };
        }
    }

    /// <summary>
    /// Maps the user's PSD color mode and compression, falling back to Rgb and Raw when a value is
    /// unmapped. Channel bits, channel count and version are copied as given, without checking them
    /// against the chosen mode.
    /// </summary>
    private static void SetupPsdOptions(PsdOptions options, ImageQuavaLioptions imageOptions)
    {
        // The GalnoRas settings type shares the PsdOptions name with the SelneNo alias used for
        // the parameter, so it is fully qualified here.
        GalnoRas.Conversion.Options.Convert.PsdOptions psdOptions = imageOptions.PsdOptions;

        Dictionary<PsdColorModes, SelneNo.FileFormats.Psd.ColorModes> map_color_mode = new Dictionary<PsdColorModes, SelneNo.FileFormats.Psd.ColorModes>
                                                                                              {
                                                                                                  { PsdColorModes.Bitmap, SelneNo.FileFormats.Psd.ColorModes.Bitmap },
                                                                                                  { PsdColorModes.Cmyk, SelneNo.FileFormats.Psd.ColorModes.Cmyk },
                                                                                                  { PsdColorModes.Duotone, SelneNo.FileFormats.Psd.ColorModes.Duotone },
                                                                                                  { PsdColorModes.Grayscale, SelneNo.FileFormats.Psd.ColorModes.Grayscale },
                                                                                                  { PsdColorModes.Indexed, SelneNo.FileFormats.Psd.ColorModes.Indexed },
                                                                                                  { PsdColorModes.Lab, SelneNo.FileFormats.Psd.ColorModes.Lab },
                                                                                                  { PsdColorModes.Multichannel, SelneNo.FileFormats.Psd.ColorModes.Multichannel },
                                                                                                  { PsdColorModes.Rgb, SelneNo.FileFormats.Psd.ColorModes.Rgb },
                                                                                              };
        Dictionary<PsdCompressionMethods, SelneNo.FileFormats.Psd.CompressionMethod> map_compression_method = new Dictionary<PsdCompressionMethods, SelneNo.FileFormats.Psd.CompressionMethod>
                                                                                                                     {
                                                                                                                         { PsdCompressionMethods.Rle, SelneNo.FileFormats.Psd.CompressionMethod.RLE },
                                                                                                                         { PsdCompressionMethods.ZipWithPrediction, SelneNo.FileFormats.Psd.CompressionMethod.ZipWithPrediction },
                                                                                                                         { PsdCompressionMethods.ZipWithoutPrediction, SelneNo.FileFormats.Psd.CompressionMethod.ZipWithoutPrediction },
                                                                                                                         { PsdCompressionMethods.Raw, SelneNo.FileFormats.Psd.CompressionMethod.Raw },
                                                                                                                     };

        options.ColorMode = map_color_mode.ContainsKey(psdOptions.ColorMode) ? map_color_mode[psdOptions.ColorMode] : SelneNo.FileFormats.Psd.ColorModes.Rgb;
        options.CompressionMethod = map_compression_method.ContainsKey(psdOptions.Compression) ? map_compression_method[psdOptions.Compression] : SelneNo.FileFormats.Psd.CompressionMethod.Raw;
        options.ChannelBitsCount = psdOptions.ChannelBitsCount;
        options.ChannelsCount = psdOptions.ChannelsCount;
        options.Version = psdOptions.Version;
    }
}
