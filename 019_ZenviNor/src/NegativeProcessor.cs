/*
 * Inverts the first three byte channels of every pixel in a region and leaves the fourth
 * unchanged. The constructor passes items to bkyn and requires a SourceImage among them.
 * ProcessRegion hands the start and end coordinates to bkzg, bkzc, bkza and bkze and runs
 * __n2d922a9ab51ab5a314decd65 over an origin rectangle of the area's size. It then inverts the
 * same array in place and returns it with the area.
 */
using ZenviNor;

[MarkedCode]
internal sealed partial class NegativeProcessor : ColorBalanceBase
{
	internal NegativeProcessor(ImageSource source, ColorItem[] items) : base(source, null, items)
	{
		bkyn(items);
		FindSourceImage(items);
	}

	internal override ProcessResult<int[], Rectangle> ProcessRegion(Rectangle area, int[] pixels, Point start, Point end)
	{
		bkzg(end.X);
		bkzc(start.X);
		bkza(start.Y);
		bkze(end.Y);
		this.__n2d922a9ab51ab5a314decd65(new Rectangle(0, 0, area.Width, area.Height), pixels);
		InvertPixels(pixels);
		return new ProcessResult<int[], Rectangle>(pixels, area);
	}

	internal void InvertPixels(int[] pixels)
	{
		int index = 0;
		while (index < pixels.Length)
		{
			CmykConverter.chft(pixels[index], out byte first, out byte second, out byte third, out byte fourth);
			// Inverting a byte gives 255 minus its value, so 200 becomes 55.
			byte invertedFirst = (byte)(~first);
			byte invertedSecond = (byte)(~second);
			byte invertedThird = (byte)(~third);
			pixels[index] = CmykConverter.chga(invertedFirst, invertedSecond, invertedThird, fourth);
			index++;
		}
	}

	private void FindSourceImage(ColorItem[] items)
	{
		foreach (ColorItem item in items)
		{
			// The loop does not break, so the last SourceImage in items is the one kept.
			if (item is SourceImage)
			{
				this.bldl = (SourceImage)item;
			}
		}
		if (this.bldl == null)
		{
			// The base is disposed before throwing, because the constructor will not complete.
			base.Dispose();
			throw new ColorModeException(StringTable.GetString(-933795486));
		}
	}
}
