/*
 * Creates documents for xz-compressed input, which is the only type listed in CanLoad.
 * CreateDocument reuses the loader's own compression options when present and otherwise supplies
 * defaults, then wraps the loader carrying those options in an ArchiveItem.
 */
using System.Collections.Generic;
using GalnoRas.Conversion;
using GalnoRas.Conversion.FileTypes;
using GalnoRas.Conversion.Options.Load;

internal sealed partial class CompressionLoader4 : LoaderBase
{
    public static readonly IEnumerable<FileType> CanLoad = new FileType[] { CompressionFileType.Xz };

    public override IConvertibleDocument CreateDocument(ConversionLoader loader)
    {
        // The as cast gives null when no options were set and also when they are of another type,
        // so in both cases defaults replace them.
        var options = loader.GetLoadOptions() as CompressionLoadOptions;
        if (options == null)
        {
            options = new CompressionLoadOptions();
        }
        return new ArchiveItem(loader.WithLoadOptions(options));
    }

    public static CompressionLoader4 ForSettings(ConverterSettings settings)
    {
        return new CompressionLoader4(settings);
    }
}
