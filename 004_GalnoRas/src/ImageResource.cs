/*
 * Pairs a name with a data stream behind INamedStream; both are set at construction and returned
 * as given, and the constructor's fontName argument becomes the name.
 */
using System.IO;

internal sealed class ImageResource : INamedStream
{
    private readonly string name;

    private readonly Stream content;

    public ImageResource(string fontName, Stream dataStream)
    {
        this.name = fontName;
        this.content = dataStream;
    }

    /// <summary>
    /// Gets the name.
    /// </summary>
    public string Name
    {
        get
        {
            return this.name;
        }
    }

    /// <summary>
    /// Gets the data stream.
    /// </summary>
    public Stream Content
    {
        get
        {
            return this.content;
        }
    }
}
