using Aspose.PSD;
using Aspose.PSD.CoreExceptions;

/// <summary>
/// Describes Tiff image format.
/// </summary>
internal sealed class TiffLoaderDescriptor : IImageLoaderDescriptor, IImageDescriptor
{
    /// <summary>
    /// Initializes a new instance of the <see cref="TiffLoaderDescriptor"/> class.
    /// </summary>
    public TiffLoaderDescriptor()
    { 
    }

    /// <summary>
    /// Gets the supported image format.
    /// </summary>
    /// <value>
    /// The supported image format.
    /// </value>
    public FileFormat SupportedFormat
    {
        get { return FileFormat.Tiff; }
    }

    /// <summary>
    /// Determines whether this instance can load the specified path with specified options.
    /// </summary>
    /// <param name="streamContainer">The container with stream with image data.</param>
    /// <param name="loadOptions">The load options.</param>
    /// <returns><c>true</c> if this instance can load the specified path otherwise, <c>false</c>.</returns>
    public bool CanLoad(StreamContainer streamContainer, LoadOptions loadOptions)
    {
        // Detection errors are reported as false, not thrown, so a caller can try other formats.
        bool canLoad = false;
        try
        {
            // The position is saved so probing the header does not consume stream data needed
            // later by the real loader.
            var curpos = streamContainer.Stream.Position;
            if (TiffStreamHelper.CreateReaderFromStream(streamContainer, false) != null)
            {
                canLoad = true;
            }
            // The position is restored only on success; if an ImageLoadException is thrown, the
            // stream stays wherever the reader left it.
            streamContainer.Stream.Position = curpos;
        }
        catch(ImageLoadException)
        {
            canLoad = false;
        }
        
        return canLoad;
    }

    /// <summary>
    /// Creates a new instance of IImageLoader.
    /// </summary>
    public IImageLoader CreateInstance()
    {
        return new TiffImageLoader();
    }
}
