using System.IO;

internal static class StreamHelper
{
    /// <summary>
    /// Copies the whole source stream into the destination stream.
    /// </summary>
    public static void CopyStream(Stream source, Stream destination, int bufferSize)
    {
        // Seekable sources are rewound so the whole content is copied. Non-seekable ones copy from
        // their current position.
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
