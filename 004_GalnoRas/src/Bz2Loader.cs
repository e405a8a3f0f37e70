/*
 * Builds a Bzip2 archive document from a conversion loader, using the caller's compression options
 * when present and Bz2-format defaults otherwise; Create is a plain factory over the settings
 * constructor.
 */
using GalnoRas.Conversion;
using GalnoRas.Conversion.FileTypes;
using GalnoRas.Conversion.Options.Load;
using System.Collections.Generic;

internal sealed partial class Bz2Loader : LoaderBase
{
  public static readonly IEnumerable<FileType> CanLoad = new FileType[] { CompressionFileType.Bz2 };
  
  public override IConvertibleDocument Load(ConversionLoader loader)
  {
    CompressionLoadOptions loadOptions;
    // The as-cast yields null both for missing options and for options of another type, so both
    // cases fall back to new defaults.
    var compressionLoadOptions = loader.GetLoadOptions() as CompressionLoadOptions;
    if (compressionLoadOptions == null)
    {
      compressionLoadOptions = new CompressionLoadOptions();
      compressionLoadOptions.Format = CompressionFileType.Bz2;
    }

    loadOptions = compressionLoadOptions;
    var document = new Bzip2ArchiveDocument(loader.WithLoadOptions(loadOptions));
    return document;
  }

  public static Bz2Loader Create(ConverterSettings settings)
  {
    var loader = new Bz2Loader(settings);
    return loader;
  }
}
