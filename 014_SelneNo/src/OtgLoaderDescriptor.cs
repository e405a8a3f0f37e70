using System.IO;
using SelneNo;

internal sealed class OtgLoaderDescriptor : IImageLoaderDescriptor
{
    public FileFormat SupportedFormat
    {
        get { return FileFormat.Otg; }
    }

    /// <summary>
    /// Determines that the current loader can load  the image from the stream.
    /// </summary>
    /// <param name="streamContainer"><see cref="StreamContainer"/> with the image data.</param>
    /// <param name="loadOptions">Additional the <see cref="LoadOptions"/>.</param>
    /// <returns>Returns the result of check.</returns>
    public bool CanLoad(StreamContainer streamContainer, LoadOptions loadOptions)
    {
        // Detection is a trial load of the stream as OTG content. The null argument is passed on
        // to TryLoad unchanged.
        return OdContentLoader.TryLoad(streamContainer.Stream, FileFormat.Otg, null, loadOptions);
    }

    /// <summary>
    /// Creates new instance of <c>OtgImageLoader</c> class.
    /// </summary>
    /// <returns>Returns new image loader.</returns>
    public IImageLoader CreateInstance()
    {
        return new OtgImageLoader();
    }
}
