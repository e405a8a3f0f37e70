/*
 * Exposes a file as a stream source. OpenStream opens it read-only with the stored buffer size
 * while other readers may still open it. WriteTo opens a fresh stream, copies it into the caller's
 * stream and then closes the file stream.
 */
using System;
using System.IO;

internal sealed class FileContentSource : ConnectionDefinition, IStreamSource
{
    private readonly FileInfo file;

    private readonly int bufferSize;

    public FileContentSource(FileInfo fileName, int bufferSize)
    {
        file = fileName;
        this.bufferSize = bufferSize;
    }

    public Stream OpenStream()
    {
        return new FileStream(file.FullName, FileMode.Open, FileAccess.Read, FileShare.Read, bufferSize);
    }

    public void WriteTo(Stream stream)
    {
        Stream fileStream = OpenStream();
        Stream sourceStream = fileStream;
        Stream targetStream = stream;
        StreamHelpers.CopyStream(sourceStream, targetStream);
        StreamUtil.CloseStream(fileStream);
    }

    [Obsolete]
    public object GetFileInfo()
    {
        return file;
    }
}
