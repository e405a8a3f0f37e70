/// <summary>
/// Maps a BufferKind to a new codec instance. Any kind other than SubBlocks, Raw or Stream falls
/// through the switch and yields null.
/// </summary>
internal static class CodecFactory2
{
    public static IByteStreamer CreateCodec(BufferKind a)
    {
        IByteStreamer result = null;
        switch (a)
        {
        case BufferKind.SubBlocks:
            result = new GifDataSubBlocks();
            break;
        case BufferKind.Raw:
            result = new StreamBytesConverter();
            break;
        case BufferKind.Stream:
            result = new GifStreamCodec();
            break;
        }
        return result;
    }
}
