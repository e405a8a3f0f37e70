using System.Collections.Generic;
using System.IO;
using System.Text;

internal sealed class ChunkedStringReader
{
    /// <summary>
    /// Runs lazily, so the stream is read only as the caller enumerates.
    /// </summary>
    public static IEnumerable<string> ReadLines(Stream stream, Encoding encoding, int chunkSize)
    {
        var array = new byte[chunkSize];
        string line;
        int count;
        // Read may return fewer bytes than chunkSize; zero means end of stream.
        while ((count = stream.Read(array, 0, chunkSize)) > 0)
        {
            line = encoding.GetString(array, 0, count);
            yield return line;
        }
    }
}
