/*
 * Registers HEIC as the file type this loader handles and wraps the loader in a
 * HeicDocumentConverter, always with raster-image load options supplied.
 */
using System.Collections.Generic;

using GalnoRas.Conversion.FileTypes;
using GalnoRas.Conversion.Options.Load;

internal sealed partial class HeicLoadHandler : LoaderBase
{
    public static readonly IEnumerable<FileType> CanLoad = new FileType[]
    {
        ImageFileType.Heic
    };
    public override IConvertibleDocument CreateLoadResult(ConversionLoader loader)
    {
        RasterImageLoadOptions options;
        RasterImageLoadOptions loadOptions = loader.GetLoadOptions() as RasterImageLoadOptions;
        // The as-cast yields null both when no options were given and when they are of another
        // type. In either case a default set marked as HEIC is used.
        if ((object)loadOptions == null)
        {
            loadOptions = new RasterImageLoadOptions();
            loadOptions.Format = ImageFileType.Heic;
        }
        return new HeicDocumentConverter(loader.WithLoadOptions(options = loadOptions));
    }
    public static HeicLoadHandler FromSettings(GalnoRas.Conversion.ConverterSettings settings)
    {
        return new HeicLoadHandler(settings);
    }
}
