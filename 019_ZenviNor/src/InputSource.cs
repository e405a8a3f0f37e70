/*
 * Wraps either a file path or a stream, chosen by the constructor; the other getter then returns
 * null, so callers must check which one is set.
 */
using System.IO;

internal sealed class InputSource
{
    private readonly string path;
    private readonly Stream stream;

    public InputSource(string path)
    {
        this.path = path;
    }

    public InputSource(Stream stream)
    {
        this.stream = stream;
    }

    public string GetPath()
    {
        return path;
    }

    public Stream GetStream()
    {
        return stream;
    }
}
