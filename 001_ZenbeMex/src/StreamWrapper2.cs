/// <summary>
/// Class for working with OutputStreams.
/// </summary>
internal sealed class StreamWrapper2
{
    private readonly System.IO.Stream stream;
    /// <summary>
    /// When false, the wrapper owns the stream and CloseIfOwned closes it. When true, the stream is
    /// left open for the caller.
    /// </summary>
    private readonly bool leaveOpen;

    internal StreamWrapper2(System.IO.Stream outputStream, bool leaveOpen)
    {
        stream = outputStream;
        this.leaveOpen = leaveOpen;
    }

    internal System.IO.Stream GetStream()
    {
        return stream;
    }

    internal void CloseIfOwned()
    {
        if (!leaveOpen)
        {
            stream.Close();
        }
    }
}
