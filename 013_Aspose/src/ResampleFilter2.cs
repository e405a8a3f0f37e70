/// <summary>
/// Resamples a block of ARGB pixels onto a scaled region with bilinear interpolation and passes the
/// result to an inner writer. WriteIndices builds a ResampleState shared by all workers and walks
/// the scaled region in tiles. For each tile it runs RowResampler.ResampleRow on every row in
/// parallel over the pinned source array, then writes out the tile's buffer. TryGetAverageColor
/// first replaces zero-alpha corners with the visible corners' average, so their own RGB does not
/// enter the blend.
/// </summary>
internal sealed class ResampleFilter2 : LutTransformBase
{
	public ResampleFilter2(int left, int top, int width, int height, IIndexWriter writer, CachedObject options) : base(left, top, width, height, writer, options)
	{
	}

	public override unsafe void WriteIndices(BlockRegion region, int[] pixels, ColorBuffer first, ColorBuffer second)
	{
		var state = new ResampleState();
		state.Source = pixels;
		state.Owner = this;
		// The lookup table's output replaces the input, so all sampling below reads the
		// transformed pixels.
		state.Source = ApplyLookupTable(region, state.Source, first, second);
		int tileHeight;
		int processed;
		RowResampler resampler;
		int right;
		int bottom;
		IIndexWriter writer;
		int total;
		BlockRegion scaled = ScaleRectangle(region);
		state.Buffer = ComputeEngine.GetInstance(AllocationMode.Standard).CreateBuffer<int>(scaled.GetWidth(), scaled.GetHeight());
		// Ratios of source size to the GetMaxX/GetMaxY extents turn destination coordinates into
		// source coordinates; for example, a source width of 200 over 100 gives ScaleX 2.
		state.ScaleX = (double)GetSourceWidth() / (double)GetMaxX();
		state.ScaleY = (double)GetSourceHeight() / (double)GetMaxY();
		writer = GetInnerResampler();
		total = scaled.GetWidth() * scaled.GetHeight();
		state.TileWidth = state.Buffer.GetWidth();
		tileHeight = state.Buffer.GetHeight();
		state.OffsetX = scaled.GetLeft();
		state.OffsetY = scaled.GetTop();
		state.TileX = 0;
		state.TileY = 0;
		processed = 0;
		// SourceWidth stays equal to the buffer width even when TileWidth is clipped, so each row
		// keeps a fixed offset into the buffer.
		state.SourceWidth = state.Buffer.GetWidth();
		state.Stride = region.GetWidth();
		state.OriginX = region.GetLeft();
		state.OriginY = region.GetTop();
		while (processed < total)
		{
			// Clips the tile so it never extends past the scaled region's right or bottom edge.
			right = state.OffsetX + state.TileX + state.TileWidth;
			if (right > scaled.GetRight())
			{
				state.TileWidth -= right - scaled.GetRight();
			}

			bottom = state.OffsetY + state.TileY + tileHeight;
			if (bottom > scaled.GetBottom())
			{
				tileHeight -= bottom - scaled.GetBottom();
			}

			// Pinning keeps the source array in place while parallel rows read it through a raw
			// pointer; the pin is released once all rows finish.
			using (var pinned = new PinnedArray<int>(state.Source))
			{
				resampler = new RowResampler();
				resampler.State = state;
				resampler.Pixels = pinned.GetPointer();
				System.Threading.Tasks.Parallel.For(0, tileHeight, new System.Action<int>(resampler.ResampleRow));
			}

			var tile = new BlockRegion(state.OffsetX + state.TileX, state.OffsetY + state.TileY, state.TileWidth, tileHeight);
			writer.WriteIndices(tile, state.Buffer.GetData(), tile.GetOrigin(), new ColorBuffer(tile.GetRight(), tile.GetBottom()));
			processed += state.TileWidth * tileHeight;
			// A tile taller than one row moves the cursor down by its height. Single-row tiles
			// advance along the row and wrap at the region's width, which also restores the full
			// tile width.
			if (tileHeight > 1)
			{
				state.TileY += tileHeight;
			}
			else
			{
				state.TileX += state.TileWidth;
				if (state.TileX >= scaled.GetWidth())
				{
					state.TileX = 0;
					state.TileY += 1;
					state.TileWidth = state.Buffer.GetWidth();
				}
			}
		}

		GetOptions().Release();
	}

	/// <summary>
	/// Takes the byte at the given shift from each corner and blends bilinearly; top corners 0 and
	/// 100 with fractionX 0.25 and fractionY 0 give 25.
	/// </summary>
	private static double Interpolate(int a, int b, int c, int d, double fractionX, double fractionY, int shift)
	{
		var topLeft = (byte)(a >> shift);
		var topRight = (byte)(b >> shift);
		var bottomLeft = (byte)(c >> shift);
		var bottomRight = (byte)(d >> shift);
		return (1.0 - fractionX) * (topLeft * (1.0 - fractionY) + bottomLeft * fractionY) + fractionX * (topRight * (1.0 - fractionY) + bottomRight * fractionY);
	}

	/// <summary>
	/// Succeeds only when some, but not all, colors have alpha 0. The visible colors' sums are
	/// padded by their integer mean once per transparent color, then divided by the full count. Red
	/// values 100 and 200 plus two transparent colors give 300 + 150*2 = 600, and 600/4 = 150.
	/// </summary>
	private bool TryGetAverageColor(int[] colors, out int averageColor)
	{
		var baseColors = colors;
		var colorsCount = baseColors.Length;
		var zeroAlphaColors = new byte[colorsCount];
		int zeroAlphaColorsCount = 0;
		byte average_A = 0;
		byte average_B = 0;
		byte average_R = 0;
		byte average_G = 0;
		for (int i = 0; i < colorsCount; i++)
		{
			zeroAlphaColors[i] = (byte)(baseColors[i] >> 24);
			if (zeroAlphaColors[i] == 0)
			{
				zeroAlphaColorsCount++;
			}
		}

		averageColor = -1;
		bool result;
		if (zeroAlphaColorsCount > 0 && zeroAlphaColorsCount < colorsCount)
		{
			result = true;
			int alpha = 0;
			int red = 0;
			int green = 0;
			int blue = 0;
			for (int i = 0; i < colorsCount; i++)
			{
				if (zeroAlphaColors[i] > 0)
				{
					var c = baseColors[i];
					var r = (c >> 16) & 0xFF;
					var g = (c >> 8) & 0xFF;
					var b = c & 0xFF;
					alpha += zeroAlphaColors[i];
					red += r;
					green += g;
					blue += b;
				}
			}

			int opaqueCount = (colorsCount - zeroAlphaColorsCount);
			alpha += (alpha / opaqueCount) * zeroAlphaColorsCount;
			red += (red / opaqueCount) * zeroAlphaColorsCount;
			green += (green / opaqueCount) * zeroAlphaColorsCount;
			blue += (blue / opaqueCount) * zeroAlphaColorsCount;
			average_R = (byte)(red / colorsCount);
			average_G = (byte)(green / colorsCount);
			average_B = (byte)(blue / colorsCount);
			average_A = (byte)(alpha / colorsCount);
			averageColor = ((int)average_A << 24) | ((int)average_R << 16) | ((int)average_G << 8) | ((int)average_B);
		}
		else
		{
			result = false;
		}

		return result;
	}

	private sealed class ResampleState
	{
		public int[] Source;
		public ResampleFilter2 Owner;
		public int SourceWidth;
		public double ScaleX;
		public int OffsetX;
		public int TileX;
		public int OriginX;
		public double ScaleY;
		public int OffsetY;
		public int TileY;
		public int OriginY;
		public int Stride;
		public ImageBuffer<int> Buffer;
		public int TileWidth;
	}

	private sealed class RowResampler
	{
		public unsafe int* Pixels;
		public ResampleState State;

		/// <summary>
		/// Maps each destination pixel center back into source space and reads the 2x2 neighborhood
		/// at the truncated position; with ScaleX 2, column 3, and zero offsets and origin, x = 7
		/// and fractionX = 0.
		/// </summary>
		internal unsafe void ResampleRow(int row)
		{
			int rowOffset = row * State.SourceWidth;
			for (int i = 0; i < State.TileWidth; i++)
			{
				const double half = 0.5;
				double x = State.ScaleX * (i + State.OffsetX + State.TileX + half) - State.OriginX;
				double y = State.ScaleY * (row + State.OffsetY + State.TileY + half) - State.OriginY;
				var left = (int)x;
				var top = (int)y;
				double fractionX = x - left;
				double fractionY = y - top;
				var index = top * State.Stride + left;
				// When the bottom-right neighbor would fall past the end of the source, the pixel
				// at index is copied without blending, clamped to the last element.
				if (index + State.Stride + 1 >= State.Source.Length)
				{
					// do not interpolate pixels outside of area of search
					if (index >= State.Source.Length)
					{
						index = State.Source.Length - 1;
					}

					State.Buffer.GetData()[i + rowOffset] = Pixels[index];
				}
				else
				{
					var topLeft = Pixels[index];
					var topRight = Pixels[index + 1];
					index += State.Stride;
					var bottomLeft = Pixels[index];
					var bottomRight = Pixels[index + 1];
					if (State.Owner.TryGetAverageColor(new[] {topLeft, topRight, bottomLeft, bottomRight}, out var average))
					{
						var a = (byte)(topLeft >> 24);
						var b1 = (byte)(topRight >> 24);
						var c1 = (byte)(bottomLeft >> 24);
						var e1 = (byte)(bottomRight >> 24);
						if (a == 0)
						{
							topLeft = average;
						}

						if (b1 == 0)
						{
							topRight = average;
						}

						if (c1 == 0)
						{
							bottomLeft = average;
						}

						if (e1 == 0)
						{
							bottomRight = average;
						}
					}

					double f1 = ResampleFilter2.Interpolate(topLeft, topRight, bottomLeft, bottomRight, fractionX, fractionY, 24);
					double g1 = ResampleFilter2.Interpolate(topLeft, topRight, bottomLeft, bottomRight, fractionX, fractionY, 16);
					double h1 = ResampleFilter2.Interpolate(topLeft, topRight, bottomLeft, bottomRight, fractionX, fractionY, 8);
					double i2 = ResampleFilter2.Interpolate(topLeft, topRight, bottomLeft, bottomRight, fractionX, fractionY, 0);
					// Each blended channel is truncated toward zero before being packed back into
					// ARGB order.
					State.Buffer.GetData()[i + rowOffset] = ((int)f1 << 24) | ((int)g1 << 16) | ((int)h1 << 8) | (int)i2;
				}
			}
		}
	}
}
