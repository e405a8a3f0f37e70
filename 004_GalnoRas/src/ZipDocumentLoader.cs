/*
 * Loads Zip archives, the only type listed in CanLoad, into a ZipSource. Load passes the loader on
 * with CompressionLoadOptions: the supplied ones if they are of that type, otherwise a fresh
 * default set, because the as-cast yields null for any other option type.
 */
using System.Collections.Generic;
using GalnoRas.Conversion;
using GalnoRas.Conversion.FileTypes;
using GalnoRas.Conversion.Options.Load;

/// <summary>
/// Responsible for the conversion of Zip archives.
/// </summary>
internal sealed partial class ZipDocumentLoader : LoaderBase
{
    public static readonly IEnumerable<FileType> CanLoad = new[]
    {
        CompressionFileType.Zip
    };

    public override IConvertibleDocument Load(ConversionLoader loader)
    {
        CompressionLoadOptions loadOptions = loader.GetLoadOptions() as CompressionLoadOptions;

        if (loadOptions == null)
        {
            loadOptions = new CompressionLoadOptions();
        }
        
        return new ZipSource(loader.WithLoadOptions(loadOptions));
    }

    public static ZipDocumentLoader Create(ConverterSettings settings)
    {
        ZipDocumentLoader loader = new ZipDocumentLoader(settings);
        return loader;
    }
}
