/*
 * Loads NSF database files by wrapping the conversion loader in a MessageFileStorage. Default
 * NsfLoadOptions are used when the supplied load options are missing or of another type.
 */
using System.Collections.Generic;
using GalnoRas.Conversion;
using GalnoRas.Conversion.FileTypes;
using GalnoRas.Conversion.Options.Load;

internal sealed partial class NsfLoader : LoaderBase
{
    public static readonly IEnumerable<FileType> CanLoad = new[] { DatabaseFileType.Nsf };

    public override IConvertibleDocument Load(ConversionLoader options)
    {
        var nsfLoadOptions = options.GetLoadOptions() as NsfLoadOptions ?? new NsfLoadOptions();
        return new MessageFileStorage(options.WithLoadOptions(nsfLoadOptions));
    }

    public static NsfLoader Create(ConverterSettings settings) { return new NsfLoader(settings); }
}
