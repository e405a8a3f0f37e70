/*
 * Resamples ARGB source rows with a 7×7 separable windowed-sinc kernel built once from the base
 * filter's scale factors. When a rectangle covers the whole source, Process filters it in
 * parallel, reading straight from the caller's pixels. Otherwise it streams rows into a seven-row
 * ring buffer that is kept across calls, and emits an output row through ubw once that row's lower
 * neighbours have arrived. The ring lives in memory, or in a stream from Cache.djss when the array
 * cannot be allocated. SaveState and RestoreState capture the ring position.
 */
using System;
using SelneNo;

internal sealed partial class SincResamplingLoader : ResampleFilter, IStateful
{
	/// <summary>
	/// A row store that ComputePixel queries for one filtered pixel at source coordinates x, y.
	/// </summary>
	private abstract class RowBuffer : DisposableObject
	{
		/// <summary>
		/// Weights indexed [x offset + 3, y offset + 3] for offsets from -3 to 3.
		/// </summary>
		protected readonly double[,] kernel;

		protected readonly int width;

		protected readonly int height;

		public abstract void Allocate(int size);

		public abstract void AddRow(int[] pixels, int offset, int count, int row);

		public abstract int ComputePixel(int x, int y);

		public abstract void SaveState(RowBufferState state);

		public abstract void RestoreState(RowBufferState state);

		protected RowBuffer(int bufferWidth, int bufferHeight, double[,] weights)
		{
			kernel = weights;
			width = bufferWidth;
			height = bufferHeight;
		}
	}

	private sealed class MemoryRowBuffer : RowBuffer
	{
		private int[] buffer;

		/// <summary>
		/// Pixel index just past the last row written; the next row is written here, or at 0 once
		/// the index reaches the end.
		/// </summary>
		private int position;

		/// <summary>
		/// Source row number of the row that ends at position.
		/// </summary>
		private int currentRow;

		public MemoryRowBuffer(int bufferWidth, int bufferHeight, double[,] weights)
			: base(bufferWidth, bufferHeight, weights)
		{
		}

		public void Attach(int[] pixels)
		{
			buffer = pixels;
			// A whole image is treated as already written, with position at the end and currentRow
			// set to the last row. Example: a 10×5 image gives currentRow 4 and position 50.
			currentRow = pixels.Length / width - 1;
			position = buffer.Length;
		}

		public override void Allocate(int size)
		{
			buffer = new int[size];
		}

		public override void AddRow(int[] pixels, int offset, int count, int row)
		{
			if (position == buffer.Length)
			{
				position = 0;
			}
			// Rows stay aligned in the ring only when count equals width; Process passes
			// rectangle.Width.
			System.Array.Copy(pixels, offset, buffer, position, count);
			position += count;
			currentRow = row;
		}

		public override int ComputePixel(int x, int y)
		{
			// The window is x±3, y±3, cut off at the image edges; at x 1 with width 10 it spans
			// columns 0 to 4.
			int left = System.Math.Max(0, x - 3);
			int right = System.Math.Min(width - 1, x + 3);
			int top = System.Math.Max(0, y - 3);
			int bottom = System.Math.Min(height - 1, y + 3);
			// Starts one row past the end of row bottom, then steps back one row at a time.
			// Example: width 10, a 70-pixel ring, position 30 and currentRow = bottom = r give
			// offsets 20, 10 and 0, then -10 wraps to 60 for row r - 3.
			int rowOffset = position - (currentRow - bottom) * width;
			double sumAlpha = 0.0;
			double sumRed = 0.0;
			double sumGreen = 0.0;
			double sumBlue = 0.0;
			double weightSum = 0.0;
			int[] pixels = buffer;
			double[,] weights = kernel;
			int kernelRowOffset = -y + 3;
			int kernelColumnOffset = -x + 3;
			for (int row = bottom; row >= top; row--)
			{
				rowOffset -= width;
				if (rowOffset < 0)
				{
					rowOffset = pixels.Length - width;
				}
				int kernelRow = row + kernelRowOffset;
				for (int column = left; column <= right; column++)
				{
					double weight = weights[column + kernelColumnOffset, kernelRow];
					int pixel = pixels[column + rowOffset];
					byte alpha = (byte)(pixel >> 24);
					byte red = (byte)(pixel >> 16);
					byte green = (byte)(pixel >> 8);
					byte blue = (byte)pixel;
					// Fully transparent pixels add neither colour nor weight, so their RGB does
					// not enter the average.
					if (alpha > 0)
					{
						sumAlpha += weight * alpha;
						sumRed += weight * red;
						sumGreen += weight * green;
						sumBlue += weight * blue;
						weightSum += weight;
					}
				}
			}
			// Dividing by weightSum normalises for clipped windows and skipped pixels; adding 0.5
			// rounds non-negative sums to the nearest integer.
			int resultRed = (int)(sumRed / weightSum + 0.5);
			int resultGreen = (int)(sumGreen / weightSum + 0.5);
			int resultBlue = (int)(sumBlue / weightSum + 0.5);
			int resultAlpha = (int)(sumAlpha / weightSum + 0.5);
			// The kernel has negative lobes, so sums can fall below 0 or exceed 255 and are
			// clamped.
			if (resultRed < 0)
			{
				resultRed = 0;
			}
			if (resultGreen < 0)
			{
				resultGreen = 0;
			}
			if (resultBlue < 0)
			{
				resultBlue = 0;
			}
			if (resultAlpha < 0)
			{
				resultAlpha = 0;
			}
			if (resultRed > 255)
			{
				resultRed = 255;
			}
			if (resultGreen > 255)
			{
				resultGreen = 255;
			}
			if (resultBlue > 255)
			{
				resultBlue = 255;
			}
			if (resultAlpha > 255)
			{
				resultAlpha = 255;
			}
			return (resultAlpha << 24) | (resultRed << 16) | (resultGreen << 8) | resultBlue;
		}

		public override void SaveState(RowBufferState state)
		{
			state.SetCurrentRow(currentRow);
			state.SetReadIndex(position);
		}

		public override void RestoreState(RowBufferState state)
		{
			currentRow = state.GetCurrentRow();
			position = state.GetReadIndex();
		}
	}

	/// <summary>
	/// Uses the same ring layout as MemoryRowBuffer, stored as 4 bytes per pixel in a stream;
	/// Process uses it when the array allocation fails.
	/// </summary>
	private sealed class StreamRowBuffer : RowBuffer
	{
		private StreamContainer stream;

		private int position;

		private int currentRow;

		public StreamRowBuffer(int bufferWidth, int bufferHeight, double[,] weights)
			: base(bufferWidth, bufferHeight, weights)
		{
		}

		public override void Allocate(int size)
		{
			stream = Cache.djss((long)(size * 4));
		}

		public override void AddRow(int[] pixels, int offset, int count, int row)
		{
			// position counts pixels, so the stream length in bytes is divided by 4.
			if (position == stream.Length / 4)
			{
				position = 0;
			}
			stream.Seek(position * 4, SeekOrigin.Begin);
			byte[] bytes = new byte[4];
			for (int i = 0; i < count; i++)
			{
				int pixel = pixels[offset++];
				// Bytes are stored as alpha, red, green, blue, matching the read order in
				// ComputePixel.
				bytes[0] = (byte)(pixel >> 24);
				bytes[1] = (byte)(pixel >> 16);
				bytes[2] = (byte)(pixel >> 8);
				bytes[3] = (byte)pixel;
				stream.Write(bytes);
				position++;
			}
			currentRow = row;
		}

		public override int ComputePixel(int x, int y)
		{
			int left = System.Math.Max(0, x - 3);
			int right = System.Math.Min(width - 1, x + 3);
			int top = System.Math.Max(0, y - 3);
			int bottom = System.Math.Min(height - 1, y + 3);
			// Offsets are counted in pixels, as in the memory version, and are multiplied by 4
			// only when seeking.
			long rowOffset = position - (currentRow - bottom) * width;
			double sumAlpha = 0.0;
			double sumRed = 0.0;
			double sumGreen = 0.0;
			double sumBlue = 0.0;
			double weightSum = 0.0;
			for (int row = bottom; row >= top; row--)
			{
				rowOffset -= width;
				if (rowOffset < 0)
				{
					rowOffset = stream.Length / 4 - width;
				}
				stream.Seek((rowOffset + left) * 4, SeekOrigin.Begin);
				byte[] bytes = new byte[4];
				for (int column = left; column <= right; column++)
				{
					double weight = kernel[column - x + 3, row - y + 3];
					stream.Read(bytes);
					byte alpha = bytes[0];
					byte red = bytes[1];
					byte green = bytes[2];
					byte blue = bytes[3];
					// Unlike the memory version, this sum includes every pixel, transparent ones
					// too.
					sumAlpha += weight * alpha;
					sumRed += weight * red;
					sumGreen += weight * green;
					sumBlue += weight * blue;
					weightSum += weight;
				}
			}
			int resultRed = (int)(sumRed / weightSum + 0.5);
			int resultGreen = (int)(sumGreen / weightSum + 0.5);
			int resultBlue = (int)(sumBlue / weightSum + 0.5);
			int resultAlpha = (int)(sumAlpha / weightSum + 0.5);
			if (resultRed < 0)
			{
				resultRed = 0;
			}
			if (resultGreen < 0)
			{
				resultGreen = 0;
			}
			if (resultBlue < 0)
			{
				resultBlue = 0;
			}
			if (resultAlpha < 0)
			{
				resultAlpha = 0;
			}
			if (resultRed > 255)
			{
				resultRed = 255;
			}
			if (resultGreen > 255)
			{
				resultGreen = 255;
			}
			if (resultBlue > 255)
			{
				resultBlue = 255;
			}
			if (resultAlpha > 255)
			{
				resultAlpha = 255;
			}
			return (resultAlpha << 24) | (resultRed << 16) | (resultGreen << 8) | resultBlue;
		}

		public override void SaveState(RowBufferState state)
		{
			state.SetCurrentRow(currentRow);
			state.SetReadIndex(position);
		}

		public override void RestoreState(RowBufferState state)
		{
			currentRow = state.GetCurrentRow();
			position = state.GetReadIndex();
		}

		protected override void ReleaseManagedResources()
		{
			stream.Dispose();
			base.ReleaseManagedResources();
		}
	}

	/// <summary>
	/// A snapshot of a ring buffer's write index and current row; the buffered pixels are not part
	/// of it.
	/// </summary>
	private sealed class RowBufferState
	{
		private int readIndex;

		private int currentRow;

		public int GetReadIndex()
		{
			return readIndex;
		}

		public void SetReadIndex(int value)
		{
			readIndex = value;
		}

		public int GetCurrentRow()
		{
			return currentRow;
		}

		public void SetCurrentRow(int value)
		{
			currentRow = value;
		}
	}

	/// <summary>
	/// Maps each destination pixel in a width × height block back to a source coordinate, and
	/// writes the filtered value at column + row * stride.
	/// </summary>
	private sealed class ResampleContext
	{
		public RowBuffer rowBuffer;

		public int stride;

		public double scaleX;

		public int firstX;

		public int offsetX;

		public double scaleY;

		public int firstY;

		public int offsetY;

		public int width;

		public int height;

		public NativeMemory.IntPairAction source;

		internal unsafe void ResampleInto(int* destination, int* sourcePixels)
		{
			for (int row = 0; row < height; row++)
			{
				int rowStart = row * stride;
				for (int column = 0; column < width; column++)
				{
					// Pixel centres are scaled and then truncated: with scaleX 2 and firstX and
					// offsetX both 0, column 0 reads source x 1 and column 1 reads x 3.
					int sourceX = (int)(scaleX * ((double)column + (double)firstX + (double)offsetX + 0.5));
					int sourceY = (int)(scaleY * ((double)row + (double)firstY + (double)offsetY + 0.5));
					destination[column + rowStart] = rowBuffer.ComputePixel(sourceX, sourceY);
				}
			}
		}
	}

	private sealed class ProcessContext
	{
		public SincResamplingLoader owner;

		public MemoryRowBuffer rowBuffer;

		/// <summary>
		/// Lets ParallelForRange call ubw for each row with the shared whole-image buffer.
		/// </summary>
		internal void ProcessRow(int row)
		{
			owner.ubw(rowBuffer, row);
		}
	}

	private readonly int width;

	private readonly int height;

	private readonly double[,] kernel;

	private RowBuffer rowBuffer;

	public SincResamplingLoader(int sourceWidth, int sourceHeight, int targetWidth, int targetHeight, IPartialArgb32PixelLoader loader, MemoryTracker memoryTracker)
		: base(sourceWidth, sourceHeight, targetWidth, targetHeight, loader, memoryTracker)
	{
		width = sourceWidth;
		height = sourceHeight;
		// The kernel depends only on the scale factors, so it is built once and shared by every
		// buffer.
		kernel = CreateKernel(GetScaleX(), GetScaleY());
	}

	public object SaveState()
	{
		// Returns null until the first partial rectangle, because only the ring buffer has state
		// to save.
		RowBufferState state = null;
		if (rowBuffer != null)
		{
			state = new RowBufferState();
			rowBuffer.SaveState(state);
		}
		return state;
	}

	public void RestoreState(object savedState)
	{
		if (rowBuffer != null && savedState is RowBufferState)
		{
			rowBuffer.RestoreState((RowBufferState)savedState);
		}
	}

	public override void Process(Rectangle rectangle, int[] pixels, Point start, Point end)
	{
		ProcessContext context = new ProcessContext();
		context.owner = this;
		// A rectangle equal to the whole source has every row present, so its rows are filtered in
		// parallel without a ring buffer.
		if (rectangle.Width == width && rectangle.Height == height && rectangle.Left == 0 && rectangle.Top == 0)
		{
			context.rowBuffer = new MemoryRowBuffer(width, height, kernel);
			context.rowBuffer.Attach(pixels);
			ParallelRunner.ParallelForRange(0, rectangle.Height, context.ProcessRow);
		}
		else
		{
			if (rowBuffer == null)
			{
				// Seven rows hold the kernel's full vertical window: the row being filtered and
				// three on each side.
				int bufferSize = 7 * width;
				rowBuffer = new MemoryRowBuffer(width, height, kernel);
				bool allocated = false;
				try
				{
					rowBuffer.Allocate(bufferSize);
					allocated = true;
				}
				catch (OutOfMemoryException)
				{
				}
				// If the array cannot be allocated, the same ring is kept in a stream instead.
				if (!allocated)
				{
					rowBuffer = new StreamRowBuffer(width, height, kernel);
					rowBuffer.Allocate(bufferSize);
				}
			}
			for (int i = 0; i < rectangle.Height; i++)
			{
				rowBuffer.AddRow(pixels, i * rectangle.Width, rectangle.Width, rectangle.Top + i);
				// Output rows are produced only when the rectangle reaches the right edge of the
				// source, where Right is a multiple of width.
				if (rectangle.Right % width != 0)
				{
					continue;
				}
				// After the last source row, the final four rows are emitted, since no further
				// rows will arrive. Example: height 100 with last row 99 calls ubw for rows 96,
				// 97, 98 and 99.
				if (rectangle.Bottom == height && i == rectangle.Height - 1)
				{
					for (int j = 0; j <= 3; j++)
					{
						ubw(rowBuffer, rectangle.Top + i + j - 3);
					}
				}
				else
				{
					// Row top + i - 3 now has its three lower neighbours buffered; for source rows
					// 0 to 2 this passes -3 to -1.
					ubw(rowBuffer, rectangle.Top + i - 3);
				}
			}
		}
		GetContext().Collect();
	}

	protected override void ReleaseManagedResources()
	{
		if (rowBuffer != null)
		{
			rowBuffer.Dispose();
		}
		base.ReleaseManagedResources();
	}

	/// <summary>
	/// Each entry is a row term at distance i·scaleY times a column term at distance j·scaleX.
	/// Example: a distance of 0.5 gives 3·1·0.5 / (9.8696·0.25) ≈ 0.608.
	/// </summary>
	private static double[,] CreateKernel(double scaleX, double scaleY)
	{
		double[,] weights = new double[7, 7];
		for (int i = -3; i <= 3; i++)
		{
			double distanceY = (double)i * scaleY;
			double weightY = (3.0 * System.Math.Sin(distanceY * System.Math.PI) * System.Math.Sin(distanceY * System.Math.PI / 3.0) / (9.8696044010893586 * distanceY * distanceY));
			// At distance 0 the expression is 0/0, which yields NaN, so 1, the limit there, is
			// used instead.
			if (double.IsNaN(weightY))
			{
				weightY = 1.0;
			}
			for (int j = -3; j <= 3; j++)
			{
				double distanceX = (double)j * scaleX;
				double weightX = (3.0 * System.Math.Sin(distanceX * System.Math.PI) * System.Math.Sin(distanceX * System.Math.PI / 3.0) / (9.8696044010893586 * distanceX * distanceX));
				if (double.IsNaN(weightX))
				{
					weightX = 1.0;
				}
				double weight = weightX * weightY;
				// Stored as [column, row] to match the lookups in ComputePixel.
				weights[j + 3, i + 3] = weight;
			}
		}
		return weights;
	}
}
