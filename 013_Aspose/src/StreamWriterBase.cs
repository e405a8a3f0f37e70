/// <summary>
/// A row writer whose WriteBlock passes count pixels starting at index to DefaultColorProfile.Write
/// on the transport's stream, and does nothing when that stream is null; the constructors only
/// forward to the base.
/// </summary>
abstract class StreamWriterBase : ImageWriter.RowWriter
{
    protected StreamWriterBase()
    {
    }

    protected StreamWriterBase(ImageSource Datasheet, int Count, int Column, int Counter, int start, CachedObject Transport)
        : base(Datasheet, Count, Column, Counter, start, Transport)
    {
    }

    protected override void WriteBlock(int[] pixel, int index, int count)
    {
        var stream = base.Transport.GetStream();
        if (stream == null)
            return;
        DefaultColorProfile.Write(stream, pixel, index, count);
    }
}
