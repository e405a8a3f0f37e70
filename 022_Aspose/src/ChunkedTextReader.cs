using System.Collections.Generic;
using System.IO;
using System.Text;

internal sealed class ChunkedTextReader
{
    /// <summary>
    /// Runs only when enumerated; a zero chunkSize yields nothing.
    /// </summary>
    internal static IEnumerable<string> ReadChunks(Stream stream, int chunkSize, Encoding encoding)
    {
        byte[] buffer = new byte[chunkSize];
        int bytesRead;
        // Read may return fewer bytes than requested.
        while ((bytesRead = stream.Read(buffer, 0, chunkSize)) > 0)
        {
            yield return encoding.GetString(buffer, 0, bytesRead);
        }
    }
}
