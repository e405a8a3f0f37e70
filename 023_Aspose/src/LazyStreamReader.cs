/*
 * Wraps a stream and builds a BindingSource over it only when GetReader is first called, then
 * reuses that reader. On release, the stream is disposed only when it is owned, and the reader
 * only if one was created.
 */
using System.IO;

sealed class LazyStreamReader : StreamBase
{
    Stream stream;
    BindingSource reader;
    bool ownsStream;
    internal LazyStreamReader(Stream stream, bool ownsStream) { this.stream = stream; this.ownsStream = ownsStream; }
    public BindingSource GetReader()
    {
        if (reader == null)
            reader = BindingSource.nbp(stream);
        return reader;
    }
    protected override void ReleaseResources()
    {
        if (ownsStream && stream != null) stream.Dispose();
        if (reader != null) reader.Dispose();
        base.ReleaseResources();
    }
}
