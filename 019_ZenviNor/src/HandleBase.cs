using ZenviNor;

/// <summary>
/// Base class for readers that load data from a stream with a palette.
/// </summary>
internal abstract class HandleBase : IPaletteReader, IDrawingSink, IContentSource
{
    /// <summary>
    /// Holds the last handler given through IDrawingSink.Add; a later call replaces the earlier
    /// one.
    /// </summary>
    private ElementHandler2 context;

    /// <summary>
    /// Determines whether this instance can read the specified stream.
    /// </summary>
    /// <param name="stream">The stream.</param>
    /// <returns>
    /// <c>true</c> if this instance can read the specified stream; otherwise, <c>false</c>.
    /// </returns>
    public abstract bool CanRead(StreamContainer stream);

    /// <summary>
    /// Reads the data from the stream.
    /// </summary>
    /// <param name="stream">The stream.</param>
    /// <param name="palette">The palette.</param>
    /// <returns>The writer for the read data.</returns>
    public abstract IStreamWriter Read(StreamContainer stream, IColorPalette palette);

    /// <summary>
    /// Returns whatever handler was last added, or null if Add has never been called.
    /// </summary>
    ElementHandler2 IContentSource.GetState()
    {
        return context;
    }

    void IDrawingSink.Add(ElementHandler2 handler)
    {
        context = handler;
    }
}
