/*
 * Loads Lz-compressed input as an LzipArchiveDocument. When the caller gave no load options, or
 * options that are not CompressionLoadOptions, it supplies default compression options first.
 */
using System.Collections.Generic;
using GalnoRas.Conversion;
using GalnoRas.Conversion.FileTypes;
using GalnoRas.Conversion.Options.Load;

internal sealed partial class CompressionLoader : LoaderBase
{
    public static readonly IEnumerable<FileType> CanLoad = new FileType[] { CompressionFileType.Lz };

    public override IConvertibleDocument LoadDocument(ConversionLoader conversionOption)
    {
        // The as-cast yields null both when no options exist and when they are another type, so
        // both cases fall back to defaults with Format set to Lz.
        CompressionLoadOptions loadOptions = conversionOption.GetLoadOptions() as CompressionLoadOptions;
        if (loadOptions == null)
        {
            loadOptions = new CompressionLoadOptions();
            loadOptions.Format = CompressionFileType.Lz;
        }

        return new LzipArchiveDocument(conversionOption.WithLoadOptions(loadOptions));
    }

    public static CompressionLoader Create(ConverterSettings settings) => new CompressionLoader(settings);
}
