/// <summary>
/// Supplies a bit-stream reader with data blocks taken from the source decoder, one whole block per
/// ReadChunk call. Skipping and TryProcess are not supported; both report an error through the
/// source's sink.
/// </summary>
internal sealed class ChunkHandler : BitStreamReader
{
    protected JpegTiffDecoder source;

    public ChunkHandler(JpegTiffDecoder source)
    {
        // Starts with a null, zero-length buffer, so data arrives only through ReadChunk.
        SetBuffer(null, 0);
        this.source = source;
    }

    public override void Flush()
    {
    }

    public override bool ReadChunk()
    {
        ByteSink2 sink = source.GetSink();
        byte[] array = null;
        uint num = 0u;
        // A failed read is reported through the sink's error context, and the out values are then
        // installed as the buffer anyway.
        if (!source.TryReadData(out array, out num))
        {
            ByteSink2.ReportError(sink, sink.ErrorContext, StringTable2.Lookup(-2076471521), StringTable2.Lookup(-2076471543), new object[0]);
        }
        SetBuffer(array, (int)num);
        return true;
    }

    public override void SkipChunk(int count)
    {
        ByteSink2 sink = source.GetSink();
        ByteSink2.ReportError(sink, sink.ErrorContext, StringTable2.Lookup(-2076471521), StringTable2.Lookup(-2076471512), new object[0]);
    }

    public override bool TryProcess(ChunkSettings settings, int count)
    {
        ByteSink2 sink = source.GetSink();
        ByteSink2.ReportError(sink, sink.ErrorContext, StringTable2.Lookup(-2076471521), StringTable2.Lookup(-2076471512), new object[0]);
        return false;
    }

    public override void Release()
    {
    }
}
