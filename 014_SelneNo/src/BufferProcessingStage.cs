/*
 * Hands the first validBytes of DataBuffer to NextProcessor whenever the buffer is flushed;
 * resetting keeps no state.
 */
using SelneNo;

internal sealed class BufferProcessingStage : BufferedRowProcessor
{
	protected override void FlushBuffer(int validBytes)
	{
		IAdvancedBufferProcessor obj = NextProcessor;
		byte[] src = DataBuffer;
		obj.ProcessBuffer(src, validBytes);
	}

	protected override void ResetState()
	{
	}
}
