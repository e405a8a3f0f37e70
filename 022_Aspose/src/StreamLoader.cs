/*
 * Image loader that forwards its context, stream and options to ImageLoaderBase, passing null as
 * the third base argument.
 */
using Aspose.PSD;

internal sealed class StreamLoader : ImageLoaderBase
{
    public StreamLoader(ImageContext container, StreamContainer stream, LoadOptions options) : base(container, stream, null, options)
    {
    }
}
