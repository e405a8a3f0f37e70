/// <summary>
/// Converts ARGB pixels from the raw data loader into one-byte palette indexes. It uses the
/// nearest-color lookup of a CachedColorPalette built once from the given palette.
/// </summary>
internal sealed class PaletteIndexLoader : ConvertingPixelLoader
{
	private readonly Aspose.PSD.IColorPalette palette;
	private readonly CachedColorPalette cachedPalette;

	public PaletteIndexLoader(Aspose.PSD.IPartialRawDataLoader rawDataLoader, Aspose.PSD.IColorPalette colorPalette) : base(rawDataLoader)
	{
		palette = colorPalette;
		cachedPalette = new CachedColorPalette(colorPalette);
	}

	protected unsafe override byte[] ConvertPixels(int[] pixels)
	{
		int count = pixels.Length;
		byte[] result = new byte[count];
		// Returns early on empty input, because the do-while body below always reads at least one
		// pixel.
		if (count == 0)
		{
			return result;
		}
		CachedColorPalette lookup = cachedPalette;
		fixed (int* start = pixels)
		{
			fixed (byte* target = result)
			{
				int* source = start;
				int* end = start + count;
				byte* output = target;
				do
				{
					*output++ = (byte)lookup.GetNearestColorIndex(*source++);
				}
				while (source < end);
			}
		}
		return result;
	}
}
