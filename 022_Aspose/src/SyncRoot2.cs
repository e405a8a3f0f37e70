using System;
using System.IO;

/// <summary>
/// Loads layers from sources, files, streams and byte arrays.
/// </summary>
internal sealed class SyncRoot2 : IProcessor
{
    /// <summary>
    /// The logger.
    /// </summary>
    private static ILogSink logger;

    /// <summary>
    /// The state passed to loaded layers.
    /// </summary>
    private SavedState state;

    /// <summary>
    /// Initializes the <see cref="SyncRoot2"/> class.
    /// </summary>
    static SyncRoot2()
    {
        // The logger is resolved once for the type and shared by every instance.
        logger = ServiceLocator.GetInstance().GetDefaultHandler().GetLogger();
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="SyncRoot2"/> class.
    /// </summary>
    public SyncRoot2()
    {
    }

    /// <summary>
    /// Loads a layer from the specified source.
    /// </summary>
    /// <param name="params">The params.</param>
    /// <returns>The loaded layer.</returns>
    public LayerBase Process(ImageSource @params)
    {
        try
        {
            // The loader is chosen from the source's font type, and the same loader is used for
            // EndLoad below.
            FontProgram imageLoader = FontProgram.Create(@params.GetFontType());
            LayerBase image = imageLoader.Parse(@params);
            ((IProcessor)image).Process(state);
            if (image is FontFile)
            {
                // Only FontFile results are registered, keyed with their text.
                GlyphNameRegistry.GetInstance().Register(image, image.GetText());
            }

            // Loader size is logged only for layers that are not cached.
            if (!image.IsCached)
            {
                SyncRoot2.EndLoad(imageLoader);
            }

            return image;
        }
        catch (Exception e)
        {
            // Every failure is logged with a description of the source. The bare throw then
            // rethrows the same exception with its original stack trace.
            logger.LogError(string.Format(StringTable.DecodeString(2109480036), Describer.Describe(@params)), e);
            throw;
        }
    }

    /// <summary>
    /// Loads an image from a stream.
    /// </summary>
    /// <param name="creatorOptions">Creator Options</param>
    /// <param name="source">source image to load</param>
    /// <returns>Returns loaded image</returns>
    public LayerBase ProcessStream(CellKind creatorOptions, ByteSourceBase source)
    {
        FontDataSource loaderParams = new FontDataSource(source);
        ImageSource creatorParams = new ImageSource(creatorOptions, loaderParams);
        return Process(creatorParams);
    }

    /// <summary>
    /// Loads an image from file.
    /// </summary>
    /// <param name="creatorOptions">Creator Options</param>
    /// <param name="filePath">the image file path</param>
    /// <returns>Returns loaded image</returns>
    public LayerBase ProcessFile(CellKind creatorOptions, string filePath)
    {
        // The FileInfo constructor throws for an empty or malformed path before Process runs, so
        // that failure is not logged here.
        FontDataSource loaderParams = new FontDataSource(new FileInfo(filePath));
        ImageSource creatorParams = new ImageSource(creatorOptions, loaderParams);
        return Process(creatorParams);
    }

    /// <summary>
    /// Loads an image from array
    /// </summary>
    /// <param name="creatorOptions">Creator Options</param>
    /// <param name="bytes">The image data.</param>
    /// <returns>The loaded image.</returns>
    public LayerBase ProcessBytes(CellKind creatorOptions, byte[] bytes)
    {
        // Bytes are wrapped directly in a ByteArraySource, without the FontDataSource wrapper used
        // for streams and files.
        ImageSource creatorParams = new ImageSource(creatorOptions, (ByteSourceBase)new ByteArraySource(bytes));
        return Process(creatorParams);
    }

    /// <summary>
    /// Loads a layer from the source the factory creates; failures are logged.
    /// </summary>
    /// <param name="creator">The creator.</param>
    /// <param name="handlers">The handlers.</param>
    /// <returns>The loaded layer, or null.</returns>
    internal LayerBase TryProcess(IItemProvider creator, IFrameFactory handlers)
    {
        // This method does not let exceptions escape. Any failure is logged in full and null is
        // returned. Null is also returned when the factory yields no source. A failure inside
        // Process is logged twice, once there and once here.
        try
        {
            ImageSource loaderParams = handlers.CreateFrame(creator);
            if (loaderParams != null)
            {
                return Process(loaderParams);
            }
        }
        catch (Exception e)
        {
            logger.Log(string.Format(StringTable.DecodeString(2109477822), e.ToString()));
        }

        return null;
    }

    /// <summary>
    /// Sets the state.
    /// </summary>
    /// <param name="source">The source.</param>
    void IProcessor.Process(SavedState source)
    {
        object[] args = new object[2];
        args[0] = this;
        args[1] = source;
        EmbeddedResourceHost.GetHostInstance().Execute(EmbeddedResourceHost.GetResourceStream(), "h,IBR;c6J$", args);
    }

    /// <summary>
    /// Gets the state.
    /// </summary>
    /// <returns>The state.</returns>
    SavedState IProcessor.GetState()
    {
        object[] args = new object[1];
        args[0] = this;
        return (SavedState)EmbeddedResourceHost.GetHostInstance().Evaluate(EmbeddedResourceHost.GetResourceStream(), "SQ&Tg;c6J$", args);
    }

    /// <summary>
    /// Ends the load.
    /// </summary>
    /// <param name="loader">The loader.</param>
    private static void EndLoad(FontProgram loader)
    {
        DiagnosticsHelper.LogMegabytes(loader.Length());
    }
}
