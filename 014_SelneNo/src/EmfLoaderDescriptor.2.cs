using SelneNo;

/// <summary>
/// Provides instance of EMF image loader.
/// </summary>
internal sealed class EmfLoaderDescriptor : IImageLoaderDescriptor, IImageDescriptor
{
    public EmfLoaderDescriptor() { }

    /// <summary>
    /// Format, that image loader supports.
    /// </summary>
    public FileFormat SupportedFormat
    {
        get
        {
            return FileFormat.Emf;
        }
    }

    /// <summary>
    /// Determined can load this binary or not.
    /// </summary>
    /// <param name="streamContainer">Stream contains binary data.</param>
    /// <param name="loadOptions">Load options.</param>
    public bool CanLoad(StreamContainer streamContainer, LoadOptions loadOptions)
    {
        bool canRead = false;
        // The stream is rewound before and after the probe, so the caller sees position 0. Any
        // parse failure means the file cannot be loaded.
        lock (streamContainer.SyncRoot)
        {
            try
            {
                streamContainer.SeekBegin();
                var head = new EmfLoader(streamContainer, false);
                canRead = head.IsSupported(loadOptions);
            }
            catch (global::System.Exception)
            {
            }
            streamContainer.SeekBegin();
        }

        return canRead;
    }

    /// <summary>
    /// An instance of image loader.
    /// </summary>
    public IImageLoader CreateInstance()
    {
        return new EmfImageLoader();
    }
}
