/*
 * A one-channel color format that reduces an RGB color to a single gray level, with title, key and
 * code strings looked up from StringTable2.
 */
using System.Runtime.CompilerServices;

internal sealed class GrayscaleConverter : ColorFormat
{
	[SpecialName]
	internal override string GetTitle()
	{
		return StringTable2.Lookup(-2076951797);
	}

	[SpecialName]
	internal override string GetKey()
	{
		return StringTable2.Lookup(-2076887858);
	}

	[SpecialName]
	internal override string GetCode()
	{
		return StringTable2.Lookup(-2076847122);
	}

	internal override float[] Convert(ColorValue2 color)
	{
		// The weights 0.3, 0.59 and 0.11 sum to 1, so white (255,255,255) gives 1.0, and pure red
		// 255 gives 0.3.
		return new float[1] { (float)((0.3 * (double)color.GetRed() + 0.59 * (double)color.GetGreen() + 0.11 * (double)color.GetBlue()) / 255.0) };
	}

	[SpecialName]
	internal override int GetChannelCount()
	{
		return 1;
	}
}
