/*
 * Reads a whole file into the inherited char buffer when the object is constructed, so the
 * TextScanner works on it in memory, and keeps the path for the overridden accessor.
 */
using System.IO;

internal sealed class FileTextSource : TextScanner
{
    protected string filePath;

    public FileTextSource(string path, System.Text.Encoding encoding)
    {
        this.filePath = path;
        this.LoadFile(path, encoding);
    }

    public override string __n4ccaad8db11416aa04a098f3()
    {
        return this.filePath;
    }

    public void LoadFile(string path, System.Text.Encoding encoding)
    {
        if (path == null)
            return;
        StreamReader streamReader = null;
        try
        {
            FileInfo fileInfo = new FileInfo(path);
            // The array is sized from the file's byte count, and BufferLength below records the
            // chars actually decoded, which may be fewer.
            int length = (int)GetFileLength(fileInfo);
            this.CharBuffer = new char[length];
            if (encoding != null)
            {
                streamReader = new StreamReader(path, encoding);
            }
            else
            {
                // With no encoding given, Encoding.Default is used.
                streamReader = new StreamReader(path, System.Text.Encoding.Default);
            }
            this.BufferLength = streamReader.Read(this.CharBuffer, 0, this.CharBuffer.Length);
        }
        finally
        {
            streamReader?.Close();
        }
    }

    private static long GetFileLength(FileInfo file)
    {
        // FileInfo.Length throws for a missing file, so 0 is returned instead.
        if (file.Exists)
            return file.Length;
        return 0L;
    }
}
