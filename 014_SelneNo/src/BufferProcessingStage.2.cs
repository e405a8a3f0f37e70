/*
 * Passes each buffer offset, with the amru buffer, to the processor held in avfw; Flush does
 * nothing.
 */
using SelneNo;

internal sealed class BufferProcessingStage : fea
{
    protected override void ProcessBufferAt(int offset)
    {
        IAdvancedBufferProcessor processor = this.avfw;
        processor.ProcessBuffer(this.amru, offset);
    }

    protected override void Flush()
    {
        return;
    }
}
