/*
 * Reports RLE as its compression type and builds a PsdRleDecoder, passing every argument through
 * unchanged.
 */
using ZenviNor;
using ZenviNor.Sources;

[StringValue]
internal sealed class RleDecoderFactory : IDrawingLoader
{
	public CompressionType3 GetCompressionType()
	{
		return CompressionType3.RLE;
	}

	public IStreamedImage CreateImage(StreamContainer container, long position, PsdHeader header, IPixelWriter pixelWriter, StreamSource source, StreamSource secondarySource, EntityAppearance appearance)
	{
		return new PsdRleDecoder(container, position, header, pixelWriter, source, secondarySource, appearance);
	}
}
