/*
 * Applies a convolution kernel to packed ARGB pixels, scaling each weighted channel sum and adding
 * an offset before clamping it to a byte. The interior is processed row by row: a sliding window
 * of premultiplied rows is kept in FilterState, and each row's columns run in parallel. When the
 * settings ask for it, a second pass recomputes four border strips, one kernel half-size thick, in
 * parallel; it reads mirrored coordinates where the kernel runs off the image and keeps each
 * source pixel's alpha byte. Images narrower or shorter than 3 pixels skip filtering.
 */
using System.Collections.Generic;
using System.Threading.Tasks;

internal sealed partial class ImageTileFilter : ImageFilterBase, IKernelFilter, IKernelSource<double[,]>
{
	/// <summary>
	/// Decoded pixel for the interior pass; channels are doubles so that premultiplied values keep
	/// their fractions.
	/// </summary>
	private struct PixelValue
	{
		public double red;

		public double green;

		public double blue;

		public byte alpha;

		public bool isTransparent;
	}

	private sealed partial class FilterState
	{
		public int radiusY;

		public int height;

		public int radiusX;

		public int width;

		/// <summary>
		/// Indexed by image row; only the rows inside the current window hold arrays, and all other
		/// slots are null.
		/// </summary>
		public PixelValue[][] rowBuffer;

		public double[,] kernel;

		public bool wrapEdges;

		public double scale;

		public int offset;

		public IList<int> outputIndices;

		/// <summary>
		/// Changed only between Parallel.For passes, which return only after every column finishes,
		/// so it stays fixed during a pass.
		/// </summary>
		public int currentRow;

		public System.Action<int> rowAction;
	}

	[System.Serializable]
	private sealed class RegionValidator
	{
		/// <summary>
		/// Created on first use in SplitIntoTiles and reused afterwards.
		/// </summary>
		public static System.Predicate<BlockRegion> validRegionPredicate;

		public static readonly RegionValidator Instance = new RegionValidator();

		internal bool IsValidRegion(BlockRegion region)
		{
			// A strip is kept only when both its left and top are non-negative.
			if (region.GetLeft() >= 0)
			{
				return !(region.GetTop() < 0);
			}
			return false;
		}
	}

	private sealed class KernelTileWorker
	{
		/// <summary>
		/// Bounds the ky (row) offsets and is capped by the source height, while kernelRadiusY
		/// bounds kx and is capped by the width.
		/// </summary>
		public int kernelRadiusX;

		public int kernelRadiusY;

		public int sourceHeight;

		public int sourceWidth;

		public IList<int> sourcePixels;

		public double[,] kernel;

		public double scaleFactor;

		public int offsetValue;

		public IList<int> destPixels;

		internal void ApplyKernel(BlockRegion tile)
		{
			// The kernel is read about its own centre, even when the radius is capped.
			Bitmap3 halfSize = ComputeHalfSize(kernel);
			for (int y = tile.GetTop(); y < tile.m(); y++)
			{
				for (int x = tile.GetLeft(); x < tile.b(); x++)
				{
					double red = 0.0;
					double green = 0.0;
					double blue = 0.0;
					for (int ky = -kernelRadiusX; ky <= kernelRadiusX; ky++)
					{
						for (int kx = -kernelRadiusY; kx <= kernelRadiusY; kx++)
						{
							int sourceY = y + ky;
							// Out-of-range rows and columns are mirrored about the current pixel:
							// at y 0 with ky -2, row 2 is read instead.
							if (sourceY < 0 || sourceY >= sourceHeight)
							{
								sourceY = y - ky;
							}
							int sourceX = x + kx;
							if (sourceX < 0 || sourceX >= sourceWidth)
							{
								sourceX = x - kx;
							}
							int pixel = sourcePixels[sourceY * sourceWidth + sourceX];
							int pixelRed = (pixel >> 16) & 0xFF;
							int pixelGreen = (pixel >> 8) & 0xFF;
							int pixelBlue = pixel & 0xFF;
							double weight = kernel[ky + halfSize.v(), kx + halfSize.GetWidth()];
							red += (double)pixelRed * weight;
							green += (double)pixelGreen * weight;
							blue += (double)pixelBlue * weight;
						}
					}
					// With scale 1 and offset 0, a sum of 300 clamps to 255 and -12 clamps to 0;
					// fractions are truncated by the byte cast.
					red = scaleFactor * red + (double)offsetValue;
					green = scaleFactor * green + (double)offsetValue;
					blue = scaleFactor * blue + (double)offsetValue;
					byte redByte = (byte)((red > 255.0) ? 255.0 : ((red < 0.0) ? 0.0 : red));
					byte greenByte = (byte)((green > 255.0) ? 255.0 : ((green < 0.0) ? 0.0 : green));
					byte blueByte = (byte)((blue > 255.0) ? 255.0 : ((blue < 0.0) ? 0.0 : blue));
					int index = y * sourceWidth + x;
					// The mask keeps the source pixel's top (alpha) byte, so only the colour
					// channels change.
					destPixels[index] = (sourcePixels[index] & -16777216) | (redByte << 16) | (greenByte << 8) | blueByte;
				}
			}
		}
	}

	private sealed class RegionClipper
	{
		public BlockRegion region;

		internal BlockRegion IntersectWith(BlockRegion tile)
		{
			// Clips the strip to the region and returns that same tile object.
			tile.Intersect(region);
			return tile;
		}
	}

	public ImageTileFilter(ColorSpaceOptions options)
		: base(options)
	{
	}

	[System.Runtime.CompilerServices.SpecialName]
	public double[,] GetKernel()
	{
		return (nxh() as FilterSettings).GetKernel();
	}

	public static Bitmap3 ComputeHalfSize(double[,] kernel)
	{
		// An even size is reduced to the next odd one before halving, so a kernel with 5 rows and
		// 4 columns yields half-sizes 2 and 1, passed as columns first.
		int rows = kernel.GetLength(0);
		rows -= ((rows & 1) == 0) ? 1 : 0;
		int columns = kernel.GetLength(1);
		return new Bitmap3((columns - (((columns & 1) == 0) ? 1 : 0)) / 2, rows / 2);
	}

	public static BlockRegion[] SplitIntoTiles(BlockRegion bounds, double[,] kernel)
	{
		RegionClipper clipper = new RegionClipper();
		clipper.region = bounds;
		int left = clipper.region.GetLeft();
		int top = clipper.region.GetTop();
		int width = clipper.region.c();
		int height = clipper.region.t();
		Bitmap3 halfSize = ComputeHalfSize(kernel);
		int halfWidth = halfSize.GetWidth();
		int halfHeight = halfSize.v();
		// With a 3x3 kernel, the top and bottom strips are one row tall across the full width, and
		// the side strips are one column wide, filling the height minus two rows between them.
		BlockRegion topTile = new BlockRegion(left, top, width, halfHeight);
		BlockRegion bottomTile = new BlockRegion(left, clipper.region.m() - halfHeight, width, halfHeight);
		BlockRegion leftTile = new BlockRegion(left, top + halfHeight, halfWidth, height - halfHeight * 2);
		BlockRegion rightTile = new BlockRegion(clipper.region.b() - halfWidth, top + halfHeight, halfWidth, height - halfHeight * 2);
		List<BlockRegion> tiles = new List<BlockRegion> { topTile, bottomTile, leftTile, rightTile };
		tiles = tiles.ConvertAll<BlockRegion>(clipper.IntersectWith);
		return tiles.FindAll(RegionValidator.validRegionPredicate ?? (RegionValidator.validRegionPredicate = new System.Predicate<BlockRegion>(RegionValidator.Instance.IsValidRegion))).ToArray();
	}

	protected override void ProcessPixels(IList<int> source, IList<int> destination)
	{
		ApplyFilter(source, destination);
	}

	private void ApplyFilter(IList<int> source, IList<int> destination)
	{
		FilterState state = new FilterState();
		state.outputIndices = destination;
		FilterSettings settings = nxh() as FilterSettings;
		state.scale = settings.d();
		state.offset = settings.idl();
		state.wrapEdges = settings.idm();
		BlockRegion region = ((ContextSource)this).d();
		region.d(new ColorBuffer(0, 0));
		state.width = region.c();
		state.height = region.t();
		// Below 3 pixels in either direction, source and destination go to IntArrayChunker.n and
		// no kernel is applied.
		if (state.width < 3 || state.height < 3)
		{
			IntArrayChunker.n(source, state.outputIndices, source.Count);
			return;
		}
		state.kernel = GetKernel();
		Bitmap3 halfSize = ComputeHalfSize(state.kernel);
		// The radius is capped so that the window fits the image: a height of 5 gives 2.5,
		// truncated to 2, minus 1, so a 7-row kernel uses radius 1.
		state.radiusY = System.Math.Min(halfSize.v(), (int)((float)state.height / 2f) - 1);
		state.radiusX = System.Math.Min(halfSize.GetWidth(), (int)((float)state.width / 2f) - 1);
		int rowCount = state.radiusY * 2 + 1;
		// Loads rows 0 to 2·radiusY, the window needed by the first radiusY+1 rows.
		state.rowBuffer = CreateRowBuffer(source, 0, state.width, state.height, rowCount, state.wrapEdges);
		for (state.currentRow = 0; state.currentRow < state.height; state.currentRow++)
		{
			if (state.rowAction == null)
			{
				state.rowAction = state.ProcessColumn;
			}
			Parallel.For(0, state.width, state.rowAction);
			// After row r, once r reaches the radius, row r-radius is dropped and row r+radius+1
			// is loaded, so the next row has its full window.
			if (state.currentRow >= state.radiusY)
			{
				ShiftRowBuffer(source, state.rowBuffer, state.currentRow, state.width, state.radiusY, state.wrapEdges);
			}
		}
		// Runs after the interior pass, so border strip results overwrite the interior values
		// there.
		if (settings.v())
		{
			ProcessBorders(source, state.outputIndices, region, state.scale, state.offset);
		}
	}

	private void ProcessBorders(IList<int> source, IList<int> destination, BlockRegion region, double scale, int offset)
	{
		KernelTileWorker worker = new KernelTileWorker();
		worker.sourcePixels = source;
		worker.scaleFactor = scale;
		worker.offsetValue = offset;
		worker.destPixels = destination;
		worker.sourceWidth = region.c();
		worker.sourceHeight = region.t();
		worker.kernel = GetKernel();
		Bitmap3 halfSize = ComputeHalfSize(worker.kernel);
		worker.kernelRadiusX = System.Math.Min(halfSize.v(), (int)((float)worker.sourceHeight / 2f) - 1);
		worker.kernelRadiusY = System.Math.Min(halfSize.GetWidth(), (int)((float)worker.sourceWidth / 2f) - 1);
		Parallel.ForEach<BlockRegion>(SplitIntoTiles(region, worker.kernel), worker.ApplyKernel);
	}

	private PixelValue[][] CreateRowBuffer(IList<int> source, int startRow, int width, int height, int rowCount, bool opaque)
	{
		// The outer array has one slot per image row so that later rows can be placed at their own
		// index, while only rowCount arrays are allocated.
		PixelValue[][] rows = new PixelValue[height][];
		int endRow = startRow + rowCount;
		int row = startRow;
		int index = 0;
		while (row < endRow)
		{
			rows[index] = new PixelValue[width];
			int rowStart = row * width;
			for (int i = 0; i < width; i++)
			{
				rows[index][i] = ToPixelValue(source[rowStart + i], opaque);
			}
			row++;
			index++;
		}
		return rows;
	}

	private void ShiftRowBuffer(IList<int> source, PixelValue[][] rows, int currentRow, int width, int radius, bool opaque)
	{
		// With radius 2 at current row 2, row 0's array is reused for row 5; near the bottom, when
		// row r+radius+1 falls outside the image, the released row is only cleared.
		int releasedRow = currentRow - radius;
		int nextRow = currentRow + radius;
		int rowStart = (nextRow + 1) * width;
		PixelValue[] buffer = rows[releasedRow];
		rows[releasedRow] = null;
		nextRow++;
		if (nextRow < rows.Length)
		{
			rows[nextRow] = buffer;
			for (int i = 0; i < width; i++)
			{
				rows[nextRow][i] = ToPixelValue(source[rowStart + i], opaque);
			}
		}
	}

	private static PixelValue ToPixelValue(int argb, bool opaque)
	{
		// A pixel whose packed value is 0 is always transparent, whatever the opaque flag.
		if (argb == 0)
		{
			return new PixelValue
			{
				isTransparent = true
			};
		}
		byte alpha = (byte)(argb >> 24);
		if (!opaque && alpha == 0)
		{
			return new PixelValue
			{
				isTransparent = true
			};
		}
		byte red = (byte)(argb >> 16);
		byte green = (byte)(argb >> 8);
		byte blue = (byte)argb;
		// When opaque is true, alpha is forced to 255 and the channels are copied unchanged.
		if (opaque)
		{
			return new PixelValue
			{
				alpha = byte.MaxValue,
				red = red,
				green = green,
				blue = blue,
				isTransparent = false
			};
		}
		// Otherwise the channels are premultiplied: alpha 128 turns red 200 into about 100.4.
		double factor = (double)alpha / 255.0;
		return new PixelValue
		{
			alpha = alpha,
			red = red * factor,
			green = green * factor,
			blue = blue * factor,
			isTransparent = false
		};
	}
}
