/// <summary>
/// Recognises a stream by an eight-byte signature and loads the length-prefixed block that follows
/// as CdrPointData.
/// </summary>
[LabelAttribute]
internal sealed class TgaHandler : ImageLoaderBase
{
    public TgaHandler()
    {
    }

    public bool DetectFormat(SelneNo.StreamContainer stream, int mode)
    {
        bool detected = false;
        byte[] signature = new byte[8];
        // A stream shorter than eight bytes is reported as not detected. The read moves the stream
        // position either way.
        if (stream.Read(signature) == 8)
        {
            int first = BigEndianConverter.ReadBigEndianInt32(signature, 0);
            int second = BigEndianConverter.ReadBigEndianInt32(signature, 4);
            if (first == 943868237 && 1719169648 == second)
            {
                detected = true;
            }
        }
        return detected;
    }

    public ImageHeaderBase LoadImage(SelneNo.StreamContainer stream, int mode)
    {
        stream.Seek(8L, SelneNo.SeekOrigin.Begin);
        // The four bytes after the signature are read as a big-endian length.
        int length = BigEndianConverter.ReadBigEndianInt32(PsdStrings.ReadBytes(stream, 4L), 0);
        // Rejects negative lengths and lengths past the end of the stream. With 100 bytes in total
        // and a position of 12, at most 88 bytes are allowed.
        if (length < 0 || length > stream.Length - stream.Position)
        {
            throw new SelneNo.CoreExceptions.ImageLoadException("Invalid data length.");
        }
        return new CdrPointData(PsdStrings.ReadBytes(stream, length));
    }
}
