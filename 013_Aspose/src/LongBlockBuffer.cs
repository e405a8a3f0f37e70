/// <summary>
/// Buffers long rows passed to WriteRow through WriteRepeated, while int index writes go to a
/// separate IntBlockBuffer built over the same image, bound and output. ReleaseResources flushes
/// and disposes both buffers and disposes a cU wrapper if InitializeOutput created one.
/// ComputeLength defers to the output only when it is ISummable.
/// </summary>
internal sealed class LongBlockBuffer : BlockBuffer<long[]>, IRowWriter, IIndexWriter, ISummable
{
    /// <summary>
    /// Holds the buffer that receives all WriteIndices calls, separate from this instance's long
    /// data.
    /// </summary>
    private readonly IntBlockBuffer indexBuffer;
    private IRowWriter outputDataStream;

    public LongBlockBuffer(RasterImageBase image, BlockRegion bound, IRowWriter outputDataStream, ImageBase imageResource, bool inputPreadLut)
        : base(image, bound, imageResource, inputPreadLut, 0)
    {
        indexBuffer = new IntBlockBuffer(image, bound, outputDataStream, imageResource, inputPreadLut, 0);
        InitializeOutput(image, bound, outputDataStream, imageResource);
    }

    public void WriteIndices(BlockRegion bound, int[] values, ColorBuffer bitsPerChannel, ColorBuffer combinedbitsPerChannel)
    {
        indexBuffer.WriteIndices(bound, values, bitsPerChannel, combinedbitsPerChannel);
    }

    public void WriteRow(BlockRegion bound, long[] values, ColorBuffer bitsPerChannel, ColorBuffer combinedbitsPerChannel)
    {
        WriteRepeated(bound, values);
    }

    public long ComputeLength(long length)
    {
        long total = 0L;
        // Returns 0 when the output does not implement ISummable.
        var summable = this.outputDataStream as ISummable;
        if (summable != null)
        {
            total += summable.ComputeLength(length);
        }

        return total;
    }

    protected override void ReleaseResources()
    {
        // Process runs only when GetOffset is above zero.
        if (GetOffset() > 0)
        {
            Process();
        }

        // The index buffer is disposed here only when its own offset is above zero.
        if (indexBuffer.GetOffset() > 0)
        {
            indexBuffer.Dispose();
        }

        // Only the cU wrapper from InitializeOutput type is disposed. Any other writer is left to
        // its owner.
        if (this.outputDataStream is cU)
        {
            ((cU)this.outputDataStream).Dispose();
            this.outputDataStream = null;
        }

        base.ReleaseResources();
    }

    private void InitializeOutput(RasterImageBase image, BlockRegion bound, IRowWriter outputDataStream, ImageBase imageResource)
    {
        if (FalsePredicates.IsNever(image))
        {
            this.outputDataStream = new cU(image, bound, outputDataStream, imageResource);
        }
        else
        {
            this.outputDataStream = outputDataStream;
        }
    }

    protected override long[] AllocateBuffer(BlockRegion bnd)
    {
        // The buffer has one long per pixel of the bound, width times height.
        return new long[bnd.c() * bnd.t()];
    }

    protected override void WriteBuffer(BlockRegion bnd, long[] data)
    {
        this.outputDataStream.WriteRow(bnd, data, bnd.GetLocation(), bnd.GetBottomRight());
    }
}
