/// <summary>
/// Reads each raw block by filling the whole buffer from the stream in one Read call, and always
/// reports success together with the byte count that call returned.
/// </summary>
internal sealed class StreamBufferReader : SubBlockReader
{
    public StreamBufferReader(ZenviNor.StreamContainer stream, int bufferSize) : base(stream, bufferSize, DecoderMode.Raw, 0)
    {
    }

    protected override BitReadResult ReadBlock()
    {
        int bytesRead = GetStream().Read(GetBuffer(), 0, GetBuffer().Length);
        BitReadResult result = new BitReadResult() { Success = true, BytesRead = bytesRead };
        return result;
    }
}
