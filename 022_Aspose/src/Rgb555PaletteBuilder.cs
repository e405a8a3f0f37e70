/// <summary>
/// Builds lookup tables of 15-bit RGB colors.
/// </summary>
internal sealed class Rgb555PaletteBuilder : LookupBuilderBase
{
	public Rgb555PaletteBuilder()
	{
	}
	
	/// <summary>
	/// Prepares the 15-bit color entries for every source byte value.
	/// </summary>
	/// <param name="colortable">-RGB data table</param>
	/// <returns>The PixelColors table prepared from the color table</returns>
	protected override byte[][] BuildColorTables(int[] colortable)
	{
		byte[][] pixcell = new byte[256][];
		// Each table row holds 2 bytes (little-endian) for every pixel packed into one source
		// byte.
		int ncols = BytesPerEntry * PixelsPerByte;
		int i;
		for (i = 0; i < 256; i++)
		{
			pixcell[i] = new byte[ncols];
			
			int pixcptr = 0; /* Pointer into aindex array */
			int k;
			for (k = 0; k < PixelsPerByte; k++)
			{
				// Pixels are taken from the most significant bits first; for example with 4 bits
				// per pixel, k=0 gives i >> 4.
				int j = ((i >> 8 - (k + 1) * BitsPerPixel) & PixelMask);
				int plane = colortable[j];    /* which plane is selected in the colormap for our color */
				int pix_r = (plane >> 16) & 0xFF;    /* red color of that plane */
				int pix_g = (plane >> 8) & 0xFF;    /* green color of that plane */
				int pix_b = plane & 0xFF;    /* blue color of that plane */
				// Dividing by 255/31 (about 8.2258) maps 0..255 onto 0..31 with rounding; the
				// layout is B in bits 0-4, G in 5-9, R in 10-14.
				int color555 = /* color quantize to 5 bits per color channels using .5 rounding*/
					(0x1F & (int) ((pix_b / 8.225806451612904D) + 0.5D)) | 
					((0x1F & (int) ((pix_g / 8.225806451612904D) + 0.5D)) << 5) | 
					((0x1F & (int) ((pix_r / 8.225806451612904D) + 0.5D)) << 10);

				pixcell[i][pixcptr++] = (byte) color555;
				pixcell[i][pixcptr++] = (byte) ((color555 & 0xFF00) >> 8);
			}
		}
		
		return pixcell;
	}
}
