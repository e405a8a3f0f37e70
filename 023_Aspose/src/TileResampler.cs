/// <summary>
/// Nearest-neighbour resampling of an int pixel array, tile by tile, with each filled tile passed
/// to the mapper from iyh(). Tile size comes from an allocated buffer, clipped at the area's edges.
/// The loop runs until the pixels written reach the area's width times height, and a collection
/// step follows.
/// </summary>
internal sealed class TileResampler : ResamplerBase
{
	public TileResampler(int x, int y, int width, int height, IRegionMapper observer, MemoryBudget color)
		: base(x, y, width, height, observer, color)
	{ }

	public override void ResampleTiles(ImageRegion gActiveArea, int[] source, Extent gSourceSizeParam, Extent gDestinationSize)
	{
		var area = d(gActiveArea);
		int i, j, rowOffset, xx, yy, xEnd, widthSteps, heightSteps, ww, hh, stride;
		// An empty area skips all work.
		if (area.c() > 0 && area.t() > 0)
		{
			double scaleX = d();
			double scaleY = v();
			int ix = area.n();
			int iy = area.B();
			var bs = AllocationFactory.Get(AllocationMode.Standard).VViFc<int>(area.c(), area.t());
			int total = 0;
			int wh = area.c() * area.t();
			int iw = gActiveArea.c();
			ww = bs.d();
			hh = bs.v();
			widthSteps = 0;
			heightSteps = 0;
			var master = iyh();
			stride = iyl();
			while (total < wh)
			{
				xEnd = ix + widthSteps + ww;
				// A tile passing area.b() shrinks by the overrun; width 100 with tile 64 at step
				// 64 gives ww 36.
				if (xEnd > area.b()) ww -= xEnd - area.b();
				var yEnd = iy + heightSteps + hh;
				if (yEnd > area.m()) hh -= yEnd - area.m();
				rowOffset = 0;
				for (j = 0; j < hh; j++)
				{
					for (i = 0; i < ww; i++)
					{
						// Sampling at pixel centers: scale 2 and destination x 3 give source x 7,
						// minus the active area's origin.
						xx = (int)(scaleX * (i + ix + widthSteps + 0.5)) - gActiveArea.n();
						yy = (int)(scaleY * (j + iy + heightSteps + 0.5)) - gActiveArea.B();
						bs.c()[i + rowOffset] = source[xx + (yy * iw)];
					}
					// Rows advance by the stride from iyl(), not by ww.
					rowOffset += stride;
				}

				var gSubArea = new ImageRegion(ix + widthSteps, iy + heightSteps, ww, hh);
				master.MapRegion(gSubArea, bs.c(), gSubArea.GetLocation(), new Extent(gSubArea.b(), gSubArea.m()));
				total += ww * hh;

				// Tall tiles step down; single-row tiles step right, wrapping at the area width.
				if (hh > 1) heightSteps += hh;
				else
				{
					widthSteps += ww;
					if (widthSteps >= area.c())
					{
						widthSteps = 0;
						heightSteps++;
						ww = bs.d();
					}
				}
			}
			iyj().CollectIfUsed();
		}
	}
}
