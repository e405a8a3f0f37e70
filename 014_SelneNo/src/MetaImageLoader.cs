/*
 * Base for loaders that hold one stream, test load options with CanLoadMeta and build a MetaImage.
 */
using System.IO;
using SelneNo;
using SelneNo.FileFormats.Emf;

internal abstract class MetaImageLoader
{
    protected readonly Stream stream;

    public abstract MetaImage LoadMetaImage();

    public abstract bool CanLoadMeta(LoadOptions loadOptions);

    public MetaImageLoader(Stream stream)
    {
        this.stream = stream;
    }
}
