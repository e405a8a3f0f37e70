/*
 * Lets callers test a stream container for a block, then load it using the container palette.
 */
namespace Aspose.PSD.FileFormats.Gif
{
    public interface IGifBlockLoaderDescriptor
    {
        bool CanLoad(StreamContainer streamContainer);
        IGifBlock Load(StreamContainer streamContainer, IColorPalette containerPalette);
    }
}
