/*
 * Stream source backed by a file path. It counts as available only when the path is non-null and
 * the file exists, reports that file's length as the buffer size or 0 otherwise, and opens the
 * file read-only; the caller disposes the returned stream.
 */
using System.IO;

internal sealed class FileStreamSource : StreamSourceBase2
{
    private readonly string filePath;

    public FileStreamSource(string filePath)
    {
        this.filePath = filePath;
    }

    public string GetFilePath()
    {
        return filePath;
    }

    public override Stream OpenStream()
    {
        return File.OpenRead(GetFilePath());
    }

    public override int GetBufferSize()
    {
        if (!IsAvailable())
        {
            return 0;
        }

        var info = new FileInfo(GetFilePath());
        return (int)info.Length;
    }

    public override bool IsAvailable()
    {
        if (GetFilePath() == null)
        {
            return false;
        }

        return File.Exists(GetFilePath());
    }
}
