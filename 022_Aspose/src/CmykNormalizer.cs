/// <summary>
/// Converts rows of four-byte pixels into four-byte CMYK. Red, green and blue come from the first
/// three source bytes, and the fourth byte is skipped. Each colour is inverted to 0..1 and the
/// shared minimum becomes black. The other three channels are then rescaled by what black leaves,
/// and every channel is written as a byte clamped to 0..255.
/// </summary>
internal sealed class CmykNormalizer : PixelConverterBase
{
	#region Constructors

	public CmykNormalizer()
	{
	}

    #endregion

    #region Methods

    protected override void ConvertRow(byte[] source, int sourceOffset, int sourceLength, int width, int height, System.Byte[] destination, int destinationOffset, int destinationStride)
    {
        for (System.Int32 row = 0; row < height; row++)
        {
            double cyan, magenta, yellow;
            System.Int32 target;
            System.Int32 column;
            double black;
            // Source rows start rowStride bytes apart, a value taken from the base class, while
            // destination rows use destinationStride; the two strides may differ.
            System.Int32 rowOffset = sourceOffset + rowStride * row;
            target = row * destinationStride + destinationOffset;
            System.Int32 index = rowOffset;
            for (column = 0; column < width; column++)
            {
                System.Byte red = source[index++];
                System.Byte green = source[index++];
                System.Byte blue = source[index++];
                index++;
                cyan = 1 - red / 255d;
                magenta = 1 - green / 255d;
                yellow = 1 - blue / 255d;
                // Example: red 255, green 0, blue 0 gives cyan 0, magenta 1, yellow 1 and black 0,
                // written as 0, 255, 255, 0.
                black = System.Math.Min(System.Math.Min(System.Math.Min(1, cyan), magenta), yellow);
                // When all three inputs are 0, black is 1 and the division below would be by zero,
                // so the colour channels are set to 0 instead; the output is 0, 0, 0, 255.
                if (System.Math.Abs(black - 1) < 0.001)
                {
                    yellow = magenta = cyan = 0;
                }
                else
                {
                    cyan = (cyan - black) / (1 - black);
                    magenta = (magenta - black) / (1 - black);
                    yellow = (yellow - black) / (1 - black);
                }

                destination[target++] = (byte)System.Math.Max(0, System.Math.Min(255, 255 * cyan));
                destination[target++] = (byte)System.Math.Max(0, System.Math.Min(255, 255 * magenta));
                destination[target++] = (byte)System.Math.Max(0, System.Math.Min(255, 255 * yellow));
                destination[target++] = (byte)System.Math.Max(0, System.Math.Min(255, 255 * black));
            }
        }
    }

    #endregion
}
