using System.Collections.Generic;
using System.IO;
using System.Text;

internal sealed class ChunkedTextReader
{
    public static IEnumerable<string> MyReadLines(int bufferSize, Encoding encoding, Stream stream)
    {
        var buffer = new byte[bufferSize];
        int readCount;
        while ((readCount = stream.Read(buffer, 0, bufferSize)) > 0)
        {
            // Decode only readCount bytes, since a short read leaves old bytes after them.
            yield return encoding.GetString(buffer, 0, readCount);
        }
    }
}
