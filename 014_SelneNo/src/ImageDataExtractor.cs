/// <summary>
/// Wraps the source stream in a HexDecodingStream and succeeds only if its buffer is non-null and
/// non-empty.
/// </summary>
internal sealed class ImageDataExtractor : ByteReaderBase
{
    public override bool TryReadData(out byte[] data)
    {
        var decoder = new HexDecodingStream(this.GetSourceStream(), true);
        data = decoder.GetBuffer();
        byte[] result = data;
        if (result == null)
            return false;

        return result.Length != 0;
    }
}
