/*
 * Turns a loading request into a GIS document loader for GML, the only file type listed in
 * CanLoad. Create is the factory that hands converter settings to the constructor.
 */
using System.Collections.Generic;
using GalnoRas.Conversion;
using GalnoRas.Conversion.FileTypes;
using GalnoRas.Conversion.Options.Load;

internal sealed partial class BinaryLoader : LoaderBase
{
    public static readonly IEnumerable<FileType> CanLoad = new FileType[] { GisFileType.Gml };

    public override IConvertibleDocument Load(ConversionLoader data)
    {
        // The as cast yields null both when no options were given and when they are some other
        // options type, so either case falls back to new defaults fixed to GML.
        GisLoadOptions opts = data.GetLoadOptions() as GisLoadOptions;

        if (opts == null)
        {
            opts = new GisLoadOptions();
            opts.Format = GisFileType.Gml;
        }

        return new GisDocumentLoader(data.WithLoadOptions(opts));
    }

    public static BinaryLoader Create(ConverterSettings settings)
    {
        return new BinaryLoader(settings);
    }
}
