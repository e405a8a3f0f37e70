/// <summary>
/// Sends each written byte range to StreamCompressor.CompressTo with the inner stream, full flush
/// mode and this stream's cancellation token.
/// </summary>
internal sealed class ByteArrayStreamWriter : CancellableStream
{
    public override void Write(byte[] buffer, int offset, int lenght)
    {
        this.WriteBytes(new ByteBuffer10(buffer), offset, lenght);
    }

    public void WriteBytes(ByteBuffer10 source, int offset, int lenght)
    {
        StreamCompressor.CompressTo(source, offset, lenght, this.InnerStream, FlushMode2.Full, this.GetCancellationToken());
    }
}
