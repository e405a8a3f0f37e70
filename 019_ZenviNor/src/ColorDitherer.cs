/// <summary>
/// Applies a per-channel minimum or maximum filter to an ARGB image over a rectangular window
/// reaching radiusX pixels left and right and radiusY pixels up and down, clipped at the image
/// edges. Configure sets the radii, the window sizes and the direction in fields that every pass
/// reads. Process first runs a horizontal pass from src into dst, then a vertical pass that reads
/// and rewrites dst column by column, so both passes together give the two-dimensional extreme.
/// Rows with width &lt;= 2*radiusX go to FilterRowsNarrow, and columns with height &lt;= 2*radiusY
/// go to FilterColumnsShort. Each channel keeps its current extreme and the buffer index holding
/// it, and rescans only when that entry leaves the window.
/// </summary>
internal sealed class ColorDitherer
{
	/// <summary>
	/// Horizontal half-width. Each output pixel looks at radiusX pixels on each side. Only
	/// Configure sets it, so it stays 0 until Configure succeeds.
	/// </summary>
	private int radiusX;

	private int radiusY;

	/// <summary>
	/// True keeps the largest channel value in each window; false keeps the smallest. IsPreferred
	/// turns this into the comparison used everywhere.
	/// </summary>
	private bool maximum;

	/// <summary>
	/// Horizontal ring-buffer size, 2*radiusX+1. Process fills it in if it is still 0.
	/// </summary>
	private int windowWidth;

	private int windowHeight;

	/// <summary>
	/// Rescans color[i+2..j-1] and updates maxColor and maxColorIndex whenever a value is
	/// preferred. The caller seeds both with entry i+1, so the scan covers the window left after
	/// index i drops out. newColor is only scratch.
	/// </summary>
	private void ScanForward(int i, int j, ref int newColor, int[] color, ref int maxColor, ref int maxColorIndex)
	{
		for (int k = i + 2; k < j; k++)
		{
			newColor = color[k];
			if (IsPreferred(newColor, maxColor, maximum))
			{
				maxColor = newColor;
				maxColorIndex = k;
			}
		}
	}

	/// <summary>
	/// Walks len-1 entries of a ring buffer of size cnt, starting at k and wrapping with modulo,
	/// and updates the extreme and its slot. The caller seeds maxA with the newest entry, which
	/// this walk does not visit. On return k points one past the last slot read.
	/// </summary>
	private void ScanWrapped(int len, ref int newA, ref int[] a, ref int k, ref int maxA, ref int maxIndex, int cnt)
	{
		for (int i = 1; i < len; i++)
		{
			newA = a[k];
			if (IsPreferred(newA, maxA, maximum))
			{
				maxA = newA;
				maxIndex = k;
			}
			k = (k + 1) % cnt;
		}
	}

	/// <summary>
	/// Says whether candidate i should replace current j. In maximum mode that means i &gt;= j,
	/// otherwise i &lt;= j. Equal values always return true, so the tracked index moves to the
	/// newest equal entry, which stays in the window longer. For example, i=5 and j=5 gives true in
	/// both modes, while i=3 and j=5 gives false for maximum and true for minimum.
	/// </summary>
	private static bool IsPreferred(int i, int j, bool isMaximum)
	{
		if (i > j)
		{
			return isMaximum;
		}
		return i >= j || !isMaximum;
	}

	/// <summary>
	/// Horizontal pass for rows no wider than 2*radiusX, read from src and written to dst. Because
	/// the row is this short, the whole row is buffered by pixel position and no ring buffer is
	/// needed.
	/// </summary>
	private void FilterRowsNarrow(RasterImage3 src, RasterImage3 dst)
	{
		int width = src.GetWidth();
		int height = src.GetHeight();
		int alpha = 0;
		int red = 0;
		int green = 0;
		int blue = 0;
		// When width <= radiusX, every pixel's window reaches both ends of the row. One extreme
		// per row then fills the entire row.
		if (width <= radiusX)
		{
			int y = 0;
			while (y < height)
			{
				int srcIndex = y * src.GetWidth();
				int dstIndex = y * dst.GetWidth();
				int col = PixelGridHelper.ToHexValue(PixelGridHelper.GetPixel(src, srcIndex++));
				// Alpha uses an unsigned shift so a set top bit does not yield a negative number.
				// The other channels are masked in place, for example 0x80FF2010 gives alpha 128,
				// red 0xFF0000, green 0x2000 and blue 0x10. The masked forms compare in the same
				// order as the bytes.
				int maxA = (int)((uint)col >> 24);
				int maxR = col & 0xFF0000;
				int maxG = col & 0xFF00;
				int maxB = col & 0xFF;
				for (int x = 1; x < width; x++)
				{
					int col2 = PixelGridHelper.ToHexValue(PixelGridHelper.GetPixel(src, srcIndex++));
					alpha = (int)((uint)col2 >> 24);
					red = col2 & 0xFF0000;
					green = col2 & 0xFF00;
					blue = col2 & 0xFF;
					if (ColorDitherer.IsPreferred(alpha, maxA, maximum))
					{
						maxA = alpha;
					}
					if (ColorDitherer.IsPreferred(red, maxR, maximum))
					{
						maxR = red;
					}
					if (ColorDitherer.IsPreferred(green, maxG, maximum))
					{
						maxG = green;
					}
					if (ColorDitherer.IsPreferred(blue, maxB, maximum))
					{
						maxB = blue;
					}
				}
				for (int x = 0; x < width; x++)
				{
					PixelGridHelper.SetPixel(ref dst, dstIndex++, Color2.FromArgb((byte)maxA, (byte)(maxR >> 16), (byte)(maxG >> 8), (byte)maxB));
				}
				y++;
			}
			return;
		}
		// These arrays are indexed directly by pixel x within the current row and are reused for
		// every row.
		int[] alphas = new int[width];
		int[] reds = new int[width];
		int[] greens = new int[width];
		int[] blues = new int[width];
		for (int y = 0; y < height; y++)
		{
			int srcIndex = y * src.GetWidth();
			int dstIndex = y * dst.GetWidth();
			int alphaIndex = 0;
			int redIndex = 0;
			int greenIndex = 0;
			int blueIndex = 0;
			int start = 0;
			int col3 = PixelGridHelper.ToHexValue(PixelGridHelper.GetPixel(src, srcIndex++));
			int maxA2 = (int)((uint)col3 >> 24);
			int maxR2 = col3 & 0xFF0000;
			int maxG2 = col3 & 0xFF00;
			int maxB2 = col3 & 0xFF;
			alphas[0] = maxA2;
			reds[0] = maxR2;
			greens[0] = maxG2;
			blues[0] = maxB2;
			// Seeds the window for pixel 0 with pixels 0..radiusX, and records where each
			// channel's extreme sits.
			for (int x = 1; x <= radiusX; x++)
			{
				int col4 = PixelGridHelper.ToHexValue(PixelGridHelper.GetPixel(src, srcIndex++));
				alpha = (int)((uint)col4 >> 24);
				red = col4 & 0xFF0000;
				green = col4 & 0xFF00;
				blue = col4 & 0xFF;
				alphas[x] = alpha;
				reds[x] = red;
				greens[x] = green;
				blues[x] = blue;
				if (ColorDitherer.IsPreferred(alpha, maxA2, maximum))
				{
					maxA2 = alpha;
					alphaIndex = x;
				}
				if (ColorDitherer.IsPreferred(red, maxR2, maximum))
				{
					maxR2 = red;
					redIndex = x;
				}
				if (ColorDitherer.IsPreferred(green, maxG2, maximum))
				{
					maxG2 = green;
					greenIndex = x;
				}
				if (ColorDitherer.IsPreferred(blue, maxB2, maximum))
				{
					maxB2 = blue;
					blueIndex = x;
				}
			}
			PixelGridHelper.SetPixel(ref dst, dstIndex++, Color2.FromArgb((byte)maxA2, (byte)(maxR2 >> 16), (byte)(maxG2 >> 8), (byte)maxB2));
			// Growing phase. Output x gains pixel x+radiusX while its left edge stays clamped at
			// 0, so nothing leaves the window. The extreme is reloaded from the buffer and
			// compared only with the new value.
			for (int x = 1; x <= width - radiusX - 1; x++)
			{
				int col5 = PixelGridHelper.ToHexValue(PixelGridHelper.GetPixel(src, srcIndex++));
				maxA2 = alphas[alphaIndex];
				alpha = (int)((uint)col5 >> 24);
				alphas[x + radiusX] = alpha;
				if (ColorDitherer.IsPreferred(alpha, maxA2, maximum))
				{
					maxA2 = alpha;
					alphaIndex = x + radiusX;
				}
				maxR2 = reds[redIndex];
				red = col5 & 0xFF0000;
				reds[x + radiusX] = red;
				if (ColorDitherer.IsPreferred(red, maxR2, maximum))
				{
					maxR2 = red;
					redIndex = x + radiusX;
				}
				maxG2 = greens[greenIndex];
				green = col5 & 0xFF00;
				greens[x + radiusX] = green;
				if (ColorDitherer.IsPreferred(green, maxG2, maximum))
				{
					maxG2 = green;
					greenIndex = x + radiusX;
				}
				maxB2 = blues[blueIndex];
				blue = col5 & 0xFF;
				blues[x + radiusX] = blue;
				if (ColorDitherer.IsPreferred(blue, maxB2, maximum))
				{
					maxB2 = blue;
					blueIndex = x + radiusX;
				}
				PixelGridHelper.SetPixel(ref dst, dstIndex++, Color2.FromArgb((byte)maxA2, (byte)(maxR2 >> 16), (byte)(maxG2 >> 8), (byte)maxB2));
			}
			// Pixels width-radiusX..radiusX have windows covering the whole row, so each copies
			// the previous output. Since width <= 2*radiusX, this range is never empty. For
			// example, with width 5 and radiusX 3, pixels 2 and 3 copy pixel 1.
			for (int x = width - radiusX; x <= radiusX; x++)
			{
				PixelGridHelper.SetPixel(ref dst, dstIndex, PixelGridHelper.GetPixel(dst, dstIndex - 1));
				dstIndex++;
			}
			// Shrinking phase. Pixel start = x-radiusX-1 leaves the window. Only if a channel's
			// index points at it is the rest of the row rescanned, seeded with start+1; otherwise
			// the kept extreme is still inside the window.
			for (int x = radiusX + 1; x < width; x++)
			{
				if (alphaIndex == start)
				{
					maxA2 = alphas[start + 1];
					alphaIndex = start + 1;
					ScanForward(start, width, ref alpha, alphas, ref maxA2, ref alphaIndex);
				}
				else
				{
					maxA2 = alphas[alphaIndex];
				}
				if (redIndex == start)
				{
					maxR2 = reds[start + 1];
					redIndex = start + 1;
					ScanForward(start, width, ref red, reds, ref maxR2, ref redIndex);
				}
				else
				{
					maxR2 = reds[redIndex];
				}
				if (greenIndex == start)
				{
					maxG2 = greens[start + 1];
					greenIndex = start + 1;
					ScanForward(start, width, ref green, greens, ref maxG2, ref greenIndex);
				}
				else
				{
					maxG2 = greens[greenIndex];
				}
				if (blueIndex == start)
				{
					maxB2 = blues[start + 1];
					blueIndex = start + 1;
					ScanForward(start, width, ref blue, blues, ref maxB2, ref blueIndex);
				}
				else
				{
					maxB2 = blues[blueIndex];
				}
				start++;
				PixelGridHelper.SetPixel(ref dst, dstIndex++, Color2.FromArgb((byte)maxA2, (byte)(maxR2 >> 16), (byte)(maxG2 >> 8), (byte)maxB2));
			}
		}
	}

	/// <summary>
	/// Vertical counterpart of FilterRowsNarrow for columns no taller than 2*radiusY. It reads and
	/// writes dst in place, so it filters the horizontal result.
	/// </summary>
	private void FilterColumnsShort(RasterImage3 src, RasterImage3 dst)
	{
		int width = src.GetWidth();
		int height = src.GetHeight();
		int offset = 0;
		int stride = dst.GetWidth();
		int alpha = 0;
		int red = 0;
		int green = 0;
		int blue = 0;
		// Every window covers the whole column here. The column is read completely before any
		// pixel of it is written.
		if (height <= radiusY)
		{
			for (int x = 0; x < width; x++)
			{
				int dstIndex = offset + x;
				int srcIndex = offset + x;
				int col = PixelGridHelper.ToHexValue(PixelGridHelper.GetPixel(dst, srcIndex));
				srcIndex += stride;
				int maxA = (int)((uint)col >> 24);
				int maxR = col & 0xFF0000;
				int maxG = col & 0xFF00;
				int maxB = col & 0xFF;
				for (int y = 1; y < height; y++)
				{
					int col2 = PixelGridHelper.ToHexValue(PixelGridHelper.GetPixel(dst, srcIndex));
					srcIndex += stride;
					alpha = (int)((uint)col2 >> 24);
					red = col2 & 0xFF0000;
					green = col2 & 0xFF00;
					blue = col2 & 0xFF;
					if (ColorDitherer.IsPreferred(alpha, maxA, maximum))
					{
						maxA = alpha;
					}
					if (ColorDitherer.IsPreferred(red, maxR, maximum))
					{
						maxR = red;
					}
					if (ColorDitherer.IsPreferred(green, maxG, maximum))
					{
						maxG = green;
					}
					if (ColorDitherer.IsPreferred(blue, maxB, maximum))
					{
						maxB = blue;
					}
				}
				for (int y = 0; y < height; y++)
				{
					PixelGridHelper.SetPixel(ref dst, dstIndex, Color2.FromArgb((byte)maxA, (byte)(maxR >> 16), (byte)(maxG >> 8), (byte)maxB));
					dstIndex += dst.GetWidth();
				}
			}
			return;
		}
		int[] alphas = new int[height];
		int[] reds = new int[height];
		int[] greens = new int[height];
		int[] blues = new int[height];
		// Each column reads rows ahead of the row it writes, so a row is always buffered before it
		// is overwritten. The buffers therefore hold only horizontal-pass values.
		for (int x = 0; x < width; x++)
		{
			int dstIndex = offset + x;
			int srcIndex = offset + x;
			int alphaIndex = 0;
			int redIndex = 0;
			int greenIndex = 0;
			int blueIndex = 0;
			int start = 0;
			int col3 = PixelGridHelper.ToHexValue(PixelGridHelper.GetPixel(dst, srcIndex));
			srcIndex += stride;
			int maxA2 = (int)((uint)col3 >> 24);
			int maxR2 = col3 & 0xFF0000;
			int maxG2 = col3 & 0xFF00;
			int maxB2 = col3 & 0xFF;
			alphas[0] = maxA2;
			reds[0] = maxR2;
			greens[0] = maxG2;
			blues[0] = maxB2;
			for (int y = 1; y <= radiusY; y++)
			{
				int col4 = PixelGridHelper.ToHexValue(PixelGridHelper.GetPixel(dst, srcIndex));
				srcIndex += stride;
				alpha = (int)((uint)col4 >> 24);
				red = col4 & 0xFF0000;
				green = col4 & 0xFF00;
				blue = col4 & 0xFF;
				alphas[y] = alpha;
				reds[y] = red;
				greens[y] = green;
				blues[y] = blue;
				if (ColorDitherer.IsPreferred(alpha, maxA2, maximum))
				{
					maxA2 = alpha;
					alphaIndex = y;
				}
				if (ColorDitherer.IsPreferred(red, maxR2, maximum))
				{
					maxR2 = red;
					redIndex = y;
				}
				if (ColorDitherer.IsPreferred(green, maxG2, maximum))
				{
					maxG2 = green;
					greenIndex = y;
				}
				if (ColorDitherer.IsPreferred(blue, maxB2, maximum))
				{
					maxB2 = blue;
					blueIndex = y;
				}
			}
			PixelGridHelper.SetPixel(ref dst, dstIndex, Color2.FromArgb((byte)maxA2, (byte)(maxR2 >> 16), (byte)(maxG2 >> 8), (byte)maxB2));
			dstIndex += stride;
			for (int y = 1; y <= height - radiusY - 1; y++)
			{
				int col5 = PixelGridHelper.ToHexValue(PixelGridHelper.GetPixel(dst, srcIndex));
				srcIndex += stride;
				maxA2 = alphas[alphaIndex];
				alpha = (int)((uint)col5 >> 24);
				alphas[y + radiusY] = alpha;
				if (ColorDitherer.IsPreferred(alpha, maxA2, maximum))
				{
					maxA2 = alpha;
					alphaIndex = y + radiusY;
				}
				maxR2 = reds[redIndex];
				red = col5 & 0xFF0000;
				reds[y + radiusY] = red;
				if (ColorDitherer.IsPreferred(red, maxR2, maximum))
				{
					maxR2 = red;
					redIndex = y + radiusY;
				}
				maxG2 = greens[greenIndex];
				green = col5 & 0xFF00;
				greens[y + radiusY] = green;
				if (ColorDitherer.IsPreferred(green, maxG2, maximum))
				{
					maxG2 = green;
					greenIndex = y + radiusY;
				}
				maxB2 = blues[blueIndex];
				blue = col5 & 0xFF;
				blues[y + radiusY] = blue;
				if (ColorDitherer.IsPreferred(blue, maxB2, maximum))
				{
					maxB2 = blue;
					blueIndex = y + radiusY;
				}
				PixelGridHelper.SetPixel(ref dst, dstIndex, Color2.FromArgb((byte)maxA2, (byte)(maxR2 >> 16), (byte)(maxG2 >> 8), (byte)maxB2));
				dstIndex += stride;
			}
			// These rows' windows span the whole column, so each copies the row above it.
			for (int y = height - radiusY; y <= radiusY; y++)
			{
				PixelGridHelper.SetPixel(ref dst, dstIndex, PixelGridHelper.GetPixel(dst, dstIndex - dst.GetWidth()));
				dstIndex += stride;
			}
			// Shrinking phase. Row start leaves the window, and a rescan of start+1..height-1
			// happens only if a channel's extreme was stored there.
			for (int y = radiusY + 1; y < height; y++)
			{
				if (alphaIndex == start)
				{
					maxA2 = alphas[start + 1];
					alphaIndex = start + 1;
					ScanForward(start, height, ref alpha, alphas, ref maxA2, ref alphaIndex);
				}
				else
				{
					maxA2 = alphas[alphaIndex];
				}
				if (redIndex == start)
				{
					maxR2 = reds[start + 1];
					redIndex = start + 1;
					ScanForward(start, height, ref red, reds, ref maxR2, ref redIndex);
				}
				else
				{
					maxR2 = reds[redIndex];
				}
				if (greenIndex == start)
				{
					maxG2 = greens[start + 1];
					greenIndex = start + 1;
					ScanForward(start, height, ref green, greens, ref maxG2, ref greenIndex);
				}
				else
				{
					maxG2 = greens[greenIndex];
				}
				if (blueIndex == start)
				{
					maxB2 = blues[start + 1];
					blueIndex = start + 1;
					ScanForward(start, height, ref blue, blues, ref maxB2, ref blueIndex);
				}
				else
				{
					maxB2 = blues[blueIndex];
				}
				start++;
				PixelGridHelper.SetPixel(ref dst, dstIndex, Color2.FromArgb((byte)maxA2, (byte)(maxR2 >> 16), (byte)(maxG2 >> 8), (byte)maxB2));
				dstIndex += dst.GetWidth();
			}
		}
	}

	/// <summary>
	/// Both radii must be positive. Otherwise the call changes nothing, and earlier settings (or
	/// zeros) remain.
	/// </summary>
	public void Configure(int rx, int ry, bool useMaximum)
	{
		if (rx > 0 && ry > 0)
		{
			radiusX = rx;
			radiusY = ry;
			windowWidth = 2 * rx + 1;
			windowHeight = 2 * ry + 1;
			maximum = useMaximum;
		}
	}

	/// <summary>
	/// Returns a rectangle at the origin covering the whole image, matching the area Process
	/// filters.
	/// </summary>
	public IntRectangle GetBounds(Canvas2 texture)
	{
		return new IntRectangle(0, 0, texture.GetWidth(), texture.GetHeight());
	}

	public IntRectangle GetBounds(RasterImage3 graphPath)
	{
		return new IntRectangle(0, 0, graphPath.GetWidth(), graphPath.GetHeight());
	}

	/// <summary>
	/// Runs the horizontal pass into dst before the vertical pass, which reads dst, so the two
	/// passes must stay in this order. Indices use src's width and height for both images, so dst
	/// is addressed as if it is at least that large. Returns dst.
	/// </summary>
	public RasterImage3 Process(RasterImage3 src, RasterImage3 dst)
	{
		int srcOffset = 0;
		int dstOffset = 0;
		int width = 0;
		int height = 0;
		int alpha = 0;
		int red = 0;
		int green = 0;
		int blue = 0;
		int[] rowAlphas = null;
		int[] rowReds = null;
		int[] rowGreens = null;
		int[] rowBlues = null;
		int[] columnAlphas = null;
		int[] columnReds = null;
		int[] columnGreens = null;
		int[] columnBlues = null;
		int dstStride = 0;
		int dstIndex = 0;
		width = src.GetWidth();
		height = src.GetHeight();
		int srcStride = src.GetWidth();
		dstStride = dst.GetWidth();
		// A zero window means Configure never took effect. The window then becomes one pixel,
		// as the radii stay at 0.
		if (windowWidth == 0)
		{
			windowWidth = 2 * radiusX + 1;
		}
		if (windowHeight == 0)
		{
			windowHeight = 2 * radiusY + 1;
		}
		alpha = 0;
		red = 0;
		green = 0;
		blue = 0;
		// Width <= 2*radiusX means width < windowWidth. A ring buffer of that size would never
		// fill, so the narrow routine handles the row.
		if (width <= 2 * radiusX)
		{
			FilterRowsNarrow(src, dst);
		}
		else
		{
			// These ring buffers are allocated once per call and reused for every row. The index
			// and slot state is reset at the start of each row.
			rowAlphas = new int[windowWidth];
			rowReds = new int[windowWidth];
			rowGreens = new int[windowWidth];
			rowBlues = new int[windowWidth];
			for (int i = 0; i < height; i++)
			{
				int srcIndex = srcOffset + i * srcStride;
				dstIndex = dstOffset + i * dstStride;
				int alphaIndex = 0;
				int redIndex = 0;
				int greenIndex = 0;
				int blueIndex = 0;
				// The ring position written next. Once the buffer is full, it holds the oldest
				// pixel, which is the one about to leave the window.
				int slot = 0;
				int col = PixelGridHelper.ToHexValue(PixelGridHelper.GetPixel(src, srcIndex++));
				int maxA = (int)((uint)col >> 24);
				int maxR = col & 0xFF0000;
				int maxG = col & 0xFF00;
				int maxB = col & 0xFF;
				rowAlphas[0] = maxA;
				rowReds[0] = maxR;
				rowGreens[0] = maxG;
				rowBlues[0] = maxB;
				// Fills slots 0..radiusX with pixels 0..radiusX, which is the window of output
				// pixel 0.
				for (int j = 1; j <= radiusX; j++)
				{
					int col2 = PixelGridHelper.ToHexValue(PixelGridHelper.GetPixel(src, srcIndex++));
					alpha = (int)((uint)col2 >> 24);
					red = col2 & 0xFF0000;
					green = col2 & 0xFF00;
					blue = col2 & 0xFF;
					rowAlphas[j] = alpha;
					rowReds[j] = red;
					rowGreens[j] = green;
					rowBlues[j] = blue;
					if (IsPreferred(alpha, maxA, maximum))
					{
						maxA = alpha;
						alphaIndex = j;
					}
					if (IsPreferred(red, maxR, maximum))
					{
						maxR = red;
						redIndex = j;
					}
					if (IsPreferred(green, maxG, maximum))
					{
						maxG = green;
						greenIndex = j;
					}
					if (IsPreferred(blue, maxB, maximum))
					{
						maxB = blue;
						blueIndex = j;
					}
				}
				PixelGridHelper.SetPixel(ref dst, dstIndex++, Color2.FromArgb(maxA, maxR >> 16, maxG >> 8, maxB));
				// Growing phase for outputs 1..radiusX. Pixel k+radiusX goes into slot k+radiusX
				// and nothing leaves, so only the new value is compared with the reloaded extreme.
				for (int k = 1; k <= radiusX; k++)
				{
					int col3 = PixelGridHelper.ToHexValue(PixelGridHelper.GetPixel(src, srcIndex++));
					maxA = rowAlphas[alphaIndex];
					alpha = (int)((uint)col3 >> 24);
					rowAlphas[k + radiusX] = alpha;
					if (IsPreferred(alpha, maxA, maximum))
					{
						maxA = alpha;
						alphaIndex = k + radiusX;
					}
					maxR = rowReds[redIndex];
					red = col3 & 0xFF0000;
					rowReds[k + radiusX] = red;
					if (IsPreferred(red, maxR, maximum))
					{
						maxR = red;
						redIndex = k + radiusX;
					}
					maxG = rowGreens[greenIndex];
					green = col3 & 0xFF00;
					rowGreens[k + radiusX] = green;
					if (IsPreferred(green, maxG, maximum))
					{
						maxG = green;
						greenIndex = k + radiusX;
					}
					maxB = rowBlues[blueIndex];
					blue = col3 & 0xFF;
					rowBlues[k + radiusX] = blue;
					if (IsPreferred(blue, maxB, maximum))
					{
						maxB = blue;
						blueIndex = k + radiusX;
					}
					PixelGridHelper.SetPixel(ref dst, dstIndex++, Color2.FromArgb((byte)maxA, (byte)(maxR >> 16), (byte)(maxG >> 8), (byte)maxB));
				}
				// Steady phase. Pixel l+radiusX overwrites the slot of pixel l-radiusX-1, and that
				// slot is written before the check. If the tracked index was that slot, the whole
				// ring is rescanned; otherwise only the new value is compared. For example, with
				// radiusX=1 and width=5, l=2 puts pixel 3 into slot 0 and evicts pixel 0.
				for (int l = radiusX + 1; l <= width - 1 - radiusX; l++)
				{
					int col4 = PixelGridHelper.ToHexValue(PixelGridHelper.GetPixel(src, srcIndex++));
					alpha = (int)((uint)col4 >> 24);
					red = col4 & 0xFF0000;
					green = col4 & 0xFF00;
					blue = col4 & 0xFF;
					rowAlphas[slot] = alpha;
					rowReds[slot] = red;
					rowGreens[slot] = green;
					rowBlues[slot] = blue;
					if (alphaIndex == slot)
					{
						maxA = rowAlphas[0];
						alphaIndex = 0;
						for (int m = 1; m < windowWidth; m++)
						{
							alpha = rowAlphas[m];
							if (IsPreferred(alpha, maxA, maximum))
							{
								maxA = alpha;
								alphaIndex = m;
							}
						}
					}
					else
					{
						maxA = rowAlphas[alphaIndex];
						if (IsPreferred(alpha, maxA, maximum))
						{
							maxA = alpha;
							alphaIndex = slot;
						}
					}
					if (redIndex == slot)
					{
						maxR = rowReds[0];
						redIndex = 0;
						for (int n = 1; n < windowWidth; n++)
						{
							red = rowReds[n];
							if (IsPreferred(red, maxR, maximum))
							{
								maxR = red;
								redIndex = n;
							}
						}
					}
					else
					{
						maxR = rowReds[redIndex];
						if (IsPreferred(red, maxR, maximum))
						{
							maxR = red;
							redIndex = slot;
						}
					}
					if (greenIndex == slot)
					{
						maxG = rowGreens[0];
						greenIndex = 0;
						for (int p = 1; p < windowWidth; p++)
						{
							green = rowGreens[p];
							if (IsPreferred(green, maxG, maximum))
							{
								maxG = green;
								greenIndex = p;
							}
						}
					}
					else
					{
						maxG = rowGreens[greenIndex];
						if (IsPreferred(green, maxG, maximum))
						{
							maxG = green;
							greenIndex = slot;
						}
					}
					if (blueIndex == slot)
					{
						maxB = rowBlues[0];
						blueIndex = 0;
						for (int q = 1; q < windowWidth; q++)
						{
							blue = rowBlues[q];
							if (IsPreferred(blue, maxB, maximum))
							{
								maxB = blue;
								blueIndex = q;
							}
						}
					}
					else
					{
						maxB = rowBlues[blueIndex];
						if (IsPreferred(blue, maxB, maximum))
						{
							maxB = blue;
							blueIndex = slot;
						}
					}
					PixelGridHelper.SetPixel(ref dst, dstIndex++, Color2.FromArgb((byte)maxA, (byte)(maxR >> 16), (byte)(maxG >> 8), (byte)maxB));
					slot = (slot + 1) % windowWidth;
				}
				// lastSlot holds the newest pixel, width-1, which stays in every tail window.
				// remaining is the number of pixels in the window of the current tail output,
				// starting at 2*radiusX.
				int lastSlot = ((slot != 0) ? (slot - 1) : (windowWidth - 1));
				int remaining = windowWidth - 1;
				// Tail phase. No pixels are read, and the window loses its oldest entry at each
				// step. Only if the extreme sat in the leaving slot is it rebuilt: seeded with the
				// newest value, with ScanWrapped covering slot+1 up to lastSlot-1. For example,
				// with radiusX=1 and width=5, at x=4 slot 2 (pixel 2) leaves, lastSlot is 1 (pixel
				// 4), remaining is 2, and the scan visits slot 0 (pixel 3).
				for (int x = width - radiusX; x < width; x++)
				{
					int nextSlot = (slot + 1) % windowWidth;
					if (alphaIndex == slot)
					{
						maxA = rowAlphas[lastSlot];
						int idx = nextSlot;
						ScanWrapped(remaining, ref alpha, ref rowAlphas, ref idx, ref maxA, ref alphaIndex, windowWidth);
					}
					if (redIndex == slot)
					{
						maxR = rowReds[lastSlot];
						int idx2 = nextSlot;
						ScanWrapped(remaining, ref red, ref rowReds, ref idx2, ref maxR, ref redIndex, windowWidth);
					}
					if (greenIndex == slot)
					{
						maxG = rowGreens[lastSlot];
						int idx3 = nextSlot;
						ScanWrapped(remaining, ref green, ref rowGreens, ref idx3, ref maxG, ref greenIndex, windowWidth);
					}
					if (blueIndex == slot)
					{
						maxB = rowBlues[lastSlot];
						int idx4 = nextSlot;
						ScanWrapped(remaining, ref blue, ref rowBlues, ref idx4, ref maxB, ref blueIndex, windowWidth);
					}
					PixelGridHelper.SetPixel(ref dst, dstIndex++, Color2.FromArgb((byte)maxA, (byte)(maxR >> 16), (byte)(maxG >> 8), (byte)maxB));
					slot = (slot + 1) % windowWidth;
					remaining--;
				}
			}
		}
		// The vertical pass works on dst, which now holds the horizontal result. Columns shorter
		// than windowHeight use the short routine.
		if (height <= 2 * radiusY)
		{
			FilterColumnsShort(src, dst);
		}
		else
		{
			columnAlphas = new int[windowHeight];
			columnReds = new int[windowHeight];
			columnGreens = new int[windowHeight];
			columnBlues = new int[windowHeight];
			for (int x = 0; x < width; x++)
			{
				// readIndex and writeIndex walk the same column of dst. Reads stay radiusY rows
				// ahead of writes, so each row's value is buffered before it is overwritten.
				int writeIndex = dstOffset + x;
				int readIndex = dstOffset + x;
				int alphaIndex = 0;
				int redIndex = 0;
				int greenIndex = 0;
				int blueIndex = 0;
				int slot = 0;
				int col5 = PixelGridHelper.ToHexValue(PixelGridHelper.GetPixel(dst, readIndex));
				readIndex += dstStride;
				int maxA = (int)((uint)col5 >> 24);
				int maxR = col5 & 0xFF0000;
				int maxG = col5 & 0xFF00;
				int maxB = col5 & 0xFF;
				columnAlphas[0] = maxA;
				columnReds[0] = maxR;
				columnGreens[0] = maxG;
				columnBlues[0] = maxB;
				for (int y = 1; y <= radiusY; y++)
				{
					int col6 = PixelGridHelper.ToHexValue(PixelGridHelper.GetPixel(dst, readIndex));
					readIndex += dstStride;
					alpha = (int)((uint)col6 >> 24);
					red = col6 & 0xFF0000;
					green = col6 & 0xFF00;
					blue = col6 & 0xFF;
					columnAlphas[y] = alpha;
					columnReds[y] = red;
					columnGreens[y] = green;
					columnBlues[y] = blue;
					if (IsPreferred(alpha, maxA, maximum))
					{
						maxA = alpha;
						alphaIndex = y;
					}
					if (IsPreferred(red, maxR, maximum))
					{
						maxR = red;
						redIndex = y;
					}
					if (IsPreferred(green, maxG, maximum))
					{
						maxG = green;
						greenIndex = y;
					}
					if (IsPreferred(blue, maxB, maximum))
					{
						maxB = blue;
						blueIndex = y;
					}
				}
				PixelGridHelper.SetPixel(ref dst, writeIndex, Color2.FromArgb(maxA, maxR >> 16, maxG >> 8, maxB));
				writeIndex += dstStride;
				for (int y = 1; y <= radiusY; y++)
				{
					int slotIndex = y + radiusY;
					int col7 = PixelGridHelper.ToHexValue(PixelGridHelper.GetPixel(dst, readIndex));
					readIndex += dstStride;
					maxA = columnAlphas[alphaIndex];
					alpha = (int)((uint)col7 >> 24);
					columnAlphas[slotIndex] = alpha;
					if (IsPreferred(alpha, maxA, maximum))
					{
						maxA = alpha;
						alphaIndex = slotIndex;
					}
					maxR = columnReds[redIndex];
					red = col7 & 0xFF0000;
					columnReds[slotIndex] = red;
					if (IsPreferred(red, maxR, maximum))
					{
						maxR = red;
						redIndex = slotIndex;
					}
					maxG = columnGreens[greenIndex];
					green = col7 & 0xFF00;
					columnGreens[slotIndex] = green;
					if (IsPreferred(green, maxG, maximum))
					{
						maxG = green;
						greenIndex = slotIndex;
					}
					maxB = columnBlues[blueIndex];
					blue = col7 & 0xFF;
					columnBlues[slotIndex] = blue;
					if (IsPreferred(blue, maxB, maximum))
					{
						maxB = blue;
						blueIndex = slotIndex;
					}
					PixelGridHelper.SetPixel(ref dst, writeIndex, Color2.FromArgb((byte)maxA, (byte)(maxR >> 16), (byte)(maxG >> 8), (byte)maxB));
					writeIndex += dstStride;
				}
				// Steady vertical phase. This mirrors the row case: the loops up to 2*radiusY
				// cover the full ring of windowHeight entries.
				for (int y = radiusY + 1; y <= height - 1 - radiusY; y++)
				{
					int col8 = PixelGridHelper.ToHexValue(PixelGridHelper.GetPixel(dst, readIndex));
					readIndex += dstStride;
					alpha = (int)((uint)col8 >> 24);
					red = col8 & 0xFF0000;
					green = col8 & 0xFF00;
					blue = col8 & 0xFF;
					columnAlphas[slot] = alpha;
					columnReds[slot] = red;
					columnGreens[slot] = green;
					columnBlues[slot] = blue;
					if (alphaIndex == slot)
					{
						maxA = columnAlphas[0];
						alphaIndex = 0;
						for (int t = 1; t <= 2 * radiusY; t++)
						{
							alpha = columnAlphas[t];
							if (IsPreferred(alpha, maxA, maximum))
							{
								maxA = alpha;
								alphaIndex = t;
							}
						}
					}
					else
					{
						maxA = columnAlphas[alphaIndex];
						if (IsPreferred(alpha, maxA, maximum))
						{
							maxA = alpha;
							alphaIndex = slot;
						}
					}
					if (redIndex == slot)
					{
						maxR = columnReds[0];
						redIndex = 0;
						for (int t = 1; t <= 2 * radiusY; t++)
						{
							red = columnReds[t];
							if (IsPreferred(red, maxR, maximum))
							{
								maxR = red;
								redIndex = t;
							}
						}
					}
					else
					{
						maxR = columnReds[redIndex];
						if (IsPreferred(red, maxR, maximum))
						{
							maxR = red;
							redIndex = slot;
						}
					}
					if (greenIndex == slot)
					{
						maxG = columnGreens[0];
						greenIndex = 0;
						for (int t = 1; t <= 2 * radiusY; t++)
						{
							green = columnGreens[t];
							if (IsPreferred(green, maxG, maximum))
							{
								maxG = green;
								greenIndex = t;
							}
						}
					}
					else
					{
						maxG = columnGreens[greenIndex];
						if (IsPreferred(green, maxG, maximum))
						{
							maxG = green;
							greenIndex = slot;
						}
					}
					if (blueIndex == slot)
					{
						maxB = columnBlues[0];
						blueIndex = 0;
						for (int t = 1; t <= 2 * radiusY; t++)
						{
							blue = columnBlues[t];
							if (IsPreferred(blue, maxB, maximum))
							{
								maxB = blue;
								blueIndex = t;
							}
						}
					}
					else
					{
						maxB = columnBlues[blueIndex];
						if (IsPreferred(blue, maxB, maximum))
						{
							maxB = blue;
							blueIndex = slot;
						}
					}
					PixelGridHelper.SetPixel(ref dst, writeIndex, Color2.FromArgb((byte)maxA, (byte)(maxR >> 16), (byte)(maxG >> 8), (byte)maxB));
					writeIndex += dstStride;
					slot = (slot + 1) % windowHeight;
				}
				// lastSlot wraps to 2*radiusY, which is windowHeight-1, the slot of the newest
				// row.
				int lastSlot = ((slot != 0) ? (slot - 1) : (2 * radiusY));
				int remaining = windowHeight - 1;
				for (int y = height - radiusY; y < height; y++)
				{
					int nextSlot = (slot + 1) % windowHeight;
					if (alphaIndex == slot)
					{
						maxA = columnAlphas[lastSlot];
						int idx5 = nextSlot;
						ScanWrapped(remaining, ref alpha, ref columnAlphas, ref idx5, ref maxA, ref alphaIndex, windowHeight);
					}
					if (redIndex == slot)
					{
						maxR = columnReds[lastSlot];
						int idx6 = nextSlot;
						ScanWrapped(remaining, ref red, ref columnReds, ref idx6, ref maxR, ref redIndex, windowHeight);
					}
					if (greenIndex == slot)
					{
						maxG = columnGreens[lastSlot];
						int idx7 = nextSlot;
						ScanWrapped(remaining, ref green, ref columnGreens, ref idx7, ref maxG, ref greenIndex, windowHeight);
					}
					if (blueIndex == slot)
					{
						maxB = columnBlues[lastSlot];
						int idx8 = nextSlot;
						ScanWrapped(remaining, ref blue, ref columnBlues, ref idx8, ref maxB, ref blueIndex, windowHeight);
					}
					PixelGridHelper.SetPixel(ref dst, writeIndex, Color2.FromArgb((byte)maxA, (byte)(maxR >> 16), (byte)(maxG >> 8), (byte)maxB));
					writeIndex += dstStride;
					slot = (slot + 1) % windowHeight;
					remaining--;
				}
			}
		}
		return dst;
	}
}
