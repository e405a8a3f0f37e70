/*
 * Routes the buffered writer's output to a processor: each flushed buffer goes to the processor's
 * ProcessBuffer, and no end marker is written.
 */
using ZenviNor;

internal sealed class BufferProcessingStage : BufferedBitWriter
{
    public BufferProcessingStage(IAdvancedBufferProcessor proc, int bufferSize)
        : base(proc, bufferSize, 0, BlockFlags.BYTE_ORDER_NATIVE) { }

    protected override void FlushBuffer(int nWrite)
    {
        // The processor gets the base writer's buffer along with the count nWrite.
        GetProcessor().ProcessBuffer(GetBuffer(), nWrite);
    }

    protected override void WriteEndMarker()
    {
        // ignored
    }
}
