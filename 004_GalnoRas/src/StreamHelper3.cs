/*
 * Buffers a whole stream into an array, or copies one stream into another in 64 KiB chunks until
 * Read returns no data.
 */
using System.IO;

internal static class StreamHelper3
{
    public static byte[] ReadAllBytes(Stream stream)
    {
        // Rewinding needs a seekable stream. If Read ends early, the rest of the array stays zero.
        stream.Position = 0L;
        byte[] buffer = new byte[(int)stream.Length];
        int offset = 0;
        while (offset < buffer.Length)
        {
            int read = stream.Read(buffer, offset, buffer.Length - offset);
            if (read <= 0)
            {
                break;
            }
            offset += read;
        }
        return buffer;
    }

    public static void CopyStream(Stream source, Stream destination)
    {
        byte[] buffer = new byte[65536];
        while (true)
        {
            int read = source.Read(buffer, 0, buffer.Length);
            if (read <= 0)
            {
                break;
            }
            destination.Write(buffer, 0, read);
        }
    }
}
