/*
 * Resamples a packed-pixel image by averaging blocks of source pixels, filtering output rows in
 * parallel, either in one pass or over successive row batches. The constructor fixes which source
 * columns feed each output column and which source rows feed each output row. Process picks an
 * accumulator for int pixels (8-bit channels) or long pixels (16-bit channels) and runs FilterRow
 * per output row. When a batch ends inside an output row, the partial sums wait in SharedState for
 * the next Process call.
 */
using System;
using System.Threading.Tasks;

internal sealed class SeparableFilter<TPixel> where TPixel : struct
{
	/// <summary>
	/// Describes the source rows behind one output row: size is how many there are, and offset is
	/// the buffer index of their first pixel.
	/// </summary>
	internal sealed class KernelSegment
	{
		private int start;

		private int size;

		private int offset;

		public int GetStart()
		{
			return start;
		}

		public void SetStart(int value)
		{
			start = value;
		}

		public int GetSize()
		{
			return size;
		}

		public void SetSize(int value)
		{
			size = value;
		}

		public int GetOffset()
		{
			return offset;
		}

		public void SetOffset(int value)
		{
			offset = value;
		}
	}

	/// <summary>
	/// Carries progress between Process calls: the output row to resume, its remaining source rows
	/// and partial sums, the source pixels consumed so far, and whether the last batch saved sums.
	/// </summary>
	private sealed class SharedState
	{
		private ChannelSums[] results;

		private int firstRow;

		private int rowCount;

		private int queuedRows;

		private int processedCount;

		public bool HasResults;

		public ChannelSums[] GetResults()
		{
			return results;
		}

		public void SetResults(ChannelSums[] value)
		{
			results = value;
		}

		public int GetFirstRow()
		{
			return firstRow;
		}

		public void SetFirstRow(int value)
		{
			firstRow = value;
		}

		public int GetRowCount()
		{
			return rowCount;
		}

		public void SetRowCount(int value)
		{
			rowCount = value;
		}

		public int GetQueuedRows()
		{
			return queuedRows;
		}

		public void SetQueuedRows(int value)
		{
			queuedRows = value;
		}

		public int GetProcessedCount()
		{
			return processedCount;
		}

		public void SetProcessedCount(int value)
		{
			processedCount = value;
		}
	}

	private sealed class IntPixelAccumulator : IPixelAccumulator
	{
		private int[] pixels;

		public IntPixelAccumulator(int[] pixels)
		{
			this.pixels = pixels;
		}

		public void Accumulate(int index, ref long alpha, ref long red, ref long green, ref long blue, ref int count)
		{
			try
			{
				_ = pixels[index];
			}
			catch (Exception ex)
			{
				global::System.Console.WriteLine(ex);
				throw;
			}
			int pixel = pixels[index];
			// Pixels with alpha 0 are neither summed nor counted, so transparent pixels do not
			// pull the colour average toward their stored channels.
			int pixelAlpha = ((pixel >> 24) & 0xFF);
			if (pixelAlpha > 0)
			{
				alpha += (byte)pixelAlpha;
				red += (byte)(pixel >> 16);
				green += (byte)(pixel >> 8);
				blue += (byte)pixel;
				count++;
			}
		}
	}

	private sealed class LongPixelAccumulator : IPixelAccumulator
	{
		private long[] pixels;

		public LongPixelAccumulator(long[] pixels)
		{
			this.pixels = pixels;
		}

		public void Accumulate(int index, ref long alpha, ref long red, ref long green, ref long blue, ref int count)
		{
			long pixel = pixels[index];
			long pixelAlpha = ((pixel >> 48) & 0xFFFF);
			if (pixelAlpha > 0)
			{
				alpha += (ushort)pixelAlpha;
				red += (ushort)(pixel >> 32);
				green += (ushort)(pixel >> 16);
				blue += (ushort)pixel;
				count++;
			}
		}
	}

	private sealed class RowWorker
	{
		public int FirstRow;

		public int ProcessedBase;

		public int ProcessedDelta;

		public SeparableFilter<TPixel> Owner;

		internal void ProcessRow(int row)
		{
			Owner.FilterRow(row, FirstRow, ProcessedBase, ProcessedDelta, Owner.targetWidth, Owner.targetHeight, Owner.sourceWidth);
		}
	}

	private struct ChannelSums
	{
		private long alphaSum;

		private long redSum;

		private long greenSum;

		private long blueSum;

		private int sampleCount;

		public ChannelSums(long alpha, long red, long green, long blue, int count)
			: this()
		{
			SetAlphaSum(alpha);
			SetRedSum(red);
			SetGreenSum(green);
			SetBlueSum(blue);
			SetSampleCount(count);
		}

		public long GetAlphaSum()
		{
			return alphaSum;
		}

		public void SetAlphaSum(long value)
		{
			alphaSum = value;
		}

		public long GetRedSum()
		{
			return redSum;
		}

		public void SetRedSum(long value)
		{
			redSum = value;
		}

		public long GetGreenSum()
		{
			return greenSum;
		}

		public void SetGreenSum(long value)
		{
			greenSum = value;
		}

		public long GetBlueSum()
		{
			return blueSum;
		}

		public void SetBlueSum(long value)
		{
			blueSum = value;
		}

		public int GetSampleCount()
		{
			return sampleCount;
		}

		public void SetSampleCount(int value)
		{
			sampleCount = value;
		}
	}

	private interface IPixelAccumulator
	{
		void Accumulate(int index, ref long alpha, ref long red, ref long green, ref long blue, ref int count);
	}

	private bool useLongPixels;

	private IPixelAccumulator accumulator;

	private readonly IIndexWriter writer;

	private int[] kernelSizes;

	private KernelSegment[] segments;

	private int sourceWidth;

	private int sourceHeight;

	private int targetWidth;

	private int targetHeight;

	private double scaleX;

	private double scaleY;

	private SharedState state;

	public SeparableFilter(int sourceWidth, int sourceHeight, int targetWidth, int targetHeight, double scaleX, double scaleY, IIndexWriter writer)
	{
		this.sourceWidth = sourceWidth;
		this.sourceHeight = sourceHeight;
		this.targetWidth = targetWidth;
		this.targetHeight = targetHeight;
		this.scaleX = scaleX;
		this.scaleY = scaleY;
		useLongPixels = typeof(TPixel) == typeof(long);
		BuildKernels(targetWidth, targetHeight);
		state = new SharedState();
		this.writer = writer;
	}

	public object GetState()
	{
		return state;
	}

	public void SetState(object value)
	{
		state = (SharedState)value;
	}

	public KernelSegment[] GetSegments()
	{
		return segments;
	}

	public int[] GetKernelSizes()
	{
		return kernelSizes;
	}

	private void BuildKernels(int columns, int rows)
	{
		// Kernel i spans source columns floor(i*scaleX) up to floor((i+1)*scaleX). E.g. scaleX 2.5
		// with 4 columns gives bounds 2, 5, 7, 10 and sizes 2, 3, 2, 3.
		int bound = (int)scaleX;
		double horizontalScale = scaleX;
		double verticalScale = scaleY;
		int[] sizes = new int[columns];
		int previous = 0;
		for (int i = 0; i < columns; i++)
		{
			sizes[i] = bound - previous;
			previous = bound;
			bound = (int)((double)(i + 2) * horizontalScale);
		}
		// Below scale 1 the first kernel can be empty. E.g. scaleX 0.5 and 4 columns give 0, 1, 0,
		// 1; this step turns that into 1, 1, 0, 0, so the sizes still add up to 2.
		if (sizes[0] == 0)
		{
			sizes[0] = 1;
			for (int last = columns - 1; last > 0; last--)
			{
				if (sizes[last] == 1)
				{
					sizes[last] = 0;
					break;
				}
			}
		}
		// Each segment's size is the count of source rows for that output row, and its offset is
		// the sum of all earlier sizes times sourceWidth.
		KernelSegment[] rowSegments = new KernelSegment[rows];
		int previousRow = 0;
		bound = (int)verticalScale;
		int offset = 0;
		for (int j = 0; j < rows; j++)
		{
			KernelSegment newSegment = new KernelSegment();
			newSegment.SetSize(bound - previousRow);
			newSegment.SetOffset(offset);
			KernelSegment segment = newSegment;
			offset += segment.GetSize() * sourceWidth;
			previousRow = bound;
			bound = (int)((double)(j + 2) * verticalScale);
			rowSegments[j] = segment;
		}
		if (rowSegments[0].GetSize() == 0)
		{
			rowSegments[0].SetSize(1);
		}
		int start = -rowSegments[0].GetSize();
		for (int k = 0; k < rowSegments.Length; k++)
		{
			KernelSegment current = rowSegments[k];
			start += current.GetSize();
			current.SetStart(start);
		}
		kernelSizes = sizes;
		segments = rowSegments;
	}

	private void FilterRow(int row, int firstRow, int processedBase, int available, int columns, int rowLimit, int stride)
	{
		KernelSegment segment = segments[row];
		int rowCount = segment.GetSize();
		// A segment with no source rows is skipped here; its output row is filled by the write
		// loop of the nearest earlier row.
		if (rowCount == 0)
		{
			return;
		}
		int columnOffset = 0;
		int startRow = 1;
		ChannelSums[] sums = new ChannelSums[columns];
		// Resumes the row cut off by the previous batch: the saved sums are restored, rowCount
		// becomes the saved remainder and the loop starts at k = 0.
		if (row != 0 && row == firstRow && state.GetFirstRow() == row && state.GetRowCount() > 0)
		{
			lock (state)
			{
				if (state.GetResults() != null)
				{
					sums = state.GetResults();
				}
				rowCount = state.GetRowCount();
				startRow = 0;
			}
		}
		// The batch's first row starts at index 0 of the current buffer; every other row subtracts
		// the pixels already consumed in earlier batches from its segment offset.
		int rowOffset = ((row != firstRow) ? (segment.GetOffset() - processedBase) : 0);
		bool incomplete = false;
		int stopRow = rowCount;
		for (int j = 0; j < columns; j++)
		{
			int kernelSize = kernelSizes[j];
			ChannelSums current = sums[j];
			long alpha = current.GetAlphaSum();
			long red = current.GetRedSum();
			long green = current.GetGreenSum();
			long blue = current.GetBlueSum();
			int count = current.GetSampleCount();
			int offset = rowOffset;
			for (int k = startRow; k <= rowCount; k++)
			{
				int index = offset + columnOffset;
				// The index has passed the pixels present in this buffer, so the rest of this
				// block arrives in a later batch; stopRow records where the loop stopped.
				if (index >= available)
				{
					incomplete = true;
					stopRow = k;
					break;
				}
				for (int l = 1; l <= kernelSize; l++)
				{
					accumulator.Accumulate(index, ref alpha, ref red, ref green, ref blue, ref count);
					index++;
				}
				offset += stride;
			}
			sums[j] = new ChannelSums(alpha, red, green, blue, count);
			columnOffset += kernelSize;
		}
		// The row is not written yet. Its sums and remaining row count go to the shared state,
		// under a lock because rows run in parallel.
		if (incomplete)
		{
			lock (state)
			{
				SavePartialState(row, rowCount - stopRow, sums);
			}
			return;
		}
		TPixel[] results = new TPixel[columns];
		for (int m = 0; m < columns; m++)
		{
			int size = kernelSizes[m];
			ChannelSums total = sums[m];
			long alphaSum = total.GetAlphaSum();
			long redSum = total.GetRedSum();
			long greenSum = total.GetGreenSum();
			long blueSum = total.GetBlueSum();
			if (segment.GetSize() > 0 && size > 0)
			{
				// A block with no opaque pixels has count 0 and all sums 0, and the divisor of 1
				// keeps the result at 0. E.g. an alpha sum of 510 over count 2 gives 255.
				int divisor = ((total.GetSampleCount() > 0) ? total.GetSampleCount() : 1);
				long alphaValue = alphaSum / divisor;
				long redValue = redSum / divisor;
				long greenValue = greenSum / divisor;
				long blueValue = blueSum / divisor;
				if (useLongPixels)
				{
					results[m] = (TPixel)(object)(alphaValue << 48 | (redValue << 32) | (greenValue << 16) | blueValue);
				}
				else
				{
					results[m] = (TPixel)(object)((byte)alphaValue << 24 | (((byte)redValue << 16) & 0xFFFFFF) | (((byte)greenValue << 8) & 0xFFFF) | ((byte)blueValue & 0xFF));
				}
			}
			else if (size <= 0 && m > 0)
			{
				results[m] = results[m - 1];
			}
		}
		// Writes the row, then writes the same results to each following row whose segment has
		// size 0. It stops at the first row that has source rows of its own, or at the last row.
		int nextSize = 0;
		int outputRow = row;
		while (nextSize == 0)
		{
			lock (writer)
			{
				if (useLongPixels)
				{
					((IRowWriter)(object)writer).WriteRow(new BlockRegion(0, outputRow, columns, 1), (long[])(object)results, new ColorBuffer(0, outputRow), new ColorBuffer(columns, outputRow + 1));
				}
				else
				{
					writer.WriteIndices(new BlockRegion(0, outputRow, columns, 1), (int[])(object)results, new ColorBuffer(0, outputRow), new ColorBuffer(columns, outputRow + 1));
				}
			}
			outputRow++;
			if (outputRow >= segments.Length || outputRow >= rowLimit)
			{
				break;
			}
			nextSize = segments[outputRow].GetSize();
		}
	}

	public void Process(BlockRegion region, TPixel[] pixels)
	{
		accumulator = ((!useLongPixels) ? ((IPixelAccumulator)new IntPixelAccumulator((int[])(object)pixels)) : ((IPixelAccumulator)new LongPixelAccumulator((long[])(object)pixels)));
		// A region with fewer rows than the source is one batch of a streamed image; otherwise the
		// whole image is present and every output row is filtered at once.
		if (region.t() < sourceHeight)
		{
			RowWorker worker = new RowWorker();
			worker.Owner = this;
			double outputPerRow = 1.0 / scaleY;
			int availableRows = region.t();
			worker.FirstRow = state.GetFirstRow();
			// E.g. scaleY 2 with 5 available rows gives ceil(2.5) = 3 output rows, counted from
			// the saved first row.
			int outputRows = (int)Math.Ceiling((double)availableRows * outputPerRow);
			int endRow = worker.FirstRow + outputRows;
			state.HasResults = false;
			worker.ProcessedBase = state.GetProcessedCount();
			// FilterRow uses this product as the bound on buffer indexes, and it is added to the
			// processed count once the batch is done.
			worker.ProcessedDelta = availableRows * region.c();
			Parallel.For(worker.FirstRow, endRow, worker.ProcessRow);
			SharedState shared = state;
			shared.SetProcessedCount(shared.GetProcessedCount() + worker.ProcessedDelta);
			// If no row saved partial sums, the next batch starts at endRow with nothing pending;
			// otherwise the saved row and sums stay for the next call.
			if (!state.HasResults)
			{
				state.SetFirstRow(endRow);
				state.SetRowCount(0);
				state.SetQueuedRows(0);
				state.SetResults(null);
			}
		}
		else
		{
			Parallel.For(0, targetHeight, ProcessFullRow);
		}
	}

	private void SavePartialState(int row, int remainingRows, ChannelSums[] sums)
	{
		state.SetFirstRow(row);
		state.SetRowCount(remainingRows);
		state.SetResults(sums);
		state.HasResults = true;
	}

	private void ProcessFullRow(int row)
	{
		FilterRow(row, 0, 0, sourceWidth * sourceHeight, targetWidth, targetHeight, sourceWidth);
	}
}
