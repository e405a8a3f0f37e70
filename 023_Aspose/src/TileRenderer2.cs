/*
 * Renders one tile of a decoded font face into guk. After a size check it decodes the region. When
 * the source and target formats match, it passes the raw buffer straight on; otherwise it converts
 * the buffer slice by slice through a transform built from the source format.
 */
using System;

internal sealed class TileRenderer2 : TileRendererBase<FontFace> {
    public TileRenderer2(FontFace source, IProcessor processor, CallContext context, TileRequest request, DecodeOptions options) : base(source, processor, context, request, options) {
    }

    public override void RenderTile(ImageRegion region) {
        // A positive IntArrayChunker.d() acts as a byte limit: a 1000 by 1000 region needs
        // 4,000,000 bytes at 4 per pixel and throws when the limit is lower.
        if (IntArrayChunker.d() > 0 && (long)region.c() * region.t() * 4 > IntArrayChunker.d()) {
            throw new OutOfMemoryException();
        }

        FontFace face = this.guj;
        PixelFormat2 sourceFormat = ((FontCore)face).d().d();
        PixelFormat2 targetFormat = this.gum?.d() ?? sourceFormat;
        bool sameFormat = EqualityHelper.AreEqual(sourceFormat, targetFormat);
        // A conversion from a format with more than 3 components and over 8 bits in the first
        // component works on the face returned by kfc(), marked with d(true).
        if (!sameFormat && sourceFormat.GetComponentCount() > 3 && sourceFormat.GetComponentBits()[0] > 8) {
            face = (FontFace)face.kfc();
            ((FontCore)face).d(true);
        }

        DecoderOptions options = face.kez();
        options.kvl().jfk();
        face.d(options.kvl(), region);
        PixelBuffer3<byte> buffer = face.d();
        int componentCount = options.kvd().npt().Length;
        if (sameFormat && buffer.n() != null) {
            ImageRegion bufferRegion = ((BufferDescriptor2)buffer).vViFd();
            bufferRegion.v(region.GetLocation());
            // Before the direct hand-off, the buffer region's width is divided by the component
            // count and by kvd().c().
            bufferRegion.c(bufferRegion.c() / componentCount / options.kvd().c());
            this.guk.Process(bufferRegion, buffer.n(), bufferRegion.GetLocation(), bufferRegion.GetBottomRight());
        } else {
            this.ProcessSlices(buffer, componentCount, region, region);
        }

        face.ihf();
    }

    private void ProcessSlices(PixelBuffer3<byte> buffer, int componentCount, ImageRegion region, ImageRegion targetRegion) {
        PixelTransform transform = this.CreateTransform(region, targetRegion);
        foreach (ArraySlice<byte> slice in buffer.Y(true)) {
            int left = region.n() + slice.Source.n();
            int top = region.B() + slice.Source.B();
            // Slice width is divided by the component count to get a pixel width, and slice
            // positions are offset by region.n() and region.B().
            int width = slice.Source.c() / componentCount;
            ImageRegion sliceRegion = new ImageRegion(left, top, width, slice.Source.t());
            byte[] pixels = transform.d(slice.Items, sliceRegion);
            this.guk.Process(sliceRegion, pixels, sliceRegion.GetLocation(), new Extent(sliceRegion.b(), sliceRegion.m()));
        }
    }

    private PixelTransform CreateTransform(ImageRegion region, ImageRegion targetRegion) {
        PixelFormat2 format = ((FontCore)this.guj).d().d();
        PixelFormat2 targetFormat = this.gum?.d() ?? format;
        // The bits array is cloned, so forcing every component to one depth leaves the source
        // format unchanged.
        int[] bits = (int[])format.GetComponentBits().Clone();
        int bitsPerComponent;
        // Forces 8 bits when kfb() is true or when RenderTile's wide-to-other test holds.
        // Otherwise depths up to 8 become 8 and larger ones become 16; for example, {12, 12, 12}
        // becomes {16, 16, 16}.
        if (this.guj.kfb() || (!EqualityHelper.AreEqual(format, targetFormat) && format.GetComponentCount() > 3 && bits[0] > 8)) {
            bitsPerComponent = 8;
        } else {
            bitsPerComponent = bits[0];
            bitsPerComponent = bitsPerComponent <= 8 ? 8 : 16;
        }

        for (int i = 0; i < bits.Length; i++) {
            bits[i] = bitsPerComponent;
        }

        format = new PixelFormat2(bits, format.GetColorModel(), format.GetName(), false);
        return this.v(format, targetFormat, region, targetRegion, targetRegion.c());
    }
}
