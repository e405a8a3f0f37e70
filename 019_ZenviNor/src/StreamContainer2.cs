/*
 * Holds a file name, a content stream, an auxiliary stream, a source path, a compressed flag and
 * extra info for one entry, with no logic beyond storing them.
 */
using System.IO;

internal sealed class StreamContainer2
{
    private string fileName;

    /// <summary>
    /// The streams are held by reference, and this class never reads, closes or disposes them, so
    /// the caller owns their lifetime.
    /// </summary>
    private Stream contentStream;

    private Stream auxiliaryStream;

    private string sourcePath;

    private bool compressed;

    private ExtraInfo extraInfo;

    public string GetFileName()
    {
        return this.fileName;
    }

    /// <summary>
    /// Only the file name and content stream setters are internal; the rest are public.
    /// </summary>
    internal void SetFileName(string a)
    {
        this.fileName = a;
    }

    public Stream GetContentStream()
    {
        return this.contentStream;
    }

    internal void SetContentStream(Stream a)
    {
        this.contentStream = a;
    }

    public Stream GetAuxiliaryStream()
    {
        return this.auxiliaryStream;
    }

    public void SetAuxiliaryStream(Stream a)
    {
        this.auxiliaryStream = a;
    }

    public string GetSourcePath()
    {
        return this.sourcePath;
    }

    public void SetSourcePath(string a)
    {
        this.sourcePath = a;
    }

    public bool IsCompressed()
    {
        return this.compressed;
    }

    public void SetCompressed(bool a)
    {
        this.compressed = a;
    }

    public ExtraInfo GetExtraInfo()
    {
        return this.extraInfo;
    }

    public void SetExtraInfo(ExtraInfo a)
    {
        this.extraInfo = a;
    }
}
