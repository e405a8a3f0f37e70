/*
 * Renders a rectangle of the image held in crd into cre, one chunk at a time. RenderRegion checks
 * the size against a limit, prepares crd for the bounds and calls RenderTiles. RenderTiles walks
 * crd's byte chunks, converts each one to pixels through a zB map built by CreateImageMap, and
 * hands the pixels to cre along with their rectangle.
 */
using System;

internal sealed class FrameRenderer : NB<eB>
{
    public FrameRenderer(eB im, ByteSink op, BitFormat text, xt gi, DecodeOptions3 graphicsFactory)
        : base(im, op, text, gi, graphicsFactory)
    {
        this.O = false;
        this.u = false;
    }

    public override void RenderRegion(IntRect bounds)
    {
        // Four bytes per pixel are assumed, so a 1000 x 1000 region needs 4,000,000 and throws
        // when ArrayCopier.d() is positive and smaller than that. A value of 0 or less disables
        // the check, and the product is computed in long so it cannot overflow.
        if (ArrayCopier.d() > 0 && (long)bounds.GetWidth() * bounds.GetHeight() * 4 > ArrayCopier.d())
        {
            throw new OutOfMemoryException();
        }
        this.crd.mof().jqm().ipq();
        this.crd.d(this.crd.mof().jqm(), bounds);
        this.RenderTiles(this.crd.d(), this.crd.v(), bounds, bounds);
        this.crd.d().Dispose();
    }

    private void RenderTiles(Buffer2<byte> mapRect, int bpp, IntRect cacheRect,
        IntRect mapPane)
    {
        zB imageMap = this.CreateImageMap(cacheRect, mapPane);
        int boundsTop = mapPane.GetTop();
        foreach (ChunkView<byte> map2 in mapRect.Y(true))
        {
            byte[] buffer;
            int h;
            IntRect calcPane = map2.v;
            h = calcPane.GetHeight();
            // A chunk without a rectangle gets one derived from its byte length: with 4800 bytes,
            // bpp 4 and a width of 100, the height is 12 rows and the byte width is 400.
            if (calcPane.IsEmpty)
            {
                int mapLen = (int)map2.t;
                h = mapLen / bpp / this.crd.lgz().GetWidth();
                calcPane = new IntRect(0, boundsTop, mapLen / h, h);
            }
            // Every chunk advances the running top, so the next chunk without a rectangle is
            // placed below it.
            boundsTop += h;
            // Chunk rectangles are measured in bytes horizontally, so the width is divided by bpp
            // to get pixels (400 bytes at bpp 4 is 100 pixels). The rectangle is also shifted by
            // the cache rectangle's origin.
            IntRect plotPane = new IntRect(cacheRect.Left() + calcPane.Left(),
                cacheRect.Top() + calcPane.Top(), calcPane.GetWidth() / bpp, calcPane.GetHeight());
            buffer = imageMap.d(map2.d, plotPane);
            this.cre.jeiFd(plotPane, buffer,
                plotPane.GetLocation(), new PackedPoint(plotPane.Right(), plotPane.Bottom()));
        }
    }

    private zB CreateImageMap(IntRect graphicsBounds, IntRect mapRect)
    {
        PixelFormat2 source;
        int i;
        int[] colors;
        eB im;
        IntRect graphicsRect = graphicsBounds;
        IntRect mapPane = mapRect;
        im = this.crd;
        source = ((nB)im).d().d();
        PixelFormat2 destination = this.crg.d();
        // Builds a copy of the source format in which every channel slot holds the same value from
        // im.c(), keeping the color space and name.
        colors = new int[source.ChannelCount()];
        for (i = 0; i < colors.Length; i++)
        {
            colors[i] = im.c();
        }
        source = new PixelFormat2(colors, source.ColorSpace(), source.GetName(), false);
        return this.v(source, destination, graphicsRect, mapPane, mapRect.GetWidth());
    }
}
