using ZenviNor;

/// <summary>
/// Represents loader factory. Allows to detect the format from incoming stream.
/// </summary>
[StringValue]
internal sealed class CadTypeHandler : IStreamLoader2, IDataProvider
{
    /// <summary>
    /// Gets FileFormat which is supported by this importer.
    /// </summary>
    public ImageFormat5 FileFormat => ImageFormat5.Psd;

    /// <summary>
    /// Creates the loader.
    /// </summary>
    public IShapeReader GetLoadResult()
    {
        // A new loader is made on every call, so callers do not share loader state.
        return new PsdImageLoader5();
    }

    /// <summary>
    /// Determines whether the stream is right for current loader.
    /// </summary>
    /// <param name="reader">Input stream.</param>
    /// <param name="appearance">Entity appearance.</param>
    public bool TryLoad(StreamContainer reader, EntityAppearance appearance)
    {
        // The stream counts as this format only when a layered image header can be read from it.
        return PsdHeader.TryLoad(reader) != null;
    }
}
