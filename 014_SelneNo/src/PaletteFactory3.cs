/*
 * Supplies a fresh ChannelPixelWriter as the block decoder, ignoring the given palette.
 */
using SelneNo;

[Tag]
internal sealed class PaletteFactory3 : PaletteImageBase
{
    protected override IBlockDecoder CreateDecoder(
        IColorPalette palette)
    {
        return new ChannelPixelWriter();
    }
}
