/*
 * Feeds rectangles of a raster image to a partial ARGB32 loader. ProcessRegion fetches the
 * rectangle's default ARGB pixels and passes them to the loader with the rectangle's top-left and
 * bottom-right corners. The size methods build on one another: the offset is the size of one int
 * times the width, and the size is that times the height. If SizeOf<int>(1) returns 4, a 10-by-3
 * rectangle gives 40 and then 120.
 */
using System;
using SelneNo;


internal sealed class PartialArgbPixelSource : IRectangleStatistics, IPixelSource, IDisposableRaster
{
    private readonly IPartialArgb32PixelLoader loader;
    private readonly RasterImage image;


    public PartialArgbPixelSource(RasterImage image, IPartialArgb32PixelLoader loader)
    {
        this.image = image;
        this.loader = loader;
    }


    public MemoryTracker Source()
    {
        return image.dobu();
    }


    public void SetSource(MemoryTracker value)
    {
        // The source cannot be replaced; every call throws.
        throw new NotSupportedException();
    }


    public void ProcessRegion(Rectangle rectangle)
    {
        int[] array = image.GetDefaultArgb32Pixels(rectangle);
        loader.Process(rectangle, array, rectangle.Location, new Point(rectangle.Right, rectangle.Bottom));
        // Collects only when the flag is set and the array is in generation 2, where large arrays
        // land on the large object heap.
        if (ArrayCopier.ForceGarbageCollectionForBigArrays)
        {
            int generation = GC.GetGeneration(array);
            if (generation == 2)
            {
                GC.Collect(generation);
            }
        }
    }


    public ulong GetRectangleSize(Rectangle rectangle)
    {
        return GetRectangleOffset(rectangle) * (ulong)rectangle.Height;
    }


    public ulong GetRectangleOffset(Rectangle rectangle)
    {
        return GetTotalSize() * (ulong)rectangle.Width;
    }


    public ulong GetTotalSize()
    {
        return SizeCalculator.SizeOf<int>(1);
    }
}
