/*
 * Describes EPS creation: CanCreate returns false for any options, yet CreateInstance still
 * returns a new EpsImageCreator.
 */
using SelneNo;

internal sealed class EpsImageDescriptor : IImageCreatorDescriptor, IImageDescriptor
{
    public FileFormat SupportedFormat
    {
        get { return FileFormat.Eps; }
    }

    public bool CanCreate( ImageOptionsBase options )
    {
        return false;
    }

    public IImageCreator CreateInstance()
    {
        return new EpsImageCreator();
    }
}
