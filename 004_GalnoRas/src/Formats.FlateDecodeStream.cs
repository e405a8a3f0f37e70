/// <summary>
/// Each write is compressed by ZipCompression into the inner stream instead of being passed through
/// as raw bytes.
/// </summary>
internal sealed class FlateDecodeStream : NonDisposingStream
{
    public override void Write(byte[] buffer, int offset, int count)
    {
        ZipCompression.WriteCompressed(buffer, offset, count, GetInnerStream(), CompressionMode2.Compress);
    }
}
