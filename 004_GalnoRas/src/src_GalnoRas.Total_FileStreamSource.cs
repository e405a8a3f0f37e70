/*
 * Reads a file as content. Each OpenStream call opens a new read-only stream with the given buffer
 * size that lets others read but not write. CopyTo copies the whole file through such a stream and
 * then disposes it.
 */
using System.IO;

internal sealed class FileStreamSource : ContentSourceBase, ContentReader2
{
    private readonly FileInfo file;
    private readonly int bufferSize;

    public FileStreamSource(FileInfo file, int bufferSize)
    {
        this.file = file;
        this.bufferSize = bufferSize;
    }

    public Stream OpenStream()
    {
        return new FileStream(file.FullName, FileMode.Open, FileAccess.Read, FileShare.Read, bufferSize);
    }

    public void CopyTo(Stream destination)
    {
        using (Stream source = OpenStream())
        {
            StreamUtility.CopyStream(source, destination);
            source.Close();
        }
    }

    /// <summary>
    /// Returns the FileInfo itself, not a new FileStreamSource.
    /// </summary>
    public object Clone()
    {
        return file;
    }
}
