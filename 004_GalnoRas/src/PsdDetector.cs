/// <summary>
/// Recognises a PSD file by checking whether the stream's first four bytes, read as UTF-8, equal
/// "8BPS".
/// </summary>
internal sealed class PsdDetector
{
    readonly System.IO.Stream stream;

    readonly BinaryCodec codec;

    public PsdDetector(System.IO.Stream input)
    {
        Guard.ThrowIfNull(input, "input");
        stream = input;
        codec = new BinaryCodec(System.Text.Encoding.UTF8, true);
    }

    public bool IsPsdFile()
    {
        // Seeking requires a seekable stream and leaves the stream positioned after whatever the
        // codec reads.
        stream.Seek(0L, System.IO.SeekOrigin.Begin);
        if (stream.Length < 4L)
        {
            return false;
        }
        return codec.ReadString(stream, 4) == "8BPS";
    }
}
