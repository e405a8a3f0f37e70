/// <summary>
/// Binds a long-valued pipeline to an L2 buffer by casting the inherited cyr field. Enqueue and
/// WriteIndices each create a fresh R2 over that buffer, passing true as the flag CreateWorker uses
/// for readOnly. Enqueue runs a bU processor over the whole region through
/// WorkPartitioner.RunWhole.
/// </summary>
internal sealed class LongValueBinder : PipelineBase<long>, PixelBuffer2, Session, Bb, IStreamProcessor, IAsyncSource, IBufferOwner, IIndexedWriter, IQueueWriter
{
    public LongValueBinder(L2 buffer, RasterImageBase image)
        : base(buffer, image)
    {
    }

    private L2 GetLongBuffer()
    {
        return (L2)this.cyr;
    }

    public void Enqueue(BlockRegion region, IRowWriter writer)
    {
        R2 handler = new R2(true, this.GetLongBuffer());
        bU processor = new bU(handler.v(), writer);
        WorkPartitioner.RunWhole(region, processor, (IProfileProvider)this.c().Target);
    }

    public void WriteIndices(BlockRegion region, long[] indices)
    {
        new R2(true, this.GetLongBuffer()).WriteIndices(region, indices);
    }

    protected override Handler<long> CreateWorker(bool readOnly, ValueBuffer<long> buffer)
    {
        return new R2(readOnly, (L2)buffer);
    }
}
