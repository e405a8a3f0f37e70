/*
 * Describes the BigTiff loader: any stream whose header TiffHeaderInfo accepts can be loaded, load
 * options are ignored, and each CreateInstance call returns a new BigTiffLoader.
 */
using SelneNo;

internal sealed class BigTiffLoaderDescriptor : IImageLoaderDescriptor, IImageDescriptor
{
    public SelneNo.FileFormat SupportedFormat {
        get { return SelneNo.FileFormat.BigTiff; }
    }

    public bool CanLoad(SelneNo.StreamContainer stream, LoadOptions loadOptions)
    {
        return TiffHeaderInfo.IsValidTiffHeader(stream);
    }

    public IImageLoader CreateInstance()
    {
        return new BigTiffLoader();
    }
}
