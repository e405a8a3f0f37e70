/*
 * Copies every remaining byte of a source stream into a destination stream, in chunks of at most
 * bufferSize bytes.
 */
using System.IO;

internal static class StreamCopier
{
    public static void CopyStream(Stream sourceStream, Stream destinationStream, int bufferSize) {
        // A seekable source is flushed and rewound, so copying starts at its beginning. A
        // non-seekable source is copied from its current position until Read returns zero.
        if (sourceStream.CanSeek) {
            sourceStream.Flush();
            sourceStream.Position = 0;
        }
        byte[] buffer = new byte[bufferSize];
        int read;
        while ((read = sourceStream.Read(buffer, 0, buffer.Length)) != 0) {
            destinationStream.Write(buffer, 0, read);
        }
    }
}
