/// <summary>
/// Builds a 256-entry table that turns any packed byte of palette indices into dugh pixels of three
/// equal gray bytes each. The gray value is the luma-weighted sum (0.2126, 0.7152, 0.0722) of the
/// palette colour's red, green and blue bytes.
/// </summary>
internal sealed class LuminanceConverter : PaletteBuilderBase2
{
	public LuminanceConverter()
	{
	}

	protected override byte[][] __ncbfed95ca1cef6dc6cde6ec3(int[] palette)
	{
		int value;
		byte[][] table = new byte[256][];
		for (value = 0; value < 256; value++)
		{
			table[value] = new byte[dugf * dugh];
			int offset = 0;
			int pixel = 0;
			while (pixel < dugh)
			{
				// The shift amount is 8 - (pixel + 1) * ctpz, so pixel 0 comes from the highest
				// bits, and the field is masked with dugi.
				int index = (value >> 8 - (pixel + 1) * ctpz) & dugi;
				int color = palette[index];
				byte red = (byte)(color >> 16);
				byte green = (byte)(color >> 8);
				byte blue = (byte)color;
				byte gray = (byte)(0.2126 * (double)red + 0.7152 * (double)green + 0.0722 * (double)blue);
				table[value][offset++] = gray;
				table[value][offset++] = gray;
				table[value][offset++] = gray;
				pixel++;
			}
		}
		return table;
	}
}
