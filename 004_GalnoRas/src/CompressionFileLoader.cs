/*
 * Chooses the load options for gz and gzip input and passes them to a gzip archive source. The
 * context's own options are used when they are compression options. Otherwise a default set with
 * the Gzip format is built, and the context is copied with those options.
 */
using System.Collections.Generic;
using GalnoRas.Conversion.FileTypes;
using GalnoRas.Conversion.Options.Load;

internal sealed partial class CompressionFileLoader : LoaderBase
{
    public static readonly IEnumerable<GalnoRas.Conversion.FileTypes.FileType> CanLoad = new FileType[] { GalnoRas.Conversion.FileTypes.CompressionFileType.Gz, GalnoRas.Conversion.FileTypes.CompressionFileType.Gzip };

    public override IConvertibleDocument LoadDocument(ConversionLoader context)
    {
        CompressionLoadOptions copts = context.GetLoadOptions() as GalnoRas.Conversion.Options.Load.CompressionLoadOptions;
        if (copts == null)
        {
            copts = new CompressionLoadOptions();
            copts.Format = GalnoRas.Conversion.FileTypes.CompressionFileType.Gzip;
        }

        return new GzipArchiveSource(context.WithLoadOptions(copts));
    }

    public static CompressionFileLoader Create(GalnoRas.Conversion.ConverterSettings settings) { return new CompressionFileLoader(settings); }
}
