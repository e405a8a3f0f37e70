/*
 * Encodes by compressing through CompressionUtil.Compress with hot.Deflate, passing the given
 * stream and the inherited cfrs.
 */
using System.IO;

internal sealed class StreamEncoder2 : StreamEncoder
{
	internal StreamEncoder2(Stream stream)
		:base(stream)
	{
	}

	public override void Encode(Stream stream)
	{
		CompressionUtil.Compress(stream, cfrs, hot.Deflate);
	}
}
