/*
 * Creates a DICOM image of the requested width and height with null options; the stream and
 * options arguments are not read.
 */
using SelneNo;
using SelneNo.FileFormats.Dicom;
using SelneNo.ImageOptions;

/// <summary>Dicom image creator.</summary>
internal sealed class DicomImageCreator : IImageCreator
{
    #region IImageCreator members

    public SelneNo.Image Create(StreamContainer stream, ImageOptionsBase options, int width, int height)
    {
        return new DicomImage((DicomOptions)null, width, height);
    }

    #endregion
}
