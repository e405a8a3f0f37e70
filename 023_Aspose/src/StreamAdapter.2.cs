/// <summary>
/// Forwards header and source to ImageEncoderBase, passing null third.
/// </summary>
internal sealed class StreamAdapter : ImageEncoderBase
{
    public StreamAdapter(BitmapInfoHeader header, ByteSource source) : base(header, source, null)
    {
    }
}
