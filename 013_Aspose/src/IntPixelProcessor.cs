/*
 * Pipeline stage for 32-bit integer pixels. Process and CreateHandler both work through
 * Int32Raster: Process builds one with flag true over the stored context, and CreateHandler passes
 * on the flag and buffer it is given.
 */
using System;
using p = System.Int32;

internal sealed class IntPixelProcessor : PipelineBase<p>
{
    public IntPixelProcessor(ContextHandle outputType, RasterImageBase image)
        : base(outputType, image)
    {
    }

    private ContextHandle GetContext()
    {
        // The cast throws InvalidCastException if the base field does not hold a ContextHandle.
        return (ContextHandle)cyr;
    }

    public override void Process(BlockRegion region, p[] pixels)
    {
        // A new raster object is created on each call.
        new Int32Raster(true, GetContext()).WriteRegion(region, pixels);
    }

    #region Implemented abstract members of PipelineBase

    protected override Handler<p> CreateHandler(bool flag, ValueBuffer<p> outputType)
    {
        return new Int32Raster(flag, (ContextHandle)outputType);
    }

    #endregion
}
