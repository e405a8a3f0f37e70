/*
 * Recognizes and reads DGN images. The static constructor registers the loader's entry once,
 * before the type is first used. CanLoad and Load both rewind the stream before reading, so
 * earlier reads cannot shift the check.
 */
using ZenviNor;
using ZenviNor.FileFormats.Dgn;

internal sealed class DgnImageLoader : IImageLoader2
{
    static DgnImageLoader()
    {
        HandlerRegistry2.RegisterEntry(8, 4343, 3421, 358072190);
    }

    public bool CanLoad(StreamContainer stream, ZenviNor.LoadOptions loadOptions)
    {
        stream.SeekBegin();
        return new DgnImageReader(stream.Stream).IsDgnFile();
    }

    public Image Load(StreamContainer stream, ZenviNor.LoadOptions loadOptions)
    {
        HandlerRegistry2.DisposeStream<DgnImage>(stream, 8);
        stream.SeekBegin();
        var dgnImageReader = new DgnImageReader(stream.Stream);
        return dgnImageReader.LoadImage();
    }
}
