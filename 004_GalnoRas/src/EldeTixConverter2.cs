/*
 * Turns a requested output format into a new ZenviNor save-options object, then has CadPageSetup
 * adjust it using the source image, the converter's LoadOptions and the conversion options.
 * ConvertItem gets the options from GetImageOptionsByFormat, which builds a fresh instance on
 * every call, so the CAD adjustments never touch an object shared with another conversion.
 */
using System;
using System.Collections.Generic;
using ZenviNor.FileFormats.Png;
using ZenviNor.FileFormats.Tiff.Enums;
using ZenviNor.ImageOptions;
using GalnoRas.Conversion.FileTypes;
using GalnoRas.Conversion.Options.Convert;

/// <summary>
/// Maps a requested raster format to ZenviNor save options.
/// </summary>
internal sealed class EldeTixConverter2 : LoadConverterBase<ZenviNor.Image, ImageOptionsBase>
{
    #region [Public Methods]

    /// <summary>
    /// Builds the image save options for the requested format.
    /// </summary>
    /// <param name="quavaLioptions"></param>
    /// <returns>Image save options</returns>
    public override ImageOptionsBase ConvertItem(ZenviNor.Image source, QuavaLioptions quavaLioptions)
    {
        ImageOptionsBase imageSaveOptions = GetImageOptionsByFormat(quavaLioptions.Format);
        CadPageSetup.ApplyCadOptions(imageSaveOptions, source, LoadOptions, quavaLioptions);
        return imageSaveOptions;
    }
    #endregion

    #region [Inner Methods]

    private static ImageOptionsBase GetImageOptionsByFormat(FileType format)
    {
        // Each format maps to a factory, not an instance, so every lookup builds a new object.
        // Aliases share a type: Jpeg and Jpg both give JpegOptions, Jp2 and J2k give
        // Jpeg2000Options, and Tif and Tiff give TiffOptions with the default expected format.
        var dictionary = new Dictionary<FileType, Func<ImageOptionsBase>> {
                        { ImageFileType.Bmp, () => new BmpOptions() },
                        { ImageFileType.Jpeg, () => new JpegOptions() },
                        { ImageFileType.Jpg, () => new JpegOptions() },
                        { ImageFileType.Jp2, () => new Jpeg2000Options() },
                        { ImageFileType.J2k, () => new Jpeg2000Options() },
                        { ImageFileType.Tif, () => new TiffOptions(TiffExpectedFormat.Default) },
                        { ImageFileType.Tiff, () => new TiffOptions(TiffExpectedFormat.Default) },
                        { ImageFileType.Gif, () => new GifOptions() },
                        { ImageFileType.Psd, () => new PsdOptions() }
                        };
        if (!dictionary.ContainsKey(format))
        {
            // Any format missing from the table, PNG included, falls back to PNG options with
            // truecolor plus alpha.
            return new PngOptions() { ColorType = PngColorType.TruecolorWithAlpha };

        }
        return dictionary[format]();
    }
    #endregion
}
