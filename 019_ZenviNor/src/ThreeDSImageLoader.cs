/*
 * Loads 3DS images. CanLoad rejects a file-backed container whose lowercased extension differs
 * from the one taken from resources, and otherwise checks the stream header. Load reads the image
 * with a new reader.
 */
using System;
using System.IO;
using ZenviNor;
using ZenviNor.FileFormats.ThreeDS;

internal sealed class ThreeDSImageLoader : IImageLoader2
{
    static ThreeDSImageLoader()
    {
        HandlerRegistry2.RegisterEntry(14, 4, 999444, -10);
    }
    private readonly string extension = ResourceStrings2.GetString(-923418048);
    public ThreeDSImageLoader()
    {
    }
    public bool CanLoad(StreamContainer contPrm, LoadOptions optionsPrm)
    {
        // Containers without a file path skip the extension test and are judged by the header
        // alone.
        if (contPrm is FileStreamContainer fileContainer
           && !string.IsNullOrEmpty(fileContainer.FilePath) &&
            new FileInfo(fileContainer.FilePath).Extension.ToLower() != extension)
        {
            return false;
        }
        return new ThreeDSReader(contPrm.Stream, optionsPrm).IsValidHeader();
    }

    public Image Load(StreamContainer contPrm, LoadOptions optionsPrm)
    {
        HandlerRegistry2.DisposeStream<ThreeDSImage>(contPrm, 14);
        ThreeDSReader threeDsHandler = new ThreeDSReader(contPrm.Stream, optionsPrm);
        return threeDsHandler.ReadImage();
    }
}
