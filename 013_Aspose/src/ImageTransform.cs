/*
 * Builds span processors that sample a bitmap texture under an affine transform with separate
 * horizontal and vertical wrap modes. Create first turns any non-bitmap image into a 32-bit ARGB
 * BitmapImage. VUBiFv, called per span, then prepares a FilterState from the texture and wrap
 * modes and returns a ProcessingPass, or null when transform or filter setup fails. The pass
 * either hands the whole span to a routine supplied by the filter, or fetches and stores pixels in
 * chunks through a 512-entry buffer.
 */
using Aspose.Drawing.Drawing2D;
internal sealed class ImageTransform : SpanWriter
{
    private BitmapImage texture;
    private WrapModeKind horizontalWrap;
    private WrapModeKind verticalWrap;
    public ImageTransform(BitmapImage texture, WrapModeKind horizontalWrap, WrapModeKind verticalWrap, AffineTransform transform) : base(transform)
    {
        this.Texture(texture);
        this.HorizontalWrap(horizontalWrap);
        this.VerticalWrap(verticalWrap);
    }
    protected BitmapImage Texture()
    {
        return this.texture;
    }
    protected void Texture(BitmapImage value)
    {
        this.texture = value;
    }
    protected WrapModeKind HorizontalWrap()
    {
        return this.horizontalWrap;
    }
    protected void HorizontalWrap(WrapModeKind value)
    {
        this.horizontalWrap = value;
    }
    protected WrapModeKind VerticalWrap()
    {
        return this.verticalWrap;
    }
    protected void VerticalWrap(WrapModeKind value)
    {
        this.verticalWrap = value;
    }
    public static SpanWriter Create(Document2 image, WrapModeKind horizontalWrap, WrapModeKind verticalWrap, AffineTransform transform)
    {
        // An image that is already a BitmapImage is reused as is; only other images are copied out
        // pixel by pixel.
        BitmapImage dest = image as BitmapImage ?? ImageTransform.ToBitmapImage(image);
        return new ImageTransform(dest, horizontalWrap, verticalWrap, transform);
    }
    private static BitmapImage ToBitmapImage(Document2 image)
    {
        // The buffer holds d() times v() pixels; HU2iFd fills it and SpanFiller.d works on it
        // before it backs the new bitmap.
        int[] pixels = new int[image.d() * image.v()];
        image.HU2iFd(pixels);
        SpanFiller.d(pixels, image.d(), image.v(), image.d());
        return new BitmapImage(image.d(), image.v(), pixels, PixelFormatKind.Argb32bpp);
    }
    protected override SpanWriter.akc VUBiFv(SpanWriter.v span)
    {
        AffineTransform transform = new AffineTransform();
        // A null pass tells the caller that this span cannot be processed.
        if (!this.d(span, transform))
        {
            return null;
        }
        FilterState filter = new FilterState();
        filter.d(this.HorizontalWrap());
        filter.v(this.VerticalWrap());
        filter.d(this.Texture());
        // The span also gets no pass when the filter rejects the transform.
        if (!filter.d(transform, span.dxh))
        {
            return null;
        }
        return new ImageTransform.ProcessingPass(this, span, filter);
    }
    public sealed class ProcessingPass : SpanWriter.akc
    {
        private FilterState filter;
        private SpanFlags flags;
        public ProcessingPass(ImageTransform owner, SpanWriter.v span, FilterState filter) : base(owner, span)
        {
            this.filter = filter;
            BitmapImage dest = this.filter.kpt();
            bool flag = dest.d();
            SpanFlags spanFlags = 0;
            // Opaque is set only when the texture's d() is true and kik() returns 255.
            if (flag && 255 == this.kik())
            {
                spanFlags |= SpanFlags.Opaque;
            }
            ((Document2)dest).v();
            this.flags = spanFlags;
        }
        public override SpanFlags diFd()
        {
            return this.flags;
        }
        public override void diFd(int x, int y, int[] dest, int offset, int count)
        {
            FilterState state = this.filter;
            // When the filter has a direct routine, it handles the whole span and the chunk loop
            // is skipped.
            if (state.kpp() != null)
            {
                state.kpp()(state, x, y, dest, offset, count);
                return;
            }

            int length;
            uint[] pixels = new uint[512];
            FilterState.alf fetch = state.kpq();
            FilterState.akz store = state.kpr();
            // Each step fetches at most chunkSize pixels and stores them at dest[offset]. For
            // example, count 1000 with chunkSize 512 runs steps of 512 and 488.
            int chunkSize = state.d(512);
            while (true)
            {
                length = count;
                if (length > chunkSize)
                {
                    length = chunkSize;
                }
                fetch(state, pixels, length, x, y);
                store(state, pixels, length, dest, offset);
                count -= length;
                if (count == 0)
                {
                    break;
                }
                x += length;
                offset += length;
            }
        }
        /// <summary>
        /// Gives callers the same direct routine with the FilterState as its argument; with no
        /// routine, both results are null.
        /// </summary>
        public override SpanWriter.akc.akd diFd(out object d)
        {
            d = null;
            FilterState state = this.filter;
            if (state.kpp() != null)
            {
                d = state;
                return state.kpp();
            }
            return null;
        }
    }
}
