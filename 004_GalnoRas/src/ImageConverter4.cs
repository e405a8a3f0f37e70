/*
 * Loads image files as ImageDocument3 instances. Imaging fonts are configured once per process,
 * under a lock, before each converter instance is created.
 */
using GalnoRas.Conversion.FileTypes;
using System.Collections.Generic;
using System.Linq;

internal sealed partial class ImageConverter4 : LoaderBase
{
    /// <summary>
    /// Becomes true only after font configuration succeeds, and it is read and written only inside
    /// FontsSetLock.
    /// </summary>
    private static bool _fontsSet;

    /// <summary>
    /// The file types this loader accepts as input.
    /// </summary>
    public static readonly IEnumerable<FileType> CanLoad = new FileType[]
    {
        ImageFileType.Tiff,
        ImageFileType.Tif,
        ImageFileType.Jpeg,
        ImageFileType.Jpg,
        ImageFileType.Jp2,
        ImageFileType.J2c,
        ImageFileType.J2k,
        ImageFileType.Jpf,
        ImageFileType.Jpm,
        ImageFileType.Jpx,
        ImageFileType.Odg,
        ImageFileType.Png,
        ImageFileType.Gif,
        ImageFileType.Bmp,
        ImageFileType.Dcm,
        ImageFileType.Dicom,
        ImageFileType.Wmf,
        ImageFileType.Emf,
        ImageFileType.Webp,
        ImageFileType.Dng,
        ImageFileType.Cdr,
        ImageFileType.Cmx,
        ImageFileType.Dib,
        ImageFileType.Jpc,
        ImageFileType.Jls,
        ImageFileType.Otg,
        ImageFileType.Emz,
        ImageFileType.Wmz,
        ImageFileType.Svgz,
        ImageFileType.Tga,
        ImageFileType.Fodg,
        ImageFileType.Jfif
    };

    private static readonly object FontsSetLock = new object();

    public override IConvertibleDocument CreateDocument(ConversionLoader options)
    {
        // Falls back to a new ImageLoadOptions when the supplied load options are missing or are
        // not image load options.
        GalnoRas.Conversion.Options.Load.BaseImageLoadOptions baseImageLoadOptions = (options.GetLoadOptions() as GalnoRas.Conversion.Options.Load.BaseImageLoadOptions) ?? new GalnoRas.Conversion.Options.Load.ImageLoadOptions();
        return new ImageDocument3(options.WithLoadOptions(baseImageLoadOptions));
    }

    public static ImageConverter4 CreateWithFontSettings(GalnoRas.Conversion.ConverterSettings settings)
    {
        lock (FontsSetLock)
        {
            // The flag is checked inside the lock, so concurrent callers run the configuration at
            // most once until it succeeds.
            if (!_fontsSet)
            {
                try
                {
                    // Union merges the configured font directories with the system font folders
                    // and drops duplicate entries.
                    FontConfigurator.ConfigureImagingFonts(settings.FontDirectories.Union(FontLoader.GetSystemFontFolders()).ToList());
                    // This line is reached only when configuration does not throw. After a failure
                    // the flag stays false, and the next call tries again.
                    _fontsSet = true;
                }
                catch
                {
                }
            }
        }
        // A converter is returned whether or not font configuration succeeded.
        return new ImageConverter4(settings);
    }
}
