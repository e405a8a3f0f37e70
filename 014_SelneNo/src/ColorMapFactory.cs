/*
 * Always supplies a new BitMaskWriter as the block decoder, whatever palette is passed.
 */
using SelneNo;

internal sealed class ColorMapFactory : PaletteImageBase
{
	protected override IBlockDecoder __n23fe7232cd2703debae280d6(IColorPalette palette)
	{
		return new BitMaskWriter();
	}
}
