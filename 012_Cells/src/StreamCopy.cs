using System.IO;

/// <summary>
/// Copies a stream to another in chunks of bufferSize bytes until Read returns zero.
/// </summary>
internal static class StreamCopy
{
    public static void CopyStream(Stream src, Stream dst, int bufferSize)
    {
        // A seekable source is flushed and rewound, so the copy always starts from its first byte.
        if (src.CanSeek)
        {
            src.Flush();
            src.Position = 0;
        }
        byte[] array = new byte[bufferSize];
        for (; ; )
        {
            int count = src.Read(array, 0, array.Length);
            if (count == 0)
            {
                break;
            }
            dst.Write(array, 0, count);
        }
    }
}
