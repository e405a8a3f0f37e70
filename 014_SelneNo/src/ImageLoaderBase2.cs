/*
 * Base for stream-backed image loaders: the stream is fixed at construction, and subclasses
 * implement TryLoad and LoadImage, which produces a MetaImage.
 */
using System.IO;
using SelneNo;
using SelneNo.FileFormats.Emf;

internal abstract class ImageLoaderBase2
{
    protected readonly Stream SourceStream;

    public abstract MetaImage LoadImage();

    public abstract bool TryLoad(LoadOptions loadOptions);

    public ImageLoaderBase2(Stream stream)
    {
        SourceStream = stream;
    }
}
