using System.IO;

internal static class StreamCopier
{
    /// <summary>
    /// Copies content from one stream to another with specified buffer size.
    /// </summary>
    /// <param name="source">Stream to get binary data from.</param>
    /// <param name="destination">Stream to write binary data to.</param>
    /// <param name="bufferSize">Size of the buffer used to transmit data between streams.</param>
    public static void CopyStream(Stream source, Stream destination, int bufferSize)
    {
        // A seekable source is rewound so its whole content is copied. A non-seekable source is
        // copied from its current position.
        if (source.CanSeek)
        {
            source.Flush();
            source.Position = 0;
        }

        // create byte array to load stream data
        byte[] buffer = new byte[bufferSize];
        int count;

        // Read returns 0 only at end of stream. Short reads are handled by writing just count
        // bytes.
        while ((count = source.Read(buffer, 0, buffer.Length)) != 0)
        {
            destination.Write(buffer, 0, count);
        }
    }
}
