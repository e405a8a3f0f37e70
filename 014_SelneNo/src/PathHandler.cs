internal sealed class PathHandler : PaletteImageBase
{
    /// <summary>
    /// Creates the block decoder.
    /// </summary>
    protected override IBlockDecoder __n23fe7232cd2703debae280d6(SelneNo.IColorPalette palette)
    {
        // The palette is ignored, so every palette gets the same unpacker.
        return new Rgba32ChannelUnpacker();
    }
}
