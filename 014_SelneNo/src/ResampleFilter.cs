/*
 * Resamples ARGB32 pixels with a 7x7 Lanczos window. The constructor builds the weights once from
 * the base class's scale factors, and Interpolate returns a weighted average of the source pixels
 * within three rows and columns of a point. Process handles two cases. A call covering the whole
 * image wraps the caller's array and filters every row in parallel. Any other call copies strip
 * rows into a seven-row ring buffer, held in memory or in a cache stream when allocation fails,
 * and filters each row once the rows below it have arrived. SaveState and RestoreState carry the
 * ring position between uses.
 */
using System;
using System.Threading.Tasks;
using SelneNo;

// Pixel filter with Lanczos window
internal sealed partial class ResampleFilter : ResizeLoaderBase, ICacheHolder
{
	/// <summary>
	/// Full image size. Process treats bounds of exactly this size at 0,0 as a whole-image request.
	/// </summary>
	private readonly int _imgWidth;
	private readonly int _imgHeight;
	/// <summary>
	/// 7x7 kernel indexed [x offset + 3, y offset + 3], shared by every buffer Process creates.
	/// </summary>
	private readonly double[,] _weights;
	/// <summary>
	/// Ring buffer for strip processing. It is created on the first partial call, kept across
	/// calls, and disposed in ReleaseManagedResources.
	/// </summary>
	private BufferBase _storage;

	public ResampleFilter(int width, int height, int argb32PixelsDataCount, int zoomDegree, SelneNo.IPartialArgb32PixelLoader pixelLoader, BufferPool2 bufferPool)
		: base(width, height, argb32PixelsDataCount, zoomDegree, pixelLoader, bufferPool)
	{
		_imgWidth = width;
		_imgHeight = height;
		_weights = CalculateInterpolationWeights(GetScaleX(), GetScaleY());
	}

	public object SaveState()
	{
		// Returns null while no strip has been buffered yet; RestoreState ignores such a value.
		FilterState data = null;

		if (_storage != null)
		{
			data = new FilterState();
			_storage.CaptureState(data);
		}

		return data;
	}

	public void RestoreState(object data)
	{
		// There is nothing to restore until storage exists, and only a FilterState is accepted;
		// anything else is ignored.
		if (_storage == null)
			return;

		if (!(data is FilterState))
			return;

		_storage.RestoreState((FilterState)data);
	}

	public override void Process(Rectangle bounds, int[] argb32Pixels, Point point, Point point2)
	{
		// check full processed image case => memory preallocation
		if ((bounds.Width == _imgWidth) && (bounds.Height == _imgHeight) && (bounds.Left == 0) && (bounds.Top == 0))
		{
			// Uses the caller's array directly rather than a ring, since every row is already
			// present.
			var rowBuffer = new RowBuffer(_imgWidth, _imgHeight, _weights);
			rowBuffer.SetSource(argb32Pixels);

			// Rows run concurrently. RowBuffer.Interpolate only reads the shared buffer fields,
			// and each call gets its own row index.
			Parallel.For(0, bounds.Height, row =>
			{
				FilterAndWrite(rowBuffer, row);
			});

			GetContext().TriggerCollection();
			return;
		}

		// create storage
		if (_storage == null)
		{
			// Seven rows, matching the window height: a width of 800 gives 5600 ints.
			int capacity = 7 * _imgWidth;
			_storage = new RowBuffer(_imgWidth, _imgHeight, _weights);

			bool fileCreated = false;
			try
			{
				_storage.CreateStorage(capacity);
				fileCreated = true;
			}
			catch (OutOfMemoryException)
			{
				// memory allocation exception catch
			}

			// If allocating the in-memory array threw OutOfMemoryException, the same capacity is
			// created in a cache stream instead, at 4 bytes per pixel.
			if (!fileCreated)
			{
				_storage = new StreamRowBuffer(_imgWidth, _imgHeight, _weights);
				_storage.CreateStorage(capacity);
			}
		}

		// process here, row by row
		for (int i = 0; i < bounds.Height; i++)
		{
			// Copies strip row i, which starts at i * bounds.Width, into the ring and records its
			// image row, i + bounds.Top.
			_storage.AddLineData(argb32Pixels, i * bounds.Width, bounds.Width, i + bounds.Top);

			// if row is finished
			if (bounds.Right % _imgWidth == 0)
			{
				// On the last image row, the three pending rows and the last row itself are
				// filtered: for a 100-row image, that is rows 96 through 99.
				if ((bounds.Bottom == _imgHeight) && (i == (bounds.Height - 1)))
				{
					// final rows
					for (int i2 = 0; i2 <= 3; i2++)
						FilterAndWrite(_storage, (bounds.Top + i) + i2 - 3);
				}
				else
				{
					// full size
					FilterAndWrite(_storage, (bounds.Top + i) - 3);
				}
			}
		}

		GetContext().TriggerCollection();
	}

	protected override void ReleaseManagedResources()
	{
		// Stays null if only whole-image calls were made.
		if (_storage != null)
		{
			_storage.Dispose();
		}

		base.ReleaseManagedResources();
	}

	/// <summary>
	/// Calculates interpolation weights by Lanczos window (window size = 7)
	/// </summary>
	/// <param name="deltaX">The delta x.</param>
	/// <param name="deltaY">The delta y.</param>
	/// <returns>Interpolation weights by 7x7 values window.</returns>
	private static double[,] CalculateInterpolationWeights(double deltaX, double deltaY)
	{
		double[,] interpolationWeights7x7 = new double[7, 7];

		for (int i = -3; i <= 3; i++)
		{
			// Despite the names, i is the vertical offset scaled by deltaY and j the horizontal
			// offset scaled by deltaX. Results are stored at [j + 3, i + 3], matching
			// Interpolate's [x offset, y offset] lookup.
			double bX = i * deltaY;
			// Lanczos kernel with a = 3. At scale 1 every nonzero offset is an integer, so sin(bπ)
			// is about 0 and the weight is near 0, which leaves the centre at 1.
			double qX = 3.0 * (Math.Sin(bX * Math.PI) * Math.Sin(bX * Math.PI / 3.0)) / (9.8696044010893586 * bX * bX);
			if (Double.IsNaN(qX))
				qX = 1.0; // NaN detected (0/0)

			for (int j = -3; j <= 3; j++)
			{
				double bY = j * deltaX;
				double qY = 3.0 * (Math.Sin(bY * Math.PI) * Math.Sin(bY * Math.PI / 3.0)) / (9.8696044010893586 * bY * bY);
				if (Double.IsNaN(qY))
					qY = 1.0; // NaN detected (0/0)

				double qXY = qY * qX;

				interpolationWeights7x7[(j + 3), (i + 3)] = qXY;
			}
		}

		return interpolationWeights7x7;
	}

	// Data for save-restore state
	private sealed class FilterState
	{
		private int _position;
		private int _offset;

		public int GetPosition()
		{
			return _position;
		}

		public void SetPosition(int value)
		{
			_position = value;
		}

		public int GetOffset()
		{
			return _offset;
		}

		public void SetOffset(int value)
		{
			_offset = value;
		}
	}

	// Abstract storage
	private abstract class BufferBase : DisposableObject
	{
		/// <summary>
		/// Width and height are the full image size and limit the window in Interpolate.
		/// </summary>
		protected readonly double[,] kernel;
		protected readonly int width;
		protected readonly int height;

		protected BufferBase(int width, int height, double[,] weights)
		{
			this.kernel = weights;
			this.width = width;
			this.height = height;
		}

		public abstract void CreateStorage(int capacity);
		public abstract void AddLineData(int[] argb32Pixels, int first, int length, int pos);

		public abstract int Interpolate(int x, int y);
		public abstract void CaptureState(FilterState state);
		public abstract void RestoreState(FilterState state);
	}

	// precalculated storage
	private sealed class RowBuffer : BufferBase
	{
		private int[] _data;
		/// <summary>
		/// Next write position in _data, counted in ints. It wraps to 0 when the array is full, so
		/// the array acts as a ring of rows.
		/// </summary>
		private int _index;

		// if last line position known (the last line is filled partially)
		private int _lastLinePosition;

		public RowBuffer(int width, int height, double[,] weights)
			: base(width, height, weights)
		{
		}

		// store whole data immediatelly
		public void SetSource(int[] pixels)
		{
			_data = pixels;

			// Marks the whole array as written, with the last row as the newest. A 100x50 image
			// (5000 pixels) gives last row 49 and index 5000.
			_lastLinePosition = pixels.Length / width - 1;
			_index = _data.Length;
		}

		// normal storage
		public override void CreateStorage(int capacity)
		{
			_data = new int[capacity];
		}

		public override void AddLineData(int[] argb32Pixels, int first, int count, int position)
		{
			// With capacity 7 * width and full rows, the ring keeps the newest seven rows and
			// overwrites the oldest.
			if (_index == _data.Length)
				_index = 0;

			Array.Copy(argb32Pixels, first, _data, _index, count);
			_index += count;
			_lastLinePosition = position;
		}

		// interpolates weight for point [x, y] and returns int color
		public override int Interpolate(int x, int y)
		{
			double alphaSum = 0;
			double redSum = 0;

			double greenSum = 0;
			double blueSum = 0;

			double max = 0;
			int pos = 0;

			// preparation
			int startX = Math.Max(0, x - 3);
			int endX = Math.Min(width - 1, x + 3);

			int startY = Math.Max(0, y - 3);
			int endY = Math.Min(height - 1, y + 3);

			// pos starts just past row endY, counted back from the newest row, and the loop steps
			// back one row before reading. Example: for a 100x50 whole image and y = 10, endY is
			// 13 and pos is 5000 - 36*100 = 1400, so the first read is at 1300, the start of row
			// 13.
			pos = _index - (_lastLinePosition - endY) * width;

			var data = _data;
			var weights = kernel;

			int rowOffset = 3 - y;
			int columnOffset = 3 - x;

			// main filter loop
			for (int j = endY; j >= startY; j--)
			{
				pos -= width;
				// Stepping back past the start of the ring wraps to the last row slot.
				if (pos < 0)
					pos = data.Length - width;

				int j3 = j + rowOffset;

				// horizontal loop
				for (int i = startX; i <= endX; i++)
				{
					double weight = weights[i + columnOffset, j3];

					int onePixel = data[i + pos];

					byte alpha = (byte)(onePixel >> 24);
					byte red = (byte)(onePixel >> 16);
					byte green = (byte)(onePixel >> 8);
					byte blue = (byte)onePixel;

					// summarize only pixels with non-zero alpha
					if (alpha > 0)
					{
						// Fully transparent pixels add neither colour nor weight, so their colour
						// bytes cannot tint the result.
						alphaSum += weight * alpha;
						redSum += weight * red;

						greenSum += weight * green;
						blueSum += weight * blue;

						max += weight;
					}
				}
			}

			// Dividing by the summed weight of the pixels actually used renormalises the kernel
			// when the window is clipped at an edge or pixels are skipped.
			int ired = (int)(redSum / max + 0.5);
			int igreen = (int)(greenSum / max + 0.5);
			int iblue = (int)(blueSum / max + 0.5);
			int ialpha = (int)(alphaSum / max + 0.5);

			// bounds
			if (ired < 0) ired = 0;
			if (igreen < 0) igreen = 0;
			if (iblue < 0) iblue = 0;
			if (ialpha < 0) ialpha = 0;

			// The kernel's negative lobes can push a channel below 0 or above 255, so both clamps
			// are needed.
			if (ired > 255) ired = 255;
			if (igreen > 255) igreen = 255;
			if (iblue > 255) iblue = 255;
			if (ialpha > 255) ialpha = 255;

			return (ialpha << 24) | (ired << 16) | (igreen << 8) | iblue;
		}

		public override void CaptureState(FilterState data)
		{
			// The ring position and the newest row number are all the state needed to resume
			// buffering.
			data.SetOffset(_lastLinePosition);
			data.SetPosition(_index);
		}

		public override void RestoreState(FilterState data)
		{
			_lastLinePosition = data.GetOffset();
			_index = data.GetPosition();
		}
	}

	// cached storage
	private sealed class StreamRowBuffer : BufferBase
	{
		/// <summary>
		/// Cache stream of capacity * 4 bytes, with each pixel stored as four bytes in the order A,
		/// R, G, B.
		/// </summary>
		private StreamContainer _values;

		private int _index;

		// if last line position known (the last line is filled partially)
		private int _lastLinePosition;

		public StreamRowBuffer(int width, int height, double[,] weights)
			: base(width, height, weights)
		{
		}

		public override void CreateStorage(int capacity)
		{
			_values = Cache.CreateStorage((long) (capacity*4));
		}

		public override void AddLineData(int[] argb32Pixels, int first, int count, int position)
		{
			// Same ring behaviour as RowBuffer, measured in 4-byte pixels.
			if (_index == _values.Length / 4)
				_index = 0;

			// Writes continue sequentially from here, and _index advances once per pixel to stay
			// in step with the stream position.
			_values.Seek(_index*4, SeekOrigin.Begin);
			byte[] buff = new byte[4];

			for (int i = 0; i < count; i++)
			{
				int value = argb32Pixels[first++];

				buff[0] = (byte) (value >> 24);
				buff[1] = (byte) (value >> 16);
				buff[2] = (byte) (value >> 8);
				buff[3] = (byte) (value);
				_values.Write(buff);

				_index++;
			}

			_lastLinePosition = position;
		}

		// interpolates weight for point [x, y] and returns int color
		public override int Interpolate(int x, int y)
		{
			double alphaSum = 0;
			double redSum = 0;

			double greenSum = 0;
			double blueSum = 0;

			double max = 0;

			// preparation
			int startX = Math.Max(0, x - 3);
			int endX = Math.Min(width - 1, x + 3);

			int startY = Math.Max(0, y - 3);
			int endY = Math.Min(height - 1, y + 3);

			// Same row arithmetic as RowBuffer.Interpolate, counted in pixels and multiplied by 4
			// only at each Seek.
			long pos = _index - (_lastLinePosition - endY) * width;

			// main filter loop
			for (int j = endY; j >= startY; j--)
			{
				pos -= width;
				if (pos < 0)
					pos = _values.Length / 4 - width;

				// One seek per row; the window's pixels are then read consecutively from startX.
				_values.Seek((pos + startX) * 4, SeekOrigin.Begin);
				byte[] rgbBytes = new byte[4];

				// horizontal loop
				for (int i = startX; i <= endX; i++)
				{
					double weight = kernel[i - x + 3, j - y + 3];

					_values.Read(rgbBytes);

					byte alpha = rgbBytes[0];
					byte red = rgbBytes[1];
					byte green = rgbBytes[2];
					byte blue = rgbBytes[3];

					// Unlike RowBuffer, every pixel in the window is summed, whatever its alpha.
					alphaSum += weight * alpha;
					redSum += weight * red;

					greenSum += weight * green;
					blueSum += weight * blue;

					max += weight;
				}
			}


			int ired = (int) (redSum/max + 0.5);
			int igreen = (int) (greenSum/max + 0.5);
			int iblue = (int) (blueSum/max + 0.5);
			int ialpha = (int) (alphaSum/max + 0.5);

			// bounds
			if (ired < 0) ired = 0;
			if (igreen < 0) igreen = 0;
			if (iblue < 0) iblue = 0;
			if (ialpha < 0) ialpha = 0;

			if (ired > 255) ired = 255;
			if (igreen > 255) igreen = 255;
			if (iblue > 255) iblue = 255;
			if (ialpha > 255) ialpha = 255;

			return (ialpha << 24) | (ired << 16) | (igreen << 8) | iblue;
		}

		public override void CaptureState(FilterState data)
		{
			data.SetOffset(_lastLinePosition);
			data.SetPosition(_index);
		}

		public override void RestoreState(FilterState data)
		{
			_lastLinePosition = data.GetOffset();
			_index = data.GetPosition();
		}

		protected override void ReleaseManagedResources()
		{
			_values.Dispose();

			base.ReleaseManagedResources();
		}
	}

	// fills a block of output rows from the buffered source rows
	private sealed class RowWorker
	{
		public BufferBase sampler;
		public int stride;

		public double scaleX;
		public int offsetX;
		public int originX;
		public double scaleY;
		public int offsetY;
		public int originY;

		public int rowWidth;
		public int rowCount;
		public NativeMemory.IntPointerAction palette;

		internal unsafe void FillRows(int* target, int* source)
		{
			for (int j = 0; j < rowCount; j++)
			{
				int row = j * stride;
				for (int i = 0; i < rowWidth; i++)
				{
					// Output pixel centres map back to source coordinates by scaling and
					// truncating: scaleX 0.5, i = 3 and no offsets give 0.5 * 3.5 = 1.75, so
					// source x is 1.
					int x = (int)(scaleX * (i + offsetX + originX + 0.5));
					int y = (int)(scaleY * (j + offsetY + originY + 0.5));

					// Output rows in target are stride ints apart, which may be more than
					// rowWidth.
					target[i + row] = sampler.Interpolate(x, y);
				}
			}
		}
	}
}
