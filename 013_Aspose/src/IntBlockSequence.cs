/// <summary>
/// Stores pixels as 32-bit ints in a ContextHandle buffer and passes 32 bits per pixel to
/// BlockSequenceBase. Every read, write and processing path wraps that buffer in an Int32Raster or
/// an IntPixelProcessor.
/// </summary>
[Codec(MarkerKind.Int32)]
internal sealed class IntBlockSequence : BlockSequenceBase<int>
{
    internal IntBlockSequence(int width, int height, ColorProfile2 profile, CachedObject pool) : base(width, height, profile, pool, 32)
    {
    }

    internal IntBlockSequence(int width, int height, CachedObject pool, int[] data) : base(width, height, pool, 32, data)
    {
    }

    [Constructor]
    private IntBlockSequence()
    {
    }

    public override void Process(BlockRegion region, int[] pixels)
    {
        // The raster is opened writable (readOnly false) so that WriteRegion can store the given
        // pixels into the current buffer.
        new Int32Raster(false, (ContextHandle)GetBuffer()).WriteRegion(region, pixels);
    }

    public override Session OpenSession(RasterImageBase image)
    {
        // When FalsePredicates.IsNever returns true for the image, this sequence becomes the
        // session itself with Target set. Otherwise a new IntPixelProcessor wraps the current
        // buffer.
        if (FalsePredicates.IsNever((RasterImage2)image))
        {
            Target = image;
            return this;
        }

        return new IntPixelProcessor((ContextHandle)GetBuffer(), image);
    }

    protected override Handler<int> CreateHandler(bool readOnly, ValueBuffer<int> buffer)
    {
        return new Int32Raster(readOnly, (ContextHandle)buffer);
    }

    protected override ValueBuffer<int> CreateBuffer(int width, int height, CachedObject pool, ColorProfile2 profile)
    {
        // The color profile is attached to the new buffer through its Handle property, so every
        // buffer created here carries the profile passed in.
        return new ContextHandle(width, height, pool) { Handle = profile };
    }
}
