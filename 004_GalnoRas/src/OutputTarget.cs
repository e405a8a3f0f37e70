/*
 * Pairs a caller-supplied stream with an AudioSourceHolder built from the document format, and
 * exposes both through IStreamSource. WriteTo copies the stream's content to another stream or to
 * a file.
 */
using System;
using System.IO;

internal sealed class OutputTarget : IStreamSource
{
    private readonly System.IO.Stream stream;
    private readonly AudioSourceHolder sourceHolder;

    public OutputTarget(System.IO.Stream stream, DocumentFormat format)
    {
        this.stream = stream;
        sourceHolder = new AudioSourceHolder(format);
    }

    System.IO.Stream IStreamSource.GetStream()
    {
        return stream;
    }

    AudioSourceHolder IStreamSource.GetSourceHolder()
    {
        return sourceHolder;
    }

    public void WriteTo(System.IO.Stream destination)
    {
        StreamHelper2.CopyTo(stream, destination);
    }

    /// <summary>
    /// File.Create overwrites any existing file, and the file is closed even if copying throws.
    /// </summary>
    public void WriteTo(string path)
    {
        System.IO.FileStream file = System.IO.File.Create(path);
        try
        {
            WriteTo(file);
        }
        finally
        {
            file.Close();
        }
    }
}
