/// <summary>
/// Turns a source raster and a horizontal and a vertical spread mode into a filter. Create converts
/// a codec into a PixelRaster when it is not one already. For each input, CreateInstance builds the
/// transform, configures an ImageSampler with the modes and the source, and prepares it for the
/// input area; if either step fails it yields null. The resulting instance fills destination rows
/// either through the sampler's fast path or by reading and writing chunks through a 512-slot
/// buffer.
/// </summary>
internal sealed class ResamplingFilter : ColorTableFilterBase
{
    private PixelRaster sourceImage;
    private SpreadMode horizontalKernel;
    private SpreadMode verticalKernel;

    public ResamplingFilter(PixelRaster source, SpreadMode horizontal, SpreadMode vertical, AffineMatrix3 transform) : base(transform)
    {
        SetSourceImage(source);
        SetHorizontalKernel(horizontal);
        SetVerticalKernel(vertical);
    }

    protected PixelRaster GetSourceImage()
    {
        return sourceImage;
    }

    protected void SetSourceImage(PixelRaster value)
    {
        sourceImage = value;
    }

    protected SpreadMode GetHorizontalKernel()
    {
        return horizontalKernel;
    }

    protected void SetHorizontalKernel(SpreadMode value)
    {
        horizontalKernel = value;
    }

    protected SpreadMode GetVerticalKernel()
    {
        return verticalKernel;
    }

    protected void SetVerticalKernel(SpreadMode value)
    {
        verticalKernel = value;
    }

    public static ColorTableFilterBase Create(RasterCodec2 codec, SpreadMode horizontal, SpreadMode vertical, AffineMatrix3 transform)
    {
        // A codec that already is a PixelRaster is used as is, with no copy of its pixels.
        PixelRaster raster = codec as PixelRaster;
        if (raster == null)
        {
            raster = ToRaster(codec);
        }
        return new ResamplingFilter(raster, horizontal, vertical, transform);
    }

    /// <summary>
    /// Reads width*height pixels into a single array, passes it to FillRange with the width as the
    /// last argument, and wraps it as an Argb32 raster of the same size.
    /// </summary>
    private static PixelRaster ToRaster(RasterCodec2 codec)
    {
        int[] pixels = new int[codec.GetWidth() * codec.GetHeight()];
        codec.ReadRow(pixels);
        ArrayHelpers2.FillRange(pixels, codec.GetWidth(), codec.GetHeight(), codec.GetWidth());
        return new PixelRaster(codec.GetWidth(), codec.GetHeight(), pixels, PixelFormat4.Argb32);
    }

    /// <summary>
    /// Callers get null, and no instance, when the transform cannot be obtained or the sampler
    /// rejects the matrix or the area.
    /// </summary>
    protected override ColorTableFilterBase.ColorTableFilterResult CreateInstance(ColorTableFilterBase.ColorTableFilterInput input)
    {
        AffineMatrix3 matrix = new AffineMatrix3();
        if (!TryGetTransform(input, matrix))
        {
            return null;
        }
        ImageSampler sampler = new ImageSampler();
        sampler.SetHorizontalMode(GetHorizontalKernel());
        sampler.SetVerticalMode(GetVerticalKernel());
        sampler.SetSource(GetSourceImage());
        if (!sampler.Prepare(matrix, input.Area))
        {
            return null;
        }
        return new ResamplingInstance(this, input, sampler);
    }

    public sealed class ResamplingInstance : ColorTableFilterBase.ColorTableFilterResult
    {
        private ImageSampler sampler;
        private ColorOutput flags;

        public ResamplingInstance(ResamplingFilter filter, ColorTableFilterBase.ColorTableFilterInput input, ImageSampler sampler) : base(filter, input)
        {
            this.sampler = sampler;
            PixelRaster source = this.sampler.GetSource();
            ColorOutput output = ColorOutput.None;
            // The output is marked opaque only when the source is opaque and the opacity is
            // exactly 255; otherwise the flags stay None.
            if (source.IsOpaque())
            {
                if (255 == GetOpacity())
                {
                    output |= ColorOutput.Opaque;
                }
            }
            source.GetHeight();
            flags = output;
        }

        public override ColorOutput GetFlags()
        {
            return flags;
        }

        /// <summary>
        /// When no fast path exists, the row is processed in chunks no larger than the sampler's
        /// chunk size. The 512-slot buffer holds the largest chunk asked for.
        /// </summary>
        public override void Process(int x, int y, int[] destination, int offset, int count)
        {
            ImageSampler current = sampler;
            // The fast path receives the whole request in one call, so the buffer and chunking
            // below are not used.
            if (current.GetFastPath() != null)
            {
                current.GetFastPath().Invoke(current, x, y, destination, offset, count);
                return;
            }
            uint[] buffer = new uint[512];
            ImageSampler.RowReader reader = current.GetReader();
            ImageSampler.RowWriter writer = current.GetWriter();
            int chunkSize = current.GetChunkSize(512);
            while (true)
            {
                // Example: count 1000 with chunk size 512 reads and writes 512 pixels, then 488,
                // and x and offset move forward by 512 between the two. With count 0, one
                // zero-length pass runs before the loop exits.
                int length = count;
                if (length > chunkSize)
                {
                    length = chunkSize;
                }
                // The reader fills the buffer from the sampler at x, y, and the writer then copies
                // the same length into destination at offset, so the two calls must stay in this
                // order.
                reader.Invoke(current, buffer, length, x, y);
                writer.Invoke(current, buffer, length, destination, offset);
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
        /// The sampler is handed out as state, so a caller can invoke the returned processor with
        /// it as its first argument, as Process does. When the sampler has no fast path, both the
        /// processor and the state are null.
        /// </summary>
        public override ColorTableFilterBase.ColorTableFilterResult.RowProcessor GetFastPath(out object state)
        {
            state = null;
            if (sampler.GetFastPath() == null)
            {
                return null;
            }
            state = sampler;
            return sampler.GetFastPath();
        }
    }
}
