/// <summary>
/// Builds a lookup table of gray pixel values for packed samples.
/// </summary>
internal sealed class GrayscaleTableBuilder : PackedSampleReader
{
    /// <summary>
    /// Initializes a new instance of the GrayscaleTableBuilder class.
	/// </summary>
    public GrayscaleTableBuilder()
    {
    }

    /// <summary>
    /// Gets a table with gray values for the image.
    /// </summary>
    /// <param name="colors">Colors to convert.</param>
	protected override byte[][] BuildLookup(int[] colors)
    {
		int i;
		int j;
		byte[][] array = new byte[256][];
		// Every entry holds three grey bytes per unit, so bytesPerUnit below 3 would overrun it.
		int num = this.bytesPerUnit * this.unitsPerByte;
		for (i = 0; i < 256; i++)
        {
            array[i] = new byte[num];
            j = 0;
            int num2 = 0;
			while (num2 < this.unitsPerByte)
            {
				// High bits come first: with N of 2, byte 0b10011100 gives colour indices 2, 1, 3,
				// 0.
				int num3 = ((i >> 8 - (num2 + 1) * this.N) & this.valueMask);
                int num4 = colors[num3];
                byte b = (byte)(num4 >> 16);
                byte b2 = (byte)(num4 >> 8);
                byte b3 = (byte)num4;
                // The weights sum to 1, so grey stays in 0..255; the cast truncates.
                byte b4 = (byte)(0.2126 * (double)b + 0.7152 * (double)b2 + 0.0722 * (double)b3);
				array[i][j++] = b4;
				array[i][j++] = b4;
				array[i][j++] = b4;
                num2++;
            }
        }
        return array;
    }
}
