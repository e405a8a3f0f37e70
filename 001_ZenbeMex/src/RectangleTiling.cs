/*
 * Covers a region with copies of a page. CreateTiledPage builds one group holding a page-sized
 * rectangle in backgroundColor followed by a copy of the page. TilePages clones that group into
 * every page-grid cell the region's bounds touch, and the region is finally passed to
 * SecondaryPath on the result.
 */
using global::System.Drawing;
using global::System.Drawing.Drawing2D;

internal static class RectangleTiling
{
	public static GroupShape4 CreateTiledPage(LayoutNode2 page, Brush4 region, ColorValue backgroundColor)
	{
		if (page == null)
		{
			throw new global::System.ArgumentNullException(StringTable.cgza(1247105198));
		}
		if (region == null)
		{
			throw new global::System.ArgumentNullException(StringTable.cgza(1247105179));
		}
		RectangleF rectF = GetPageBounds(page);
		GroupShape4 pages = CreateBackgroundPage(page, rectF, backgroundColor);
		RectangleF region2 = GetRegionBounds(region);
		GroupShape4 result = TilePages(pages, rectF, region2);
		result.SecondaryPath(region);
		return result;
	}

	private static RectangleF GetPageBounds(LayoutNode2 page)
	{
		BoundsCalculator renderer = new BoundsCalculator();
		return renderer.ejfk(page);
	}

	private static RectangleF GetRegionBounds(Brush4 region)
	{
		return BrushBounds.dwxl(region);
	}

	private static GroupShape4 CreateBackgroundPage(LayoutNode2 page, RectangleF pageRect, ColorValue backgroundColor)
	{
		GroupShape4 result = new GroupShape4(null);
		Brush4 imageRect = Brush4.cmcr(pageRect);
		ShadingEffect background = new ShadingEffect(backgroundColor);
		DrawingShape imageWhiteOut = new DrawingShape(imageRect);
		imageWhiteOut.SetStroke(background);
		result.bwow(imageWhiteOut);
		LayoutNode2 pageCopy = page.andk();
		result.bwow(pageCopy);
		return result;
	}

	private static GroupShape4 TilePages(GroupShape4 background, RectangleF pageRect, RectangleF region)
	{
		GroupShape4 result = new GroupShape4(null);
		float num = pageRect.Width;
		float num2 = pageRect.Height;
		float num3 = 0.001f;
		// Grid indexes count from the page's own origin. For example, page X=0 width 100 with
		// region X=150 Right=420 gives first column 1 and end 5, so four columns land at x 100,
		// 200, 300 and 400.
		int num4 = (int)global::System.Math.Floor((double)((region.X - pageRect.X) / num));
		// Subtracting 0.001 means a right edge less than 0.001 past a tile boundary, such as
		// 400.0005, does not start another column.
		int num5 = (int)global::System.Math.Ceiling((double)((region.Right - pageRect.X - num3) / num));
		int num6 = (int)global::System.Math.Floor((double)((region.Y - pageRect.Y) / num2));
		int num7 = (int)global::System.Math.Ceiling((double)((region.Bottom - pageRect.Y - num3) / num2));
		// There is at least one row and one column, even for an empty or inverted region.
		int num8 = global::System.Math.Max(1, num5 - num4);
		int num9 = global::System.Math.Max(1, num7 - num6);
		for (int i = 0; i < num9; i++)
		{
			for (int j = 0; j < num8; j++)
			{
				// Each cell gets its own clone, so translating it leaves the shared template
				// untouched.
				GroupShape4 pages = (GroupShape4)background.bwoz(true, null);
				float num10 = pageRect.X + (float)(num4 + j) * num;
				float num11 = pageRect.Y + (float)(num6 + i) * num2;
				float dx = num10 - pageRect.X;
				float dy = num11 - pageRect.Y;
				AffineMatrix matrix = new AffineMatrix();
				matrix.Translate(dx, dy, MatrixOrder.Append);
				pages.Transform(matrix);
				result.bwow(pages);
			}
		}
		return result;
	}
}
