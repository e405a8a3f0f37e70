/*
 * Loads CAB archives by wrapping the loader in a CabDocument whose compression load options are
 * set to the CAB format.
 */
using GalnoRas.Conversion;
using GalnoRas.Conversion.FileTypes;
using GalnoRas.Conversion.Options.Load;
using System.Collections.Generic;

internal sealed partial class CabFileLoader : LoaderBase
{
    public static readonly IEnumerable<FileType> CanLoad = new FileType[] { CompressionFileType.Cab };

    public override IConvertibleDocument Load(ConversionLoader loader)
    {
        // When the supplied options are absent or of another type, fresh options with Cab as
        // Format are used; supplied compression options pass through unchanged, Format included.
        CompressionLoadOptions loadOptions = loader.GetLoadOptions() as CompressionLoadOptions ?? new CompressionLoadOptions()
        {
            Format = CompressionFileType.Cab
        };
        return new CabDocument(loader.WithLoadOptions(loadOptions));
    }

    public static CabFileLoader Create(ConverterSettings settings)
    {
        return new CabFileLoader(settings);
    }
}
