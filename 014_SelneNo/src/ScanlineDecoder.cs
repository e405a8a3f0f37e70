/*
 * Shrinks an ARGB image row by row through box averaging. Process stores incoming rows in the row
 * store. ProcessRegion then reads the row store's per-column and per-row counts, averages each
 * block of source pixels taken from a lazily created tile reader, and emits each finished output
 * row to the loader. The row store also carries the state that GetState and SetState save and
 * restore.
 */
using SelneNo;
using System;
using System.Linq;

sealed class ScanlineDecoder : ResampleFilter, IStateful
{
	private readonly IPartialArgb32PixelLoader loader;
	private readonly int bottom;
	private readonly int right;
	private readonly int left;
	private readonly int top;
	private RasterTileReader tileReader;
	private PixelRowStore<int> rowStore;

	public ScanlineDecoder(int left, int top, int right, int bottom, IPartialArgb32PixelLoader loader, MemoryTracker memoryTracker) : base(left, top, right, bottom, loader, memoryTracker)
	{
		this.left = left;
		this.top = top;
		this.right = right;
		this.bottom = bottom;
		this.loader = loader;
		this.rowStore = new PixelRowStore<int>(left, top, right, bottom, this.GetInverseScaleX(), this.GetInverseScaleY(), loader);
	}

	public void ProcessRegion(Rectangle rectangle, RasterImage image)
	{
		int width = rectangle.Width;
		int bottom = rectangle.Bottom;
		int top = rectangle.Top;
		var m = this.rowStore.GetColumnCounts();
		var dy = this.rowStore.GetRowEntries();
		var yp = this.FindStartRow(top);
		// Sized by the right bound but written up to the region width, so the width must not
		// exceed right.
		var resultRow = new int[this.right];
		if (this.tileReader == null)
		{
			var bytesLimit = image.GetMemoryTracker().GetLimitBytes();
			// Bytes for the region's source rows, four per pixel: a width of 100, height of 50 and
			// vertical scale of 2 give 10000, which a limit of 4096 lowers to 4096.
			var dataSize = (int)Math.Ceiling(image.Width * 4 * rectangle.Height / this.GetScaleY());
			if (bytesLimit > 0)
			{
				dataSize = (int)Math.Min(bytesLimit, (long)dataSize);
			}
			this.tileReader = new RasterTileReader(image, dataSize);
		}

		var prvRow = -1;
		long prvIndex = 0;
		var sourceContainer = this.tileReader;
		int[] source = null;
		var lp = this.loader;
		for (int y = yp; y < bottom; y++)
		{
			// Past the last row entry, the last computed row is emitted once for this row and
			// decoding stops.
			if (dy.Length <= y)
			{
				lp.Process(new Rectangle(0, y, width, 1), resultRow, new Point(0, y), new Point(width, y + 1));
				return;
			}

			var hRepeat = dy[y].GetCount();
			// A requested top row with no source rows still takes one, so it always gets fresh
			// pixels.
			hRepeat = hRepeat == 0 && y == top ? 1 : hRepeat;
			var sx = 0;
			var count = 0;
			for (var px = 0; px < width; px++)
			{
				var vRepeat = m[px];
				var a = 0;
				var r = 0;
				var g = 0;
				var b = 0;
				var gy = dy[y].GetSourceRow();
				var tc = 0;
				for (var lineInd = 1; lineInd <= hRepeat; lineInd++)
				{
					// Row offset and buffer are fetched only when the source row changes, and rows
					// past the image bottom are clamped to the last row.
					if (gy != prvRow)
					{
						if (gy >= image.Height)
						{
							gy = image.Height - 1;
						}
						prvRow = gy;
						prvIndex = sourceContainer.GetRowOffset(prvRow);
						source = sourceContainer.PixelBuffer();
					}

					var index = prvIndex + sx;
					for (int rp = 1; rp <= vRepeat; rp++)
					{
						var argb = source[index];
						var alpha = (argb >> 24) & 0xff;
						// Fully transparent pixels add nothing to colour and are counted so they
						// can be left out of the colour divisor.
						if (alpha == 0)
						{
							tc++;
						}

						a += (byte)alpha;
						if (alpha > 0)
						{
							r += (byte)(argb >> 16);
							g += (byte)(argb >> 8);
							b += (byte)argb;
						}

						index++;
					}

					gy++;
				}

				if (hRepeat > 0 && vRepeat > 0)
				{
					var size = vRepeat * hRepeat;
					byte alpha = (byte)(a / size);
					// Alpha is averaged over the whole block, colour only over visible pixels: in
					// a 2x2 block with one transparent pixel and three with alpha 255 and red 200,
					// alpha is 765/4 = 191 and red is 600/3 = 200. An all-transparent block keeps
					// its full divisor, so its colour is 0.
					if (tc > 0 && tc < size)
					{
						size -= tc;
					}

					byte rr = (byte)(r / size);
					byte gg = (byte)(g / size);
					byte bb = (byte)(b / size);
					resultRow[count] = (alpha << 24) | (rr << 16) | (gg << 8) | bb;
				}
				else
					if (vRepeat <= 0 && count > 0)
				{
					resultRow[count] = resultRow[count - 1];
				}

				sx += vRepeat;
				count++;
			}

			// Rows before top are computed only to seed resultRow and are not emitted.
			if (y >= top)
			{
				lp.Process(new Rectangle(0, y, width, 1), resultRow, new Point(0, y), new Point(width, y + 1));
			}
		}
	}

	public override void Process(Rectangle rectangle, int[] result, Point startPoint, Point endPoint)
	{
		this.rowStore.Store(rectangle, result);
		this.GetContext().Collect();
	}

	private int FindStartRow(int value)
	{
		// Steps back from the given row to the nearest earlier row with source data, stopping at
		// 0, so rows without data can reuse its values.
		if (this.rowStore.GetRowEntries().Length > value)
		{
			while (value > 0 && this.rowStore.GetRowEntries()[value].GetCount() == 0)
			{
				value--;
			}
		}

		return value;
	}

	/// <inheritdoc />
	public object GetState()
	{
		return this.rowStore.GetState();
	}

	/// <inheritdoc />
	public void SetState(object factory)
	{
		this.rowStore.SetState(factory);
	}
}
