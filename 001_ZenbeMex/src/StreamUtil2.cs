/*
 * Copies a source stream to a destination through a buffer, rewinding a seekable source so its
 * whole content is copied.
 */
using System.IO;

/// <summary>
/// Helper for copying streams.
/// </summary>
internal static class StreamUtil2
{
    public static void CopyStream(Stream source, Stream destination, int bufferSize)
    {
        if (source.CanSeek)
        {
            source.Flush();
            source.Position = 0;
        }

        var buffer = new byte[bufferSize];

        int count;

        // Zero from Read ends the loop, and each pass writes only the bytes actually read.
        while ((count = source.Read(buffer, 0, buffer.Length)) != 0)
        {
            destination.Write(buffer, 0, count);
        }
    }
}
