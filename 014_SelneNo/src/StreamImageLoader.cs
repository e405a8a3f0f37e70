/*
 * Builds a loader descriptor by detecting the format from the container's stream, ignoring the
 * load options.
 */
using SelneNo;

internal abstract class StreamImageLoader : LoaderDescriptorBase
{
    public override IImageLoaderDescriptor CreateLoaderDescriptor(StreamContainer streamContainer, LoadOptions loadOptions)
    {
        return ImageFormatDetector.DetectDescriptor(streamContainer.Stream);
    }
}
