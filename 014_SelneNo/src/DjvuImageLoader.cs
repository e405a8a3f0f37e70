/*
 * Image loader that opens a DjvuImage over the container's Stream, using the given load options.
 */
using SelneNo;
using SelneNo.FileFormats.Djvu;

internal sealed class DjvuImageLoader : IImageLoader
{
    public DjvuImageLoader()
    {
    }

    public Image Load(StreamContainer stream, LoadOptions loadOptions)
    {
        return new DjvuImage(stream.Stream, loadOptions);
    }
}
