/*
 * Copies int pixels between caller arrays and the MappedIntArray held in base.ehh. CopyFromArray
 * writes into that store, and CopyFromSource reads from it and then passes the buffer on to an
 * IRegionMapper. Both use a single block copy when the region's n() is zero and its span equals
 * ehh.n(); otherwise they copy row by row.
 */
using System;

internal sealed class BufferCopier : ISetResult<int>
{
    public BufferCopier(bool flag, MappedIntArray array)
        : base(flag, array)
    {
    }

    private MappedIntArray Mapped() => (MappedIntArray)base.ehh;

    /// <summary>
    /// The region is first passed through BindingSource.d. The pixels array must then hold at least
    /// c()*t() elements; for example, c()=4 and t()=3 need 12, and a shorter array raises
    /// DecodeException5 reporting both counts.
    /// </summary>
    public override void CopyFromArray(ImageRegion region, int[] pixels)
    {
        if (pixels == null)
            throw new ArgumentNullException(ResourceStrings.GetString(-1405875650));
        region = BindingSource.d(region, base.ehh.n(), base.ehh.B());
        if (pixels.Length < region.c() * region.t())
            throw new DecodeException5(string.Format(ResourceStrings.GetString(-1405875643), (object)(region.c() * region.t()), (object)pixels.Length));
        int num1 = region.n();
        int num2 = region.b();
        int num3 = region.B();
        int index1 = region.c();
        int num4 = region.t();
        // Block case: c()*t() elements go to destination offset B()*c(). Both values are computed
        // as long, so large regions cannot wrap int.
        if (num1 == 0 && num2 == base.ehh.n())
        {
            long num5 = (long)index1 * (long)num4;
            long num6 = (long)num3 * (long)index1;
            if (this.Mapped().GetData() != null)
            {
                // When GetData().n() is non-null, one Array.Copy moves the whole block straight
                // into it; otherwise IntArrayChunker.B copies into GetData().
                if (this.Mapped().GetData().n() != null)
                {
                    Array.Copy((Array)pixels, 0L, (Array)this.Mapped().GetData().n(), num6, num5);
                    return;
                }
                IntArrayChunker.B<int>(pixels, 0L, this.Mapped().GetData(), num6, num5);
                return;
            }
            long num7 = (long)(index1 * num4);
            int index2 = (int)num7 * base.ehi;
            this.g(pixels, index2, num3, index1);
        }
        else
        {
            if (this.Mapped().GetData() != null)
            {
                // Row case: the copy starts at B()*ehh.n()+n() and steps by ehh.n() per row,
                // moving c() elements each time. For example, ehh.n()=100, n()=10 and B()=5 give
                // offsets 510, 610 and 710.
                long num5 = (long)num3 * (long)base.ehh.n() + (long)num1;
                for (int index2 = 0; index2 < num4; ++index2)
                {
                    IntArrayChunker.B<int>(pixels, (long)index2 * (long)index1, this.Mapped().GetData(), num5, index1);
                    num5 += (long)base.ehh.n();
                }
                return;
            }
            this.e(pixels, num1, num3, index1, num4);
        }
    }

    /// <summary>
    /// A non-null result set by base helper N or Y is returned at once, and the mapper is skipped.
    /// </summary>
    protected override ISetResult<int>.ChunkResult CopyFromSource(IRegionMapper mapper, ImageRegion region, System.Collections.IEnumerable buffer)
    {
        ISetResult<int>.ChunkResult result = (ISetResult<int>.ChunkResult)null;
        int x = region.n();
        int y = region.B();
        int width = region.t();
        int height = region.c();
        // Here width is t() and height is c(), so the block is read from offset y*height in
        // GetData().
        if (x == 0 && height == base.ehh.n())
        {
            if (this.Mapped().GetData() != null)
            {
                long num1 = (long)height * (long)width;
                long num2 = (long)y * (long)height;
                IntArrayChunker.B<int>(this.Mapped().GetData(), num2, buffer as int[], 0L, num1);
            }
            else
            {
                int count = height * width * base.ehi;
                this.N((object)(buffer as int[]), count, y, height, ref result);
            }
        }
        else if (this.Mapped().GetData() != null)
        {
            long num = (long)y * (long)base.ehh.n() + (long)x;
            for (int index1 = 0; index1 < width; ++index1)
            {
                IntArrayChunker.B<int>(this.Mapped().GetData(), num, buffer as int[], (long)index1 * (long)height, height);
                num += (long)base.ehh.n();
            }
        }
        else
            this.Y((object)(buffer as int[]), x, y, height, width, ref result);
        if (result != null)
            return result;
        // A BitCursor takes an int[] buffer through a WideArgbAdapter and a long[] buffer
        // directly. Other mappers take a long[] through the adapter and an int[] directly.
        BitCursor cursor = mapper as BitCursor;
        if (cursor != null)
        {
            if (buffer is int[])
            {
                new WideArgbAdapter(mapper).MapRegion(region, (int[])buffer, new Extent(x, y), new Extent(x + height, y + width));
            }
            else
            {
                cursor.WritePixelsWide(region, (long[])buffer, new Extent(x, y), new Extent(x + height, y + width));
            }
        }
        else
        {
            if (base.ehh.c != null)
                ISetResult<int>.m((object)(buffer as int[]), base.ehh.c);
            if (buffer is long[])
            {
                new WideArgbAdapter(mapper).WritePixelsWide(region, (long[])buffer, new Extent(x, y), new Extent(x + height, y + width));
            }
            else
            {
                mapper.MapRegion(region, (int[])buffer, new Extent(x, y), new Extent(x + height, y + width));
            }
        }
        // Always null at this point, because any non-null result was returned above.
        return result;
    }
}
