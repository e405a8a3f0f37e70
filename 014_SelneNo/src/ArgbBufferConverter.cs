/// <summary>
/// Rents a byte buffer sized by the pixel count from the pool and fills it through the inherited
/// ranged ConvertRow overload.
/// </summary>
internal sealed class ArgbBufferConverter : PngRowLoader
{
    public ArgbBufferConverter(SelneNo.IPartialRawDataLoader loader) : base(loader)
    {
    }

    protected override byte[] ConvertRow(int[] pixels)
    {
        int lengh = pixels.Length;
        byte[] result = bufferPool.Rent(lengh);
        ConvertRow(pixels, 0, result, 0, lengh);
        return result;
    }
}
