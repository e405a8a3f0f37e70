/*
 * Writes the string's UTF-8 bytes, with no byte order mark, to the stream.
 */
using System.IO;
using System.Text;

internal static class Utf8Writer
{
    public static void WriteUtf8(string str, Stream stream)
    {
        byte[] befBytes = Encoding.UTF8.GetBytes(str);
        stream.Write(befBytes, 0, befBytes.Length);
    }
}
