/*
 * Turns image conversion options into save options for a ZenbeMex document. ConvertItem builds a
 * map from image file type to factory method and picks the factory for the requested format. It
 * then applies the background color and resolution to the result, whichever format was chosen. The
 * GIF factory is a delegate to a method on the nested FactoryCache singleton; it is stored in a
 * static field after first use, so later calls reuse it.
 */
using System;
using System.Collections.Generic;
using ZenbeMex;
using ZenbeMex.Saving;
using GalnoRas.Conversion.Contracts;
using GalnoRas.Conversion.FileTypes;
using GalnoRas.Conversion.Options.Convert;

internal sealed partial class ImageOptionsConverter : LoadConverterBase<ZenbeMex.Document, ZenbeMex.Saving.ImageSaveOptions>
{
    /// <summary>
    /// The cast throws when the options are not ImageQuavaLioptions. A format with no factory in
    /// the map falls back to plain PNG.
    /// </summary>
    public override ImageSaveOptions ConvertItem(ZenbeMex.Document doc, GalnoRas.Conversion.Options.Convert.QuavaLioptions quavaLioptions)
    {
        var options = (GalnoRas.Conversion.Options.Convert.ImageQuavaLioptions)quavaLioptions;
        // The map is rebuilt on every call. Jpg and Jpeg share one factory, as do Tif and Tiff.
        Dictionary<ImageFileType, Func<ImageQuavaLioptions, ImageSaveOptions>> dictionary1 = new Dictionary<ImageFileType, Func<ImageQuavaLioptions, ImageSaveOptions>>();
        dictionary1.Add(ImageFileType.Bmp, new Func<ImageQuavaLioptions, ImageSaveOptions>(CreateBmpOptions));
        dictionary1.Add(ImageFileType.Jpg, new Func<ImageQuavaLioptions, ImageSaveOptions>(CreateJpegOptions));
        dictionary1.Add(ImageFileType.Jpeg, new Func<ImageQuavaLioptions, ImageSaveOptions>(CreateJpegOptions));
        dictionary1.Add(ImageFileType.Png, new Func<ImageQuavaLioptions, ImageSaveOptions>(CreatePngOptions));
        dictionary1.Add(ImageFileType.Tif, new Func<ImageQuavaLioptions, ImageSaveOptions>(CreateTiffOptions));
        dictionary1.Add(ImageFileType.Tiff, new Func<ImageQuavaLioptions, ImageSaveOptions>(CreateTiffOptions));
        var dictionary = dictionary1;
        ImageFileType gif = ImageFileType.Gif;
        var gifFactory = FactoryCache.CachedGifFactory;
        if (gifFactory == null)
        {
            gifFactory = new Func<ImageQuavaLioptions, ImageSaveOptions>(FactoryCache.Instance.CreateGifOptions);
            FactoryCache.CachedGifFactory = gifFactory;
        }
        // The cached delegate goes into the map under Gif like the other entries; only its
        // creation is shared between calls.
        dictionary.Add(gif, gifFactory);
        dictionary1.Add(ImageFileType.Webp, new Func<ImageQuavaLioptions, ImageSaveOptions>(CreateWebpOptions));
        var imageSaveOptions = dictionary1.ContainsKey(options.Format) ? dictionary1[options.Format](options) : new ImageSaveOptions(SaveFormat.Png);
        imageSaveOptions.PaperColor = options.BackgroundColor;
        // Uses the larger of the two resolutions. With 96 horizontal and 200 vertical, the output
        // resolution is 200.
        imageSaveOptions.Resolution = (float)Math.Max(options.HorizontalResolution, options.VerticalResolution);
        return imageSaveOptions;
    }

    private ImageSaveOptions CreateBmpOptions(ImageQuavaLioptions options)
    {
        // BMP output is always 32 bits per pixel RGB, whatever the options say.
        return new ImageSaveOptions(SaveFormat.Bmp)
        {
            PixelFormat = ImagePixelFormat.Format32BppRgb
        };
    }

    private ImageSaveOptions CreateJpegOptions(ImageQuavaLioptions options)
    {
        var imageSaveOptions = new ImageSaveOptions(SaveFormat.Jpeg);
        // Quality is copied straight from the JPEG sub-options.
        imageSaveOptions.JpegQuality = options.JpegOptions.Quality;
        return imageSaveOptions;
    }

    private ImageSaveOptions CreatePngOptions(ImageQuavaLioptions options)
    {
        return new ImageSaveOptions(SaveFormat.Png);
    }

    private ImageSaveOptions CreateTiffOptions(ImageQuavaLioptions options)
    {
        ImageSaveOptions imageSaveOptions = new ImageSaveOptions(SaveFormat.Tiff)
        {
        };
        // Each listed compression maps to its ZenbeMex counterpart. The CCITT modes store bilevel
        // images, so they also set Floyd-Steinberg dithering to binarize the page.
        if (options.TiffOptions.Compression == TiffCompressionMethods.None)
        {
            imageSaveOptions.TiffCompression = TiffCompression.None;
        }
        else if (options.TiffOptions.Compression == TiffCompressionMethods.Ccitt3)
        {
            imageSaveOptions.TiffCompression = TiffCompression.Ccitt3;
            imageSaveOptions.TiffBinarizationMethod = ImageBinarizationMethod.FloydSteinbergDithering;
        }
        else if (options.TiffOptions.Compression == TiffCompressionMethods.Ccitt4)
        {
            imageSaveOptions.TiffCompression = TiffCompression.Ccitt4;
            imageSaveOptions.TiffBinarizationMethod = ImageBinarizationMethod.FloydSteinbergDithering;
        }
        else if (options.TiffOptions.Compression == TiffCompressionMethods.Rle)
        {
            imageSaveOptions.TiffCompression = TiffCompression.Rle;
        }
        else
        {
            // Any compression value not listed above falls back to LZW.
            imageSaveOptions.TiffCompression = TiffCompression.Lzw;
        }
        return imageSaveOptions;
    }

    private ImageSaveOptions CreateWebpOptions(ImageQuavaLioptions options)
    {
        return new ImageSaveOptions(SaveFormat.WebP);
    }

    [System.Serializable]
    private sealed partial class FactoryCache
    {
        /// <summary>
        /// Null until the first ConvertItem call, then holds the GIF delegate for all later calls.
        /// </summary>
        public static Func<ImageQuavaLioptions, ImageSaveOptions> CachedGifFactory;

        /// <summary>
        /// Single instance whose CreateGifOptions method the cached delegate points to.
        /// </summary>
        public static readonly ImageOptionsConverter.FactoryCache Instance = new ImageOptionsConverter.FactoryCache();
    }
}
