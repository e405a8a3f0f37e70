/*
 * Registers a DGN loader with the handler registry when the type is first used, detects DGN
 * content from the start of the stream, and loads it through DgnImageReader.
 */
using ZenviNor;
using ZenviNor.FileFormats.Dgn;

internal sealed class DgnFormatHandler2 : IImageLoader2
{
    static DgnFormatHandler2()
    {
        HandlerRegistry2.RegisterEntry(8, 4343, 3421, 358072190);
    }

    public bool CanLoad(StreamContainer stream, LoadOptions loadOptions)
    {
        stream.SeekBegin();
        return new DgnImageReader(stream.Stream).IsDgnFile();
    }

    public Image Load(StreamContainer stream, LoadOptions loadOptions)
    {
        HandlerRegistry2.DisposeStream<DgnImage>(stream, 8);
        // Rewinds so reading starts at the first byte, whatever position an earlier call such as
        // CanLoad left behind.
        stream.SeekBegin();
        DgnImageReader reader = new DgnImageReader(stream.Stream);
        return reader.LoadImage();
    }
}
