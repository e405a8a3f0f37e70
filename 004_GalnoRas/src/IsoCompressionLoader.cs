/*
 * Loads ISO archives: LoadDocument takes the loader's compression options, or creates ISO-format
 * ones when none are set or they are another options type, and hands a loader carrying them to
 * IsoArchiveHandler.
 */
using System.Collections.Generic;
using GalnoRas.Conversion;
using GalnoRas.Conversion.FileTypes;
using GalnoRas.Conversion.Options.Load;

internal sealed partial class IsoCompressionLoader : LoaderBase
{
    /// <summary>
    /// ISO is the only file type this loader accepts.
    /// </summary>
    public static readonly IEnumerable<FileType> CanLoad = new FileType[] { CompressionFileType.Iso };
    public override IConvertibleDocument LoadDocument(ConversionLoader loader)
    {
        var loadOptions = (loader.GetLoadOptions() as CompressionLoadOptions) ??
                          new CompressionLoadOptions { Format = CompressionFileType.Iso };
        return new IsoArchiveHandler(loader.WithLoadOptions((LoadOptions) loadOptions));
    }
    public static IsoCompressionLoader Create(ConverterSettings settings) => new IsoCompressionLoader(settings);
}
