/*
 * Section type derived from AiSectionBase that holds a single raster image section field.
 */
using Aspose.PSD.FileFormats.Ai;
internal sealed class AiRasterSection : AiSectionBase, CodecFactoryBase
{
	private AiRasterImageSection rasterImageSection;

	public AiRasterSection()
	{
	}
}
