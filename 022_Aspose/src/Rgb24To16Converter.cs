/// <summary>
/// Packs rows of three-byte red, green and blue pixels into two-byte 5-5-5 values, with the low
/// byte written first.
/// </summary>
internal sealed class Rgb24To16Converter : PixelConverterBase
{
	#region Constructors

	public Rgb24To16Converter()
	{
    }
    #endregion

    #region Methods

    protected override void ConvertRow(byte[] source, int sourceOffset, int sourceLength, int width, int height, System.Byte[] destination, int destinationOffset, int destinationStride)
    {
        int rowOffset = sourceOffset;
        for (int row = 0; row < height; rowOffset += this.rowStride, row++)
        {
            int target = row * destinationStride + destinationOffset;
            int index;
            for (int column = 0; column < width; column++)
            {
                index = column * 3 + rowOffset;
                byte red = source[index++];
                byte green = source[index++];
                byte blue = source[index];
                // 8.2258... is 255/31, so each channel is scaled to 0..31 and rounded: 128 gives
                // 15.56 + 0.5, truncated to 16. Blue fills bits 0-4, green bits 5-9 and red bits
                // 10-14, and bit 15 stays 0.
                int packed = 31 & (int)(blue / 8.225806451612904 + 0.5) | (31 & (int)(green / 8.225806451612904 + 0.5)) << 5 | (31 & (int)(red / 8.225806451612904 + 0.5)) << 10;
                destination[target++] = (byte)packed;
                destination[target++] = (byte)((65280 & packed) >> 8);
            }
        }
    }

    #endregion
}
