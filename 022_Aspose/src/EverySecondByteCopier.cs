/// <summary>
/// Copies every second byte of a row.
/// </summary>
sealed class EverySecondByteCopier : PixelConverterBase
{
    /// <summary>
    /// Initializes a new instance of the <see cref="EverySecondByteCopier"/> class.
    /// </summary>
    public EverySecondByteCopier()
    {
    }

    protected override void ConvertRow(byte[] source, int sourceOffset, int x, int y, int pixelCount, byte[] destination, int destinationOffset, int destinationLength)
    {
        int num = 0;
        for (int j = 0; j < source.Length; j += 2)
        {
            destination[num++] = source[j];
        }
    }
}
