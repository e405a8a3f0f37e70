/// <summary>
/// Returns a new GrayscaleDecoder as the pixel writer and ignores the palette it is given.
/// </summary>
[StringValue]
internal sealed class AlternatePaletteFactory : ColorModeImage
{
    protected override IPixelWriter CreatePalette(ZenviNor.IColorPalette a)
    {
        return new GrayscaleDecoder();
    }
}
