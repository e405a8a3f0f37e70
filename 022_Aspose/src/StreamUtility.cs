/// <summary>
/// Copies a stream in bufferSize chunks until Read returns 0. A seekable source is flushed and
/// rewound first, so the whole stream is copied from its start.
/// </summary>
internal static class StreamUtility {
    public static void CopyStream(System.IO.Stream source, System.IO.Stream destination, int bufferSize) {
        if (source.CanSeek) {
            source.Flush();
            source.Position = 0L;
        }
        byte[] buffer = new byte[bufferSize];
        int read;
        while ((read = source.Read(buffer, 0, buffer.Length)) != 0) {
            destination.Write(buffer, 0, read);
        }
    }
}
