/// <summary>
/// Turns a packed 1-bit image into filled rectangles on a page path. Bits are read most-significant
/// first at bit index y * image.c() + x. Consecutive set pixels in a row form a Run, which is
/// flushed on the first clear pixel or at the row's end. Each run becomes a closed rectangle one
/// scale unit tall, running from (StartX + image.n()) * scale to (EndX + 1 + image.n()) * scale,
/// with its top at (image.B() - Row) * scale. For example, a row 00111000 yields one run covering x
/// = 2 to 4. Run.Empty uses -1 as its sentinel.
/// </summary>
internal sealed class BitmapTracer
{
	public BitmapTracer(PageCanvas canvas, double scale)
	{
		this.page = canvas;
		this.scale = scale;
	}

	public void TraceBitmap(WY.BitImage image)
	{
		BitmapTracer.Run run = BitmapTracer.Run.Empty;
		for (int y = 0; y < image.t(); y++)
		{
			for (int x = 0; x < image.c(); x++)
			{
				int bitIndex = y * image.c() + x;
				int byteIndex = (int)((double)bitIndex / 8.0);
				int bitOffset = bitIndex - byteIndex * 8;
				if ((((WY.RawBits)image).d()[byteIndex] & 1 << 7 - bitOffset) != 0)
				{
					if (run.IsEmpty())
					{
						run = new BitmapTracer.Run(x, y);
					}
					else
					{
						run.EndX++;
					}
				}
				else if (!run.IsEmpty())
				{
					this.AddRunRectangle(image, run);
					run = BitmapTracer.Run.Empty;
				}
			}
			if (!run.IsEmpty())
			{
				this.AddRunRectangle(image, run);
				run = BitmapTracer.Run.Empty;
			}
		}
	}

	private void AddRunRectangle(WY.BitImage image, BitmapTracer.Run run)
	{
		double left = (run.StartX + image.n()) * this.scale;
		double right = (run.EndX + image.n()) * this.scale;
		double top = (double)(image.t() - run.Row - (image.t() - image.B())) * this.scale;
		this.page.pfiFd().d().d(new MoveSegment(left, top));
		this.page.pfiFd().d().d(new LineSegment2(left, top + this.scale));
		this.page.pfiFd().d().d(new LineSegment2(right + this.scale, top + this.scale));
		this.page.pfiFd().d().d(new LineSegment2(right + this.scale, top));
		this.page.pfiFd().d().d(new ClosePathSegment(left, top));
	}

	private PageCanvas page;

	private double scale;

	private struct Run
	{
		public Run(int startX, int row)
		{
			this.StartX = startX;
			this.EndX = this.StartX;
			this.Row = row;
		}

		public bool IsEmpty()
		{
			return this.StartX == BitmapTracer.Run.Empty.StartX && this.Row == BitmapTracer.Run.Empty.Row;
		}

		public int StartX;

		public int EndX;

		public int Row;

		public static BitmapTracer.Run Empty = new BitmapTracer.Run(-1, -1);
	}
}
