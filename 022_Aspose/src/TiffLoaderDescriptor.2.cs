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
        // The position is saved so probing the header does not consume stream data needed
        // later by the real loader.
        var curpos = streamContainer.Stream.Position;
        try
        {
            if (TiffStreamHelper.CreateReaderFromStream(streamContainer, false) != null)
            {
                canLoad = true;
            }
        }
        catch(ImageLoadException)
        {
            canLoad = false;
        }
        finally
        {
            // The position is restored whether or not the reader throws.
            streamContainer.Stream.Position = curpos;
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
