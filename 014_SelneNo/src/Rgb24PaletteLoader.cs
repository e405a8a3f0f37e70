/// <summary>
/// PNG row loader for three-channel data: ConvertRow takes a buffer of count * 3 bytes from
/// bufferPool for count input values and fills it through the base ConvertRow overload.
/// </summary>
internal sealed class Rgb24PaletteLoader : PngRowLoader
{
    public Rgb24PaletteLoader(SelneNo.IPartialRawDataLoader partialRawPixelLoader) : base(partialRawPixelLoader)
    {
    }
    public override int GetChannelCount()
    {
        return 3;
    }
    protected override byte[] ConvertRow(int[] data)
    {
        int count = data.Length;
        byte[] pixels = bufferPool.aego(count * 3);
        ConvertRow(data, 0, pixels, 0, count);
        return pixels;
    }
}
