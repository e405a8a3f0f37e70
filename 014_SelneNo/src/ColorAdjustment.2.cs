/*
 * Multiplies the red, green and blue channels of the pixels in one area of a raster image by fixed
 * factors. It processes each index range the base class supplies, and when the work completes it
 * applies the same factors to the palette entries, if the image has a palette.
 */
using SelneNo;
using System.Collections.Generic;

internal sealed class ColorAdjustment : PartialRasterProcessor
{
	private readonly float redFactor;

	private readonly float greenFactor;

	private readonly float blueFactor;

	public ColorAdjustment(RasterImage image, Rectangle area, float red, float green, float blue)
		: base(image, area)
	{
		this.blueFactor = blue;
		this.greenFactor = green;
		this.redFactor = red;
	}

	protected override void ProcessPixels(ValueFactory<IEnumerable<BoundedIndices>> getRanges)
	{
		foreach (BoundedIndices item in getRanges())
		{
			PixelEffects.axeg(item.GetIndices(), redFactor, greenFactor, blueFactor);
		}
	}

	protected override void OnComplete()
	{
		SelneNo.IColorPalette palette = GetRasterImage().dmrm();
		// Images without a palette skip this step. An image with a palette gets a new ColorPalette
		// built from the adjusted entries.
		if (palette != null)
		{
			int[] argb32Entries = palette.Argb32Entries;
			PixelEffects.axeg(argb32Entries, redFactor, greenFactor, blueFactor);
			GetRasterImage().dmrn(new ColorPalette(argb32Entries));
		}
	}
}
