/*
 * Writes one rectangular area of a source image through this.cre.jeiFd. pEiFd first loads the area
 * into the source. If the source and target pixel formats are equivalent and a raw buffer exists,
 * that buffer is written straight through. Otherwise each buffer chunk is converted by a converter
 * from CreateConverter before it is written. A source that needs conversion, has more than three
 * channels and has more than 8 bits in its first channel is replaced by a dirty shallow copy,
 * which makes CreateConverter use 8 bits per channel.
 */
using System;

internal sealed class TileProcessor(mB image, ByteSink options, BitFormat ctx, xt packer, DecodeOptions3 idProvider) : TileCodecBase<mB>(image, options, ctx, packer, idProvider)
{
    public override void pEiFd(IntRect area)
    {
        // Rejects areas whose width * height * 4 bytes exceed ArrayCopier.d() when that value is
        // positive; zero or less disables the check.
        if (ArrayCopier.d() > 0L && (long)area.GetWidth() * area.GetHeight() * 4 > ArrayCopier.d())
        {
            throw new System.OutOfMemoryException();
        }
        mB source = this.crd;
        PixelFormat2 clrspc = source.GetContext().d();
        ByteSource pB = source.GetParent();
        pB.jqm().ipq();
        source.d(pB.jqm(), area);
        Buffer2<byte> imagedata = source.d();
        int num = pB.jqe().mxk().Length;
        // With no crg, the source format serves as its own target, so the two always count as
        // equivalent.
        PixelFormat2 imageCrg = (this.crg != null) ? this.crg.d() : clrspc;
        bool flag = EquivalenceComparer.AreEquivalent(clrspc, imageCrg);
        if (!flag && clrspc.ChannelCount() > 3 && clrspc.GetChannelDepths()[0] > 8)
        {
            source = (mB)source.ShallowCopy();
            source.SetDirty(true);
        }
        pB = source.GetParent();
        if (flag && imagedata.n() != null)
        {
            IntRect fstream = ((BufferView)imagedata).TViFd();
            // The buffer's view rectangle is moved by the area's location so it lands at the
            // area's place in the output.
            fstream.Offset(area.GetLocation());
            fstream.SetWidth(fstream.GetWidth() / num / pB.jqe().c());
            this.cre.jeiFd(fstream, imagedata.n(), fstream.GetLocation(), fstream.GetBottomRight());
        }
        else
        {
            // A non-equivalent format, or an equivalent one without an imagedata.n() buffer, goes
            // through per-chunk conversion, with area passed as both area and view.
            this.WritePackets(imagedata, num, area, area);
        }
        source.mkp();
    }

    private void WritePackets(Buffer2<byte> data, int colorization, IntRect area, IntRect viewArea)
    {
        zB peCwd = this.CreateConverter(area, viewArea);
        foreach (ChunkView<byte> packet in data.Y(true))
        {
            // Chunk rectangles are relative to the area, so its Left and Top are added; the chunk
            // width is divided by colorization (num in pEiFd), e.g. 30 with colorization 3 gives
            // 10.
            int num = area.Left + packet.v.Left;
            int num2 = area.Top + packet.v.Top;
            int num3 = packet.v.GetWidth() / colorization;
            int num4 = packet.v.GetHeight();
            IntRect rect = new IntRect(num, num2, num3, num4);
            byte[] pixels = peCwd.d(packet.d, rect);
            this.cre.jeiFd(rect, pixels, rect.GetLocation(), new PackedPoint(rect.Right, rect.Bottom));
        }
    }

    private zB CreateConverter(IntRect area, IntRect vwEreaBeforeTransform)
    {
        PixelFormat2 clrspc = this.crd.GetContext().d();
        PixelFormat2 crgspc = (this.crg != null) ? this.crg.d() : clrspc;
        // Clone leaves the source format's own depth array untouched while this copy is
        // overwritten.
        int[] array = (int[])clrspc.GetChannelDepths().Clone();
        int num = 8;
        // A dirty source, or one that pEiFd replaces by a dirty copy, always converts at 8 bits per
        // channel. Otherwise every channel takes 8 if the first channel's depth is at most 8, else
        // 16; e.g. depths [12, 12, 12] become [16, 16, 16].
        if (!this.crd.IsDirty() && (EquivalenceComparer.AreEquivalent(clrspc, crgspc) || clrspc.ChannelCount() <= 3 || array[0] <= 8))
        {
            num = array[0];
            num = ((num <= 8) ? 8 : 16);
        }
        for (int i = 0; i < array.Length; i++)
        {
            array[i] = num;
        }
        clrspc = new PixelFormat2(array, clrspc.ColorSpace(), clrspc.GetName(), false);
        return this.v(clrspc, crgspc, area, vwEreaBeforeTransform, vwEreaBeforeTransform.GetWidth());
    }
}
