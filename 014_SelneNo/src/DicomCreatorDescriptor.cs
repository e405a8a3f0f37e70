/*
 * Describes image creation for FileFormat.Dicom: CanCreate accepts any DicomOptions, including
 * subclasses, and each CreateInstance call returns a new DicomImageCreator.
 */
using SelneNo;
using SelneNo.ImageOptions;

internal sealed class DicomCreatorDescriptor : IImageCreatorDescriptor, IImageDescriptor
{
    public DicomCreatorDescriptor()
    {
    }

    public FileFormat SupportedFormat
    {
        get { return FileFormat.Dicom; }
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
