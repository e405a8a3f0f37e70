/*
 * Scans a region with two bounds finders and reports bounds only when both found some.
 */
using Aspose.PSD;

internal sealed class DualChannelProcessor : RasterRegionProcessor
{
	private readonly SecondaryCursor secondary;
	private readonly ContentBoundsFinder primary;
	
	internal DualChannelProcessor(RasterImage image, int previewSize)
	: base(image, previewSize)
	{
		secondary = new SecondaryCursor(image, previewSize);
		primary = new ContentBoundsFinder(image, previewSize);
	}
	
	internal override bool HasBounds
	{
		get { return primary.HasBounds && secondary.HasBounds; }
	}

	/// <summary>
	/// Returns the primary finder's GetMinY, while GetPrimaryY returns its GetMinX; the secondary
	/// getters pair the same way.
	/// </summary>
	internal int GetPrimaryX()
	{
		return primary.GetMinY();
	}
	internal int GetPrimaryY()
	{
		return primary.GetMinX();
	}

	internal int GetSecondaryX()
	{
		return secondary.GetMinY();
	}
	internal int GetSecondaryY()
	{
		return secondary.GetMinX();
	}
	public override void SetRegion(Rectangle copyRect)
	{
		PixelPipeline.LoadRegion(copyRect, primary, (IProgressReporter)rasterImage);
		if (primary.HasBounds)
		{
			// The secondary scan runs only if the primary bounds start before the region's last
			// row or last column; for Y=0 and Height=10, the last row is 9.
			if (GetPrimaryX() < (copyRect.Y + copyRect.Height - 1) || GetPrimaryY() < (copyRect.X + copyRect.Width - 1))
			{
				PixelPipeline.LoadRegion(copyRect, secondary, (IProgressReporter)rasterImage);
			}
		}
	}
	internal override void Advance()
	{
		primary.Advance();
		secondary.Advance();
	}
}
