/*
 * Image loader that passes the stream and options to DicomImage.LoadFromContainer.
 */
using SelneNo;
using SelneNo.FileFormats.Dicom;

internal sealed class DicomImageLoader2 : IImageLoader
{
    public Image Load(StreamContainer stream, LoadOptions loadOptions)
    {
        return DicomImage.LoadFromContainer(stream, loadOptions);
    }
}
