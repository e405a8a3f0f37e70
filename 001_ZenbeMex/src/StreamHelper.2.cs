/*
 * Copies one stream into another through a buffer of the given size.
 */
using System.IO;

internal static class StreamHelper
{
    public static void CopyStream(Stream source, Stream destination, int bufferSize)
    {
        // A seekable source is flushed and rewound, so all of it is copied whatever its position.
        // A non-seekable source is copied from its current position.
        if (source.CanSeek)
        {
            source.Flush();
            source.Position = 0L;
        }

        byte[] buffer = new byte[bufferSize];
        int bytesRead;
        // Stops when Read returns 0. The destination is neither flushed nor rewound.
        while ((bytesRead = source.Read(buffer, 0, buffer.Length)) != 0)
        {
            destination.Write(buffer, 0, bytesRead);
        }
    }
}
