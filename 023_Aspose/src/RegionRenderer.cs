/*
 * Reads one byte buffer per requested region from the reader, crops it to the overlap with the
 * region fixed at construction, and passes the cropped data to the processor. Sizes are the
 * region's c() times t() product times a fixed factor of 2, and the budget setter is not
 * supported.
 */
using System;

internal sealed class RegionRenderer : IStreamSizer, CoverageBase, IDataSourceHolder
{
    private readonly BlockReader reader;
    private readonly IProcessor processor;
    private readonly ColorPalette3 palette;
    private readonly ArgbPixelBuffer pixelBuffer;
    private readonly int[] indices;
    private readonly byte mode;
    private readonly int length;
    private readonly Color2 color;
    private readonly bool enabled;
    private readonly ImageRegion region;
    private readonly MemoryBudget budget;

    public RegionRenderer(BlockReader d, IProcessor v, ImageRegion c, MemoryBudget t)
    {
        this.region = c;
        this.reader = d;
        this.processor = v;
        this.budget = t;
    }

    public MemoryBudget Format()
    {
        return this.budget;
    }

    public void Format(MemoryBudget d)
    {
        throw new NotSupportedException();
    }

    public void ProcessRegion(ImageRegion d)
    {
        // A positive limit from IntArrayChunker.d() rejects larger requests before allocating;
        // zero or less means no limit.
        int dataLength = d.c() * d.t();
        if (IntArrayChunker.d() > 0 && dataLength > IntArrayChunker.d())
            throw new OutOfMemoryException();

        byte[] data = new byte[dataLength];
        byte[] extraPixels = null;

        var phantomRegion = ImageRegion.Intersect(d, this.region);
        // extraPixels is allocated only when the overlap is nonempty and differs from the request;
        // otherwise it stays null.
        if (phantomRegion.c() > 0 && phantomRegion.t() > 0 && !phantomRegion.Equals(d))
            extraPixels = new byte[phantomRegion.c() * phantomRegion.t()];

        Token2 r = this.reader.Read(data, data.Length);
        int readLength = r.Index;
        // A short read or an invalid token throws, so the processor never gets partial data.
        if (data.Length != readLength || !(r).IsValid)
            throw new CodecException5(ResourceStrings.GetString(-1405865001));

        if (phantomRegion.c() > 0 && phantomRegion.t() > 0)
        {
            // The overlap is made relative to the request, so overlap n() 30 inside request n() 10
            // gives 20.
            var lRegion = new ImageRegion(phantomRegion.n() - d.n(), phantomRegion.B() - d.B(), phantomRegion.c(), phantomRegion.t());
            var phantomData = IntArrayChunker.d(data, d.c(), d.t(), extraPixels, lRegion, false);
            lRegion.v(d.GetLocation());
            this.processor.Process(lRegion, phantomData, lRegion.GetLocation(), new Extent(lRegion.b(), lRegion.m()));
        }

    }

    public ulong GetSizeFor(ImageRegion d)
    {
        return (ulong)(d.c() * d.t()) * GetTotalSize();
    }

    public ulong GetOffsetFor(ImageRegion d)
    {
        return (ulong)(d.c()) * GetTotalSize();
    }

    public ulong GetTotalSize() { return 2UL; }
}
