using System.IO;

/// <summary>
/// Base class of content handlers and factory that creates them.
/// </summary>
internal abstract class ContentHandlerFactory
{
    /// <summary>
    /// The source object.
    /// </summary>
    protected LayerBase source;

    /// <summary>
    /// The stream the handler works with.
    /// </summary>
    protected Stream input;

    /// <summary>
    /// The current position.
    /// </summary>
    protected long position;

    /// <summary>
    /// Creates the handler for the specified source.
    /// </summary>
    /// <param name="layer">The source.</param>
    /// <param name="stream">The stream.</param>
    /// <param name="options">The options.</param>
    /// <returns>
    /// The handler instance.
    /// </returns>
    public static ContentHandlerFactory CreateHandler(LayerBase layer, Stream stream, LayerBase.ColorModeKind options)
    {
        ContentHandlerFactory handler = null;
        // The handler type is picked by the first matching runtime type of the layer, in this
        // order.
        if (layer is TrackedDocument)
        {
            handler = new TrackedDocumentHandler();
        }
        else if (layer is FontFile)
        {
            // Only the resource table writer receives the options.
            handler = new ResourceTableWriter();
            (handler as ResourceTableWriter).SetOptions(options);
        }
        else if (layer is ReportItemBase)
        {
            handler = new PayloadWriter();
        }
        else if (layer is CffFont)
        {
            handler = new LayerImageDataLoader();
        }
        else
        {
            // A layer of any other type is rejected.
            throw new ImageFormatException3(StringTable.DecodeString(2109477885));
        }

        handler.source = layer;
        handler.input = stream;
        return handler;
    }

    /// <summary>
    /// Creates the reader.
    /// </summary>
    /// <param name="source">The byte source.</param>
    /// <param name="stream">The stream.</param>
    /// <returns>
    /// The reader instance.
    /// </returns>
    public static StreamDocumentReader CreateReader(ByteSourceBase source, Stream stream)
    {
        return new StreamDocumentReader(source, stream);
    }

    /// <summary>
    /// Gets the current position.
    /// </summary>
    /// <returns>The position.</returns>
    public virtual long GetPosition()
    {
        return this.position;
    }

    /// <summary>
    /// Gets the source object.
    /// </summary>
    /// <returns>The source.</returns>
    public LayerBase GetSource()
    {
        return this.source;
    }
}
