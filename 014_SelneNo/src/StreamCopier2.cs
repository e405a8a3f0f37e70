/*
 * Copies input into output in chunks of bufferLength bytes until Read returns 0. A seekable input
 * is flushed and rewound first, so its whole content is copied.
 */
using System.IO;

internal static class StreamCopier2
{
    public static void CopyStream(Stream input, Stream output, int bufferLength)
    {
        if (input.CanSeek)
        {
            input.Flush();
            input.Position = 0L;
        }
        byte[] array = new byte[bufferLength];
        int count;
        while ((count = input.Read(array, 0, array.Length)) != 0)
        {
            output.Write(array, 0, count);
        }
    }
}
