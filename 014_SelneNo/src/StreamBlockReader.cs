/// <summary>
/// Refills the buffer with one container read and reports the bytes read as the new stream length.
/// </summary>
internal sealed class StreamBlockReader : LzwDecoder
{
    protected override sealed BlockReadResult CreateMemoryStream()
    {
        int read = GetContainer().Read(GetBuffer(), 0, GetBuffer().Length);
        var r = new BlockReadResult { RecalcStreamLength = true, StreamLength = read };
        return r;
    }
}
