/*
 * Loads documents in the seven video formats listed in CanLoad by handing them to a
 * VideoDocumentHandler.
 */
using GalnoRas.Conversion.FileTypes;
using GalnoRas.Conversion.Options.Load;
using System.Collections.Generic;

internal sealed partial class VideoLoader : LoaderBase
{
    public static readonly IEnumerable<FileType> CanLoad = new FileType[]
    {
        VideoFileType.Mp4,
        VideoFileType.Avi,
        VideoFileType.Flv,
        VideoFileType.Mkv,
        VideoFileType.Mov,
        VideoFileType.Webm,
        VideoFileType.Wmv
    };

    public override IConvertibleDocument Load(ConversionLoader loader)
    {
        // When no load options were given, or they are not VideoLoadOptions, defaults are used.
        // Either way the options are attached through WithLoadOptions before the handler is built.
        VideoLoadOptions options = loader.GetLoadOptions() as VideoLoadOptions;
        if (options == null)
            options = new VideoLoadOptions();
        return new VideoDocumentHandler(loader.WithLoadOptions(options));
    }

    public static VideoLoader Create(GalnoRas.Conversion.ConverterSettings settings) => new VideoLoader(settings);
}
