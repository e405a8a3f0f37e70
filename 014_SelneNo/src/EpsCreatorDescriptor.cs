/*
 * CanCreate returns false for every options value, while CreateInstance still returns a new
 * EpsImageCreator.
 */
using SelneNo;

internal sealed class EpsCreatorDescriptor : IImageCreatorDescriptor, IImageDescriptor
{
    public FileFormat SupportedFormat
    {
        get
        {
            return FileFormat.Eps;
        }
    }

    public bool CanCreate(ImageOptionsBase options)
    {
        return false;
    }

    public IImageCreator CreateInstance()
    {
        return new EpsImageCreator();
    }
}
