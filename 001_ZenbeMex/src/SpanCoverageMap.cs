/*
 * Writes, layer by layer, the rectangles of the items on a layer into an integer raster. The
 * constructor counts the items on each layer. HitTest runs MarkRange the first time a layer is
 * used; MarkRange clips that layer's item rectangles to a block and stores them in a SpanCache.
 * HitTest then clamps each cached rectangle to the raster and writes the value x into every
 * covered pixel.
 */
using ZenbeMex.Drawing;

internal sealed class SpanCoverageMap : SegmentWalker
{
    private int[] lefts;

    private int[] tops;

    private int[] rights;

    private int[] bottoms;

    private int[] layerCounts;

    private SpanCache[] caches;

    private bool[] layerHasItems;

    public SpanCoverageMap(LayerItem[] d, int e)
        : base(d, e)
    {
        int num = d.Length;
        layerCounts = new int[e];
        caches = new SpanCache[e];
        layerHasItems = new bool[e];
        for (int num2 = num - 1; num2 >= 0; num2--)
        {
            // Every item's bipe must lie between 0 and e - 1, or this count indexes out of range.
            layerCounts[d[num2].bipe]++;
        }
    }

    public override bool HitTest(IntRaster d, BlockInfo e, int x, int y)
    {
        int left = d.Width;
        int top = d.Height;
        int width = d.Stride;
        int height = d.Dpi;
        int[] array = d.GetPixels();
        int num = 0;
        int num2 = 0;
        int num3;
        int num4;
        int num5;
        int num6;
        // celq[y] records that layer y has been prepared, so HitTest calls MarkRange at most once
        // per layer.
        if (!celq[y])
        {
            MarkRange(e, x, y);
            celq[y] = true;
        }
        if (!layerHasItems[y])
        {
            return false;
        }
        SpanCache cache = (SpanCache)caches[y].arvy(left, top);
        int[] dqcx = cache.dqcx;
        int[] dqcy = cache.dqcy;
        int[] dqcz = cache.dqcz;
        int[] dqda = cache.dqda;
        int num7 = dqcx.Length - 1;
        left -= cache.arvu;
        top -= cache.arvv;
        for (num4 = num7; num4 >= 0; num4--)
        {
            // Left and top edges clamp to 0 through size, and right and bottom edges to -1 through
            // size - 1. A rectangle wholly outside then gets num9 or num5 - num2 below zero and
            // writes nothing.
            num = dqcx[num4] - left;
            if (num < 0)
            {
                num = 0;
            }
            else if (num >= width)
            {
                num = width;
            }
            num2 = dqcy[num4] - top;
            if (num2 < 0)
            {
                num2 = 0;
            }
            else if (num2 >= height)
            {
                num2 = height;
            }
            num3 = dqcz[num4] - left;
            if (num3 < 0)
            {
                num3 = -1;
            }
            else if (num3 >= width)
            {
                num3 = width - 1;
            }
            num5 = dqda[num4] - top;
            if (num5 < 0)
            {
                num5 = -1;
            }
            else if (num5 >= height)
            {
                num5 = height - 1;
            }
            // The fill runs backwards from the bottom-right pixel. With width 10, columns 2 to 4
            // and rows 1 to 2, num8 starts at 24 and writes 24, 23 and 22. num8 -= num10 (7) then
            // moves it from 21 to 14 for the row above.
            int num8 = width * num5 + num3;
            int num9 = num3 - num;
            int num10 = width - num9 - 1;
            for (num6 = num5 - num2; num6 >= 0; num6--)
            {
                for (int num11 = num9; num11 >= 0; num11--)
                {
                    array[num8] = x;
                    num8--;
                }
                num8 -= num10;
            }
        }
        return true;
    }

    public override string ToString()
    {
        return StringTable2.Lookup(-2076516108);
    }

    public override void MarkRange(BlockInfo d, int e, int x)
    {
        int num = layerCounts[x];
        LayerItem[] array = celo;
        // The arrays are sized for every item on layer x, but only the first num entries get
        // filled, and num is passed to SpanCache along with them.
        lefts = new int[num];
        tops = new int[num];
        rights = new int[num];
        bottoms = new int[num];
        num = 0;
        int num2 = array.Length;
        for (num2--; num2 >= 0; num2--)
        {
            if (array[num2].bipe == x)
            {
                int bipf = array[num2].bipf;
                int bipg = array[num2].bipg;
                int num3 = array[num2].biph + bipf - 1;
                int num4 = array[num2].bipi + bipg - 1;
                // Item rectangles are inclusive, from bipf, bipg to num3, num4. Items that don't
                // touch the block at eqvc, eqvd of size eqvg by eqvh are skipped; the rest are
                // made block-relative and clipped to it.
                if (bipf > d.eqvc + d.eqvg - 1 || bipg > d.eqvd + d.eqvh - 1 || num3 < d.eqvc || num4 < d.eqvd)
                {
                    continue;
                }
                bipf -= d.eqvc;
                num3 -= d.eqvc;
                bipg -= d.eqvd;
                num4 -= d.eqvd;
                bipf = ((bipf < 0) ? 0 : bipf);
                bipg = ((bipg < 0) ? 0 : bipg);
                num3 = ((num3 > d.eqvg - 1) ? (d.eqvg - 1) : num3);
                num4 = ((num4 > d.eqvh - 1) ? (d.eqvh - 1) : num4);
                lefts[num] = bipf;
                tops[num] = bipg;
                rights[num] = num3;
                bottoms[num] = num4;
                num++;
            }
        }
        celr = num != 0;
        layerHasItems[x] = celr;
        caches[x] = new SpanCache(d, lefts, tops, rights, bottoms, num);
    }
}
