/// <summary>
/// Stream wrapper that encodes each written block: every Write builds a new encoder in standard,
/// uncompressed, non-progressive mode and encodes the bytes into the inner stream with the stored
/// format, quality and level.
/// </summary>
internal sealed class EncodingStream : StreamWrapper
{
    private readonly EncodingFormat format;
    private readonly float quality;
    private readonly int level;
    internal EncodingStream(System.IO.Stream stream, EncodingFormat format, float quality, int level) : base(stream)
    {
        this.format = format;
        this.quality = quality;
        this.level = level;
    }

    public override void Write(byte[] buffer, int offset, int count)
    {
        DataEncoder encoder = new DataEncoder();
        encoder.SetMode(EncoderMode.Standard);
        encoder.SetCompressed(false);
        encoder.SetProgressive(false);
        byte[] data = buffer;
        // Copies only for a partial range; offset 0 with count equal to the array length passes
        // the array unchanged.
        if (offset != 0 || count != buffer.Length)
        {
            data = new byte[count];
            System.Buffer.BlockCopy(buffer, offset, data, 0, count);
        }
        encoder.Encode(data, this.format, this.quality, this.level, this.InnerStream);
    }
}
