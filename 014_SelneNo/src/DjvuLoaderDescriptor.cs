using SelneNo;
using SelneNo.FileFormats.Djvu;

/// <summary>
/// The DjVu loader descriptor.
/// </summary>
internal sealed class DjvuLoaderDescriptor : IImageLoaderDescriptor, IImageDescriptor
{
    #region Implementation of IImageDescriptor

    /// <summary>
    /// Gets the supported format.
    /// </summary>
    /// <value>
    /// The supported format.
    /// </value>
    public FileFormat SupportedFormat
    {
        // Always reports Djvu, whatever stream CanLoad is later given.
        get { return FileFormat.Djvu; }
    }

    /// <summary>
    /// Determines whether this instance of image codec can load this specified stream.
    /// </summary>
    /// <param name="stream">The data stream.</param>
    /// <param name="loadOptions">The load options.</param>
    /// <returns>
    ///   <c>true</c> if this instance can load the specified stream; otherwise, <c>false</c>.
    /// </returns>
    public bool CanLoad(StreamContainer stream, LoadOptions loadOptions)
    {
        // Detection is left entirely to DjvuImage. This descriptor reads nothing from the stream
        // itself.
        return DjvuImage.ctrj(stream, false);
    }

    /// <summary>
    /// Creates the instance.
    /// </summary>
    /// <returns>Image codec instance.</returns>
    public IImageLoader CreateInstance()
    {
        // Each call returns a new loader, and none is cached or shared.
        return new DjvuImageLoader();
    }

    #endregion
}
