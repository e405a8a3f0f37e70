/// <summary>
/// Converts int32 pixel rows to bytes.
/// </summary>
internal sealed class IntArrayToByteConverter : PixelLoaderBase2
{
    /// <summary>
    /// Returns the int32 array values as byte array.
    /// </summary>
    protected override byte[] ConvertRow(int[] values)
    {
        int elementCount = values.Length;
        byte[] result = BufferPool.Rent(elementCount);
        ConvertRowInto(values, 0, result, 0, elementCount);
        return result;
    }
}
