/*
 * Reports the Dicom format, checks whether a stream's header is a Dicom stream, and creates
 * DicomImageLoader2 instances.
 */
using SelneNo;
using SelneNo.FileFormats.Dicom;

internal sealed class DicomImageLoaderDescriptor : IImageLoaderDescriptor
{
    public FileFormat SupportedFormat => FileFormat.Dicom;

    public bool CanLoad(StreamContainer s, LoadOptions o)
    {
        var header = new DicomStreamReader(s.Stream, DicomImageInfo.GetReaderSettings());
        return header.IsDicomStream();
    }

    public IImageLoader CreateInstance() => new DicomImageLoader2();
}
