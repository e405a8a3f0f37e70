/*
 * Takes blocks of pixels for a rectangle and clips the rectangle. It resamples the pixels in
 * adaptive mode and forwards them to another partial loader over the clipped area.
 */
using Aspose.PSD;
using Aspose.PSD.FileFormats.Jpeg;
using Aspose.PSD.FileFormats.Psd;
using Aspose.PSD.FileFormats.Psd.Layers.LayerResources;

internal sealed class AdaptivePixelLoader : PixelLoaderBase2
{
    public AdaptivePixelLoader(int x, int y, int width, int height, IPartialArgb32PixelLoader loader, Cache cache) : base(x, y, width, height, loader, cache)
    {
    }

    public override void Process(Rectangle rectangle, int[] pixels, Point start, Point end)
    {
        Rectangle clipped = this.xda(rectangle);
        // The unclipped width is the row stride of the incoming array, and the clipped size is the
        // output size. A block 100 wide clipped to 60×40 passes 100, 60 and 40.
        int sourceWidth = rectangle.Width;
        int width = clipped.Width, height = clipped.Height;

        // An empty clip skips resampling, forwarding and the acxx() call.
        if (width > 0 && height > 0)
        {
            IPartialArgb32PixelLoader target = this.aggo();
            int[] resampled = new PathResourceHandler().CreateProcessor(ResamplingMode.Adaptive).__n98dbbd9896e601eba5732aae(pixels, sourceWidth, width, height);
            target.Process(clipped, resampled, clipped.Location, new Point(clipped.Right, clipped.Bottom));
            this.aggq().acxx();
        }
    }
}
