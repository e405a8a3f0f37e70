/*
 * Describes DICOM support: it reports the Dicom format, accepts only DicomOptions and hands out a
 * new DicomImageCreator on each call.
 */
using SelneNo;
using SelneNo.ImageOptions;

internal sealed class DicomDescriptor : IImageCreatorDescriptor, IImageDescriptor
{
    public FileFormat SupportedFormat
    {
        get
        {
            return FileFormat.Dicom;
        }
    }

    public bool CanCreate(ImageOptionsBase options)
    {
        return options is DicomOptions;
    }

    public IImageCreator CreateInstance()
    {
        return new DicomImageCreator();
    }
}
