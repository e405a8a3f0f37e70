/*
 * Runs a pixel filter over an image as blocks arrive and writes the filtered blocks back into the
 * same image. The constructor builds the filter from its options, sizes it to the image, prepares
 * it for the region and kernel, and caches the image data when the filter asks for that. Dispose
 * must come last, because blocks still held by Finish are saved only there, before the filter is
 * released.
 */
using System;
using Aspose.PSD;
using Aspose.PSD.ImageFilters.FilterOptions;

internal sealed class FilteredPixelLoader : IPartialArgb32PixelLoader, IDisposable
{
    private readonly RasterImage image;
    private readonly PixelFilter filter;
    public FilteredPixelLoader(RasterImage image, Rectangle rectangle, FilterOptionsBase filterOptions)
    {
        this.image = image;
        this.filter = (PixelFilter)FilterProcessorBase.Create(filterOptions);
        filter.Initialize(image.Size);
        this.filter.Prepare(rectangle);
        this.filter.PrepareMotionBlurKernel();

        if (this.filter.PrepareImageOnAccess())
            image.CacheData();
    }
    public void Process(Rectangle pixelsRectangle, int[] pixels, Point pixelsOffsets, Point pixelsLoaderOffsets)
    {
        // A null result means the filter has nothing ready yet; the blocks it holds come back from
        // later calls or from Finish.
        var partialArgbBlocks = this.filter.GetMotionBlurPixels(pixelsRectangle, pixels);

        if (partialArgbBlocks != null)
            foreach (var pixelsBlock in partialArgbBlocks)
                this.image.SaveArgb32Pixels(pixelsBlock.GetBounds(), pixelsBlock.GetPixels());
    }
    public void Dispose()
    {
        var fs = this.filter.Finish();
        if (fs != null)
        {
            foreach (var pixelsBlock in fs)
                this.image.SaveArgb32Pixels(pixelsBlock.GetBounds(), pixelsBlock.GetPixels());
        }

        this.filter.Dispose();
    }
}
