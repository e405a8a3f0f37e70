/*
 * Copies one stream to another in chunks of bufferSize, rewinding a seekable source to its start
 * first. A bufferSize of zero copies nothing.
 */
using System.IO;

internal static class StreamCopier2
{
    public static void CopyStream(Stream source, Stream destination, int bufferSize)
    {
        if (source.CanSeek)
        {
            source.Flush();
            source.Position = 0L;
        }

        byte[] buffer = new byte[bufferSize];
        int read;
        while ((read = source.Read(buffer, 0, buffer.Length)) != 0)
        {
            destination.Write(buffer, 0, read);
        }
    }
}
