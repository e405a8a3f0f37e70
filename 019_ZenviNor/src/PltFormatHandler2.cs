using ZenviNor;
using ZenviNor.FileFormats.Plt;
using System.Collections.Generic;

/// <summary>
/// Plt image handler.
/// </summary>
internal sealed class PltFormatHandler2 : ImageHandlerBase
{
    #region Members of ImageHandlerBase

    /// <summary>
    /// Gets the allowed file formats.
    /// </summary>
    /// <value>
    /// The allowed file formats.
    /// </value>
    public List<FileFormat> GetSupportedFormats()
    {
        // A new list is built on each call, so callers may change it freely.
        return new List<FileFormat>
        {
            FileFormat.Plt // The file format
        };
    }
    /// <summary>
    /// Accepts only PltImage instances; Convert casts the image without checking.
    /// </summary>
    public bool CanDecode(Image image)
    {
        return image is PltImage;
    }
    public IRangeSet Convert(Image image, int pageNumber)
    {
        return new PltImageBounds((PltImage)image, pageNumber);
    }

    #endregion
}
