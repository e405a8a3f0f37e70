using System.IO;

#pragma warning disable 612, 618, 1591

/// <summary>
/// Represents StreamContext class.
/// </summary>
internal sealed class StreamContext
{
    /// <summary>
    /// This class holds the stream but never disposes it.
    /// </summary>
    private System.IO.Stream stream;

    private DocumentFormat format;
    private int offset;
    /// <summary>
    /// The constructor sets neither offset nor length, so both stay 0 until SetOffset and SetLength
    /// are called.
    /// </summary>
    private int length;

    /// <summary>
    /// Initializes a new instance of the StreamContext class.
    /// </summary>
    /// <param name="resourceStream">The Stream with the resource data.</param>
    /// <param name="resourceType">The resource type.</param>
    public StreamContext(System.IO.Stream resourceStream, DocumentFormat resourceType)
    {
        SetStream(resourceStream);

        SetState(resourceType);
    }

    /// <summary>
    /// Gets the <see cref="System.IO.Stream" /> with the source document data.
    /// </summary>
    public System.IO.Stream GetStream()
    {
        return stream;
    }

    /// <summary>
    /// Sets the <see cref="System.IO.Stream" /> with the source document data.
    /// </summary>
    public void SetStream(System.IO.Stream value)
    {
        stream = value;
    }

    /// <summary>
    /// Gets the <see cref="DocumentFormat" /> of the resource.
    /// </summary>
    public DocumentFormat GetState()
    {
        return format;
    }

    /// <summary>
    /// Sets the <see cref="DocumentFormat" /> of the resource.
    /// </summary>
    public void SetState(DocumentFormat value)
    {
        // The value stored here is the resource's DocumentFormat.
        format = value;
    }

    internal int GetOffset()
    {
        return offset;
    }

    internal void SetOffset(int value)
    {
        offset = value;
    }

    internal int GetLength()
    {
        return length;
    }

    internal void SetLength(int value)
    {
        length = value;
    }
}
