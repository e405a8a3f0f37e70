/*
 * Describes the PNG format: it reports ImageFormat2.Png, accepts only SupportedInput data, and
 * returns a new RendererFactory from each CreateDecoder call.
 */
using System.Drawing.Imaging;
using System.Runtime.CompilerServices;

internal sealed class PngFormat : ColorModelBase, IImageFormat 
{
    public PngFormat() 
    {
    }

    public ImageFormat2 Format() 
    {
        return ImageFormat2.Png;
    }

    public bool CanDecode(IImageData data) 
    {
        return data is SupportedInput;
    }

    public ChunkFactory2 CreateDecoder() 
    {
        return new RendererFactory();
    }
}
