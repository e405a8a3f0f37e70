using System.Collections.Generic;
using System.IO;
using System.Text;

internal sealed class ChunkReader
{
    /// <summary>
    /// Runs lazily, so nothing is read until enumeration starts.
    /// </summary>
    public static IEnumerable<string> ReadChunks(
        Stream stream,
        int chunkSize,
        Encoding encoding)
    {
        byte[] buffer;
        int count;
        buffer =
            new byte[chunkSize];
        // Read may return fewer bytes than requested; zero means end of stream.
        while ((count = stream.Read(buffer, 0, chunkSize)) > 0)
            yield return encoding.GetString(buffer, 0, count);
    }
}
