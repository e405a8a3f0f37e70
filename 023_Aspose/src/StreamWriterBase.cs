using System.IO;
using System.Numerics;

/// <summary>
/// Base for writers that write an image to a System.IO.Stream.
/// </summary>
internal abstract class StreamWriterBase
{
    /// <summary>
    /// The fs.
    /// </summary>
    private Stream fs;

    /// <summary>
    /// The owns stream.
    /// </summary>
    private bool ownsStream;

    /// <summary>
    /// Writes the image content
    /// </summary>
    /// <param name="ds">The image to write</param>
    protected abstract void WriteContent(ImageFile ds);

    /// <summary>
    /// Initializes a new instance of the <see cref="StreamWriterBase"/> class
    /// that writes to the given stream.
    /// </summary>
    /// <param name="stream">The stream to write to.</param>
    internal StreamWriterBase(Stream stream)
    {
        fs = stream;
    }

    /// <summary>
    /// Initializes with a file (full path) name, rather than a stream. The file
    /// must not exist yet; it is closed after writing.
    /// </summary>
    /// <param name="file">the filename</param>
    protected StreamWriterBase(string file)
    {
        // FileMode.CreateNew throws if the file already exists.
        fs = new FileStream(file, FileMode.CreateNew, FileAccess.ReadWrite);
        // Only a stream opened here is closed by Write.
        this.ownsStream = true;
    }

    internal Stream GetStream()
    {
        return fs;
    }

    /// <summary>
    /// Write the image out
    /// </summary>
    /// <param name="ds">the image</param>
    internal void Write(ImageFile ds)
    {
        try
        {
            WriteContent(ds);
        }
        finally
        {
            // An owned stream is closed even when WriteContent throws.
            if (ownsStream && fs != null)
            {
                fs.Close();
            }
        }
    }
}
