/*
 * Wraps the frame in a pass-through record without reading any stream bytes, and always succeeds.
 */
using System.IO;

internal sealed class WrappedStreamReader2 : FrameReader
{
	internal override bool TryReadFrame(ref FileCacheKey frame, Stream stream)
	{
		PassThroughRecord passThroughRecord = new PassThroughRecord(frame);
		frame = passThroughRecord;
		return true;
	}
}
