using System.Collections.Generic;
using System.IO;
using SelneNo;

/// <summary>
/// Base class for image format handlers
/// </summary>
internal abstract class ImageFormatHandler3 : IImageFormatDetector, IFormatProvider2
{
    [global::System.Runtime.CompilerServices.SpecialName]
    public abstract List<FileFormat> GetFormats();
    
    public abstract IImageDecoder2 GetLoader();

    protected ImageFormatHandler3()
    {
    }

    /// <summary>
    /// Determines whether the loader accepts the specified data.
    /// </summary>
    /// <param name="dataStreamContainer">The data stream container.</param>
    /// <param name="imageOptions">The image options.</param>
    public bool IsMatch(StreamContainer dataStreamContainer, RenderOptions3 imageOptions)
    {
        // A match is decided only by whether this loader can decode the stream.
        return GetLoader().TryDecode(dataStreamContainer, imageOptions);
    }

    /// <summary>
    /// The stream is not read. The result is the first listed format, or Unknown if the list is
    /// empty.
    /// </summary>
    public virtual FileFormat Detect(Stream stream)
    {
        if (GetFormats().Count > 0)
        {
            return GetFormats()[0];
        }

        return FileFormat.Unknown;
    }
}
