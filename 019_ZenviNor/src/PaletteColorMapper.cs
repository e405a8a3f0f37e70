/*
 * Turns a byte array into 32-bit ARGB values of the same length, using an indexed palette or
 * direct decoding. The mode comes from the appearance's GetLineWeight value, and the appearance
 * colour serves as the fallback for out-of-range indices.
 */
using ZenviNor;

internal sealed class PaletteColorMapper : RasterDrawerBase
{
	private readonly IColorPalette palette;

	public PaletteColorMapper(IRegionFiller filler, IColorPalette palette, PngSaveSettings settings)
		: base(filler, settings)
	{
		this.palette = palette;
	}

	protected override int[] MapPaletteColors(byte[] data, EntityAppearance appearance)
	{
		int[] array = new int[data.Length];
		Color color = appearance.GetColor();
		int num;
		// An empty appearance colour falls back to palette entry 0.
		if (color.IsEmpty)
		{
			num = palette.GetArgb32Color(0);
		}
		else
		{
			color = appearance.GetColor();
			num = color.ToArgb();
		}
		int num2 = num;
		int entriesCount = palette.EntriesCount;
		switch (appearance.GetLineWeight())
		{
		// The loop stops at the first index outside the palette, so that entry and all later ones
		// stay 0.
		case PhotometricType.Indexed:
			for (int j = 0; j < data.Length; j++)
			{
				if (data[j] >= entriesCount)
				{
					break;
				}
				array[j] = palette.GetArgb32Color(data[j]);
			}
			break;
		// Here out-of-range indices take the fallback colour instead, and the loop goes on. For
		// example, with 4 entries, the bytes 1, 9, 2 give entry 1, the fallback and entry 2.
		case PhotometricType.IndexedWithDefault:
			{
				for (int i = 0; i < data.Length; i++)
				{
					if (data[i] < entriesCount)
					{
						array[i] = palette.GetArgb32Color(data[i]);
					}
					else
					{
						array[i] = num2;
					}
				}
				break;
			}
		// Any mode not handled here returns an all-zero array of the input's length.
		case PhotometricType.Direct:
			array = base.DecodeInts(data);
			break;
		}
		return array;
	}
}
