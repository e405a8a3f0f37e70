using System.IO;
using System.Text;

/// <summary>
/// Provides stored text as a stream.
/// </summary>
internal sealed class TextStreamSource : BinaryResourceBase
{
    private readonly string mContents;

    /// <summary>
    /// Initializes a new instance of the <see cref="TextStreamSource"/> class.
    /// </summary>
    /// <param name="encoding">The character encoding to use.</param>
    /// <param name="mediaType">The media type (MIME type) of this text.</param>
    /// <param name="contentType">The content type.</param>
    /// <param name="contents">The contents.</param>
    internal TextStreamSource(Encoding encoding, string mediaType, string contentType, string contents)
        : base(encoding, mediaType, contentType)
    {
        // The text is kept as given; it is encoded only when a stream is requested.
        mContents = contents;
    }

    /// <summary>
    /// Returns a new <see cref="MemoryStream"/> holding the encoded contents, positioned at its start.
    /// </summary>
    internal override MemoryStream ToStream()
    {
        MemoryStream stream = new MemoryStream();
        // The writer is not disposed, because that would close the stream being returned.
        StreamWriter writer = new StreamWriter(stream, bzry());
        writer.Write(GetContent());
        // Without the flush, buffered characters would not reach the stream.
        writer.Flush();
        // Rewinding lets callers read from the start without seeking.
        stream.Position = 0;
        return stream;
    }

    internal string GetContent() => mContents;
}
