/*
 * Run-length encodes the whole pixel array for the area's width and height into an in-memory sink
 * and returns the sink's buffer.
 */
using SelneNo;

internal static class PixelCompressor
{
	public static byte[] CompressPixels(byte[] pixels, Rectangle area)
	{
		int bufferSize = RunLengthEncoder.GetBufferSize(area.Width, area.Height);
		BufferSink sink = new BufferSink();
		NullBufferProcessor processor = new NullBufferProcessor();
		RunLengthEncoder encoder = new RunLengthEncoder(bufferSize, area.Width, area.Height, area.Height, sink, processor, false);
		encoder.Encode(pixels, 0, pixels.Length);
		return sink.GetBuffer();
	}
}
