/*
 * Loads a stream by wrapping it, with its options, in a new OtgImage.
 */
using SelneNo;
using SelneNo.FileFormats.OpenDocument;

internal sealed class OtgImageLoader : IImageLoader
{
    public Image Load(StreamContainer stream, LoadOptions loadOptions)
    {
        return new OtgImage(stream, loadOptions);
    }
}
