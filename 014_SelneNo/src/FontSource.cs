/*
 * Holds one piece of font data: an optional name, an optional extension, the StreamSource2 that
 * supplies the bytes, and a length that defaults to zero. Every public constructor forwards to the
 * private one, which lowercases the name and extension and keeps null as null. The FileInfo
 * constructor takes the file name and the extension without its dot, so Sample.OTF gives the name
 * "sample.otf" and the extension "otf".
 */
using System.IO;

/// <summary>
/// Describes a font data source with its name, extension and length.
/// </summary>
internal class FontSource
{
    private string name;
    private string extension;
    private StreamSource2 source;
    private long length;

    public FontSource(StreamSource2 source)
        : this((string)null, (string)null, source, 0L)
    {
    }

    public FontSource(string extension, StreamSource2 source)
        : this((string)null, extension, source, 0L)
    {
    }

    public FontSource(string extension, StreamSource2 source, long length)
        : this((string)null, extension, source, length)
    {
    }

    public FontSource(FileInfo file)
        : this(file.Name, file.Extension.TrimStart('.'), new FileImageSource(file.FullName), 0L)
    {
    }

    private FontSource(string name, string extension, StreamSource2 source, long length)
    {
        this.length = length;
        this.name = name != null ? name.ToLower() : name;
        this.extension = extension != null ? extension.ToLower() : null;
        this.source = source;
    }

    public string GetName()
    {
        return this.name;
    }

    public string GetExtension()
    {
        return this.extension;
    }

    public StreamSource2 GetSource()
    {
        return this.source;
    }

    public long GetLength()
    {
        return this.length;
    }
}
