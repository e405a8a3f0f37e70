/*
 * Holds a plane of wavelet coefficients split into 32×32 emy blocks and rebuilds signed 8-bit
 * samples from them. Allocate sizes the plane and creates the blocks. RenderToBytes reads every
 * block in raster order into one sample array, undoes the transform from scale 16 down to 1 (or
 * down to 2, followed by replication), and WriteSamples rounds and clamps the results into the
 * output. RenderBlock does the same for one rectangle at a chosen subsample. It reads only as many
 * coefficients per block as its level needs and transforms only the regions that feed the
 * requested area.
 */
using System;
using System.Text;

[Configuration(FormatKind.Binary)]
internal sealed class WaveletCoefficientBlock
{
	/// <summary>
	/// Row count rounded up to a multiple of 32 by Allocate.
	/// </summary>
	[Serialized]
	private int height;

	[Serialized]
	private emy[] blocks;

	/// <summary>
	/// Column count rounded up to a multiple of 32; it is the row stride of the full sample array.
	/// </summary>
	[Serialized]
	private int paddedWidth;

	/// <summary>
	/// The unrounded row count, passed to Allocate as rows.
	/// </summary>
	[Serialized]
	private int width;

	/// <summary>
	/// The unrounded column count, passed to Allocate as columns.
	/// </summary>
	[Serialized]
	private int left;

	/// <summary>
	/// paddedWidth * height / 1024, one per 32×32 block.
	/// </summary>
	[Serialized]
	private int blockCount;

	[Serialized]
	private int depth;

	[DefaultConstructor]
	public WaveletCoefficientBlock()
	{
	}

	public WaveletCoefficientBlock(int columns, int rows)
	{
		this.Allocate(columns, rows);
	}

	public int Height()
	{
		return this.height;
	}

	public void Height(int value)
	{
		if (this.Height() != value)
		{
			this.height = value;
		}
	}

	public int PaddedWidth()
	{
		return this.paddedWidth;
	}

	public void PaddedWidth(int value)
	{
		if (this.PaddedWidth() != value)
		{
			this.paddedWidth = value;
		}
	}

	public int Width()
	{
		return this.width;
	}

	private void Width(int value)
	{
		if (this.Width() != value)
		{
			this.width = value;
		}
	}

	public int Left()
	{
		return this.left;
	}

	public void Left(int value)
	{
		if (this.Left() != value)
		{
			this.left = value;
		}
	}

	public int BlockCount()
	{
		return this.blockCount;
	}

	private void BlockCount(int value)
	{
		if (this.BlockCount() != value)
		{
			this.blockCount = value;
		}
	}

	public int Depth()
	{
		return this.depth;
	}

	private void Depth(int value)
	{
		if (this.Depth() != value)
		{
			this.depth = value;
		}
	}

	internal emy[] Blocks()
	{
		return this.blocks;
	}

	internal void Blocks(emy[] value)
	{
		if (this.Blocks() != value)
		{
			this.blocks = value;
		}
	}

	/// <summary>
	/// Copies every field, then replaces the shared blocks array with a separate copy whose first
	/// BlockCount entries are bacn results of the originals. Exceptions are caught, and a failure
	/// before clone is assigned returns null.
	/// </summary>
	public WaveletCoefficientBlock Clone3()
	{
		WaveletCoefficientBlock clone = null;
		try
		{
			WaveletCoefficientBlock copy = new WaveletCoefficientBlock();
			copy.Height(this.Height());
			copy.Blocks(this.Blocks());
			copy.PaddedWidth(this.PaddedWidth());
			copy.Width(this.Width());
			copy.Left(this.Left());
			copy.BlockCount(this.BlockCount());
			copy.Depth(this.Depth());
			clone = copy;
			emy[] blocksCopy = (emy[])this.Blocks().Clone();
			clone.Blocks(blocksCopy);
			for (int i = 0; i < this.BlockCount(); i++)
			{
				blocksCopy[i] = blocksCopy[i].bacn();
			}
		}
		catch (Exception)
		{
		}

		return clone;
	}

	/// <summary>
	/// offset is the output index of the first sample, rowStride is the distance between output
	/// rows and pixelStride is the distance between samples in a row, so interleaved buffers can be
	/// written.
	/// </summary>
	public void RenderToBytes(int offset, sbyte[] output, int rowStride, int pixelStride, bool halfResolution)
	{
		short[] samples = new short[this.PaddedWidth() * this.Height()];
		short[] buffer = new short[1024];
		int rowOffset = 0;
		emy[] blockArray = this.Blocks();
		int blockIndex = 0;
		int target = 0;
		// Blocks are read in raster order; with PaddedWidth 128 there are 4 blocks per row, so
		// block 5 fills rows 32 to 63 and columns 32 to 63.
		for (int y = 0; y < this.Height(); y += 32)
		{
			for (int x = 0; x < this.PaddedWidth(); x += 32)
			{
				// bacq fills the 1024-entry buffer given a count of 64, and the buffer is copied
				// as 32 rows of 32 into the block's place in samples.
				blockArray[blockIndex++].bacq(buffer, 0, 64);
				target = rowOffset + x;
				int row = 0;
				int source = 0;
				while (row < 32)
				{
					Array.Copy(buffer, source, samples, target, 32);
					source += 32;
					target += this.PaddedWidth();
					row++;
				}
			}

			rowOffset += 32 * this.PaddedWidth();
		}

		// With halfResolution the transform stops at scale 2, so only even rows and columns are
		// rebuilt. The loop then copies each such sample to its right, lower and lower-right
		// neighbours, filling each 2×2 cell with one value.
		if (halfResolution)
		{
			WaveletCoefficientBlock.InverseTransform(samples, 0, this.Left(), this.Width(), this.PaddedWidth(), 32, 2);
			rowOffset = 0;
			int rowIndex = 0;
			while (rowIndex < this.Height())
			{
				int columnIndex = 0;
				while (columnIndex < this.PaddedWidth())
				{
					samples[rowOffset + this.PaddedWidth()] = samples[rowOffset];
					samples[rowOffset + this.PaddedWidth() + 1] = samples[rowOffset];
					samples[rowOffset + 1] = samples[rowOffset];
					columnIndex += 2;
					rowOffset += 2;
				}

				rowIndex += 2;
				rowOffset += this.PaddedWidth();
			}
		}
		else
		{
			// Full resolution runs scales 16, 8, 4, 2 and 1.
			WaveletCoefficientBlock.InverseTransform(samples, 0, this.Left(), this.Width(), this.PaddedWidth(), 32, 1);
		}

		rowOffset = 0;
		this.WriteSamples(offset, output, rowStride, pixelStride, rowOffset, samples);
	}

	public void RenderBlock(int subsample, Bounds2 region, int offset, sbyte[] output, int rowStride, int pixelStride, bool halfResolution)
	{
		int level = 0;
		// level counts halvings of 32 until the value is no larger than subsample, capped at 5.
		// For example, subsample 4 gives level 3 and cellSize 8, so each block covers an 8×8 cell.
		while (level < 5 && 32 >> level > subsample)
		{
			level++;
		}

		int cellSize = 1 << level;
		Bounds2 bounds = this.ValidateRegion(subsample, region, level);
		Bounds2[] regions = new Bounds2[8];
		Bounds2[] expanded = new Bounds2[8];
		for (int i = 0; i < 8; i++)
		{
			regions[i] = new Bounds2();
			expanded[i] = new Bounds2();
		}

		int scale = 1;
		regions[level] = region.bfjo();
		expanded[level] = region.bfjo();
		// Walks from the requested level down to 0. Each finer entry is given a margin of 3*scale
		// through bfjp (matching the farthest neighbour Lift reads, three steps away) and bounds
		// through bfjq, and scale doubles each time.
		for (int j = level - 1; j >= 0; j--)
		{
			regions[j] = expanded[j + 1];
			regions[j].bfjp(3 * scale, 3 * scale);
			regions[j].bfjq(regions[j], bounds);
			scale += scale;
			// Edges are masked to multiples of scale, and adding scale - 1 first rounds up; with
			// scale 4, 13 becomes 16 with the addition and 12 without.
			expanded[j].bfiz(regions[j].bfiy() + scale - 1 & ~(scale - 1));
			expanded[j].bfiv(regions[j].bfiu() & ~(scale - 1));
			expanded[j].bfjh(regions[j].bfjg() + scale - 1 & ~(scale - 1));
			expanded[j].bfjd(regions[j].bfjc() & ~(scale - 1));
		}

		Bounds2 area = new Bounds2();
		// Aligns regions[0] to whole cells, with first edges rounded down and far edges rounded
		// up; with cellSize 8, 17 becomes 24 and 16 stays 16.
		area.bfiz(regions[0].bfiy() & ~(cellSize - 1));
		area.bfjh(regions[0].bfjg() & ~(cellSize - 1));
		area.bfiv((regions[0].bfiu() - 1 & ~(cellSize - 1)) + cellSize);
		area.bfjd((regions[0].bfjc() - 1 & ~(cellSize - 1)) + cellSize);
		int stride = area.bfjn();
		short[] samples = new short[stride * area.bfjm()];
		// Each block spans cellSize area units, so shifting area's origin right by level gives
		// block coordinates; at level 3, origin column 16 starts at block column 2.
		int blocksPerRow = this.PaddedWidth() >> 5;
		int firstBlock = (area.bfjg() >> level) * blocksPerRow + (area.bfiy() >> level);
		short[] buffer = new short[1024];
		this.GatherCoefficients(area, cellSize, stride, level, firstBlock, blocksPerRow, regions, buffer, samples);
		scale = cellSize;
		WaveletCoefficientBlock.ApplyLevels(halfResolution, level, regions, scale, area, stride, samples);
		Bounds2 target = region.bfjo();
		target.utq(-area.bfiy(), -area.bfjg());
		int row = target.bfjg();
		int sourceRow = target.bfjg() * stride;
		int outputRow = offset;
		while (row < target.bfjc())
		{
			int column = target.bfiy();
			int outputIndex = outputRow;
			while (column < target.bfiu())
			{
				// Adds 32 and shifts right by 6 to round into 8-bit range, then clamps. For
				// example, 1000 gives 16, and -10000 gives -156, which is clamped to -128.
				int value = samples[sourceRow + column] + 32 >> 6;
				if (value < -128)
				{
					value = -128;
				}
				else if (value > 127)
				{
					value = 127;
				}

				output[outputIndex] = (sbyte)value;
				column++;
				outputIndex += pixelStride;
			}

			outputRow += rowStride;
			sourceRow += stride;
			row++;
		}
	}

	/// <summary>
	/// Example: 100 columns and 50 rows give Left 100, Width 50, PaddedWidth 128, Height 64 and 8
	/// blocks; &amp; -32 clears the low five bits.
	/// </summary>
	public WaveletCoefficientBlock Allocate(int columns, int rows)
	{
		this.Left(columns);
		this.Width(rows);
		this.PaddedWidth(columns + 32 - 1 & -32);
		this.Height(rows + 32 - 1 & -32);
		this.BlockCount(this.PaddedWidth() * this.Height() / 1024);
		// Creates a new array of new blocks, replacing any previous contents.
		this.Blocks(new emy[this.BlockCount()]);
		for (int i = 0; i < this.Blocks().Length; i++)
		{
			this.Blocks()[i] = new emy();
		}

		return this;
	}

	/// <summary>
	/// Runs one vertical and one horizontal Lift pass per scale, from startScale / 2 down to
	/// minScale, halving each time; startScale 32 with minScale 1 runs 16, 8, 4, 2, 1. Only lines
	/// that are multiples of scale, counted from data[offset], are touched.
	/// </summary>
	private static void InverseTransform(short[] data, int offset, int columns, int rows, int stride, int startScale, int minScale)
	{
		for (int scale = startScale >> 1; scale >= minScale; scale >>= 1)
		{
			int column = 0;
			while (column < columns)
			{
				// Vertical pass: the step is scale rows, and the column ends at rows * stride.
				WaveletCoefficientBlock.Lift(data, offset, column, column + rows * stride, column, scale * stride);
				column += scale;
			}

			int row = 0;
			while (row < rows)
			{
				WaveletCoefficientBlock.Lift(data, offset, row * stride, row * stride + columns, row * stride, scale);
				row += scale;
			}
		}
	}

	/// <summary>
	/// Works on the samples at start, start + step, and so on, below upper. It first subtracts a
	/// four-tap prediction from the even-numbered positions, then adds a correction to the odd ones
	/// using the updated even values, so the two phases must run in this order. Neighbours past
	/// upper count as 0.
	/// </summary>
	private static void Lift(short[] data, int offset, int lower, int upper, int start, int step)
	{
		int position = start;
		int p0 = 0;
		int p1 = 0;
		int p2 = 0;
		int p3 = 0;
		int triple = 3 * step;
		WaveletCoefficientBlock.CheckRange(lower, upper, position);
		p3 = ((position + step < upper) ? ((int)data[offset + position + step]) : 0);
		while (position + triple < upper)
		{
			p0 = p1;
			p1 = p2;
			p2 = p3;
			p3 = (int)data[offset + position + triple];
			// The even update subtracts (9*(p1+p2) - (p0+p3) + 16) >> 5, where p1 and p2 are one
			// step away and p0 and p3 are three steps away; with p1 = p2 = 10 and zeros elsewhere
			// it subtracts 6.
			data[offset + position] = (short)((int)data[offset + position] - (9 * (p1 + p2) - (p0 + p3) + 16 >> 5));
			position += triple - step;
		}

		// Near the end, right neighbours past upper are fed in as 0.
		while (position < upper)
		{
			p0 = p1;
			p1 = p2;
			p2 = p3;
			p3 = 0;
			data[offset + position] = (short)((int)data[offset + position] - (9 * (p1 + p2) - (p0 + p3) + 16 >> 5));
			position += step + step;
		}

		position = start + step;
		p0 = 0;
		p1 = (int)data[offset + position - step];
		p2 = ((position + step < upper) ? ((int)data[offset + position + step]) : 0);
		p3 = ((position + triple < upper) ? ((int)data[offset + position + triple]) : 0);
		// The first odd sample gets the rounded average of its two neighbours, or only the left
		// one when no right one exists.
		if (position < upper)
		{
			int delta = p1;
			if (position + step < upper)
			{
				delta = p1 + p2 + 1 >> 1;
			}

			data[offset + position] = (short)((int)data[offset + position] + delta);
			position += step + step;
		}

		while (position + triple < upper)
		{
			p0 = p1;
			p1 = p2;
			p2 = p3;
			p3 = (int)data[offset + position + triple];
			// The odd update adds (9*(p1+p2) - (p0+p3) + 8) >> 4; with 10, 10 and zeros it adds
			// 11.
			int correction = 9 * (p1 + p2) - (p0 + p3) + 8 >> 4;
			data[offset + position] = (short)((int)data[offset + position] + correction);
			position += triple - step;
		}

		// FinishLift handles the last one or two odd samples, whose three-step neighbour lies past
		// upper.
		WaveletCoefficientBlock.FinishLift(data, offset, upper, step, position, p1, p2, p3);
	}

	private static void CheckRange(int lower, int upper, int value)
	{
		// Both ends are allowed, so value may equal upper; anything outside throws.
		if (value < lower || value > upper)
		{
			throw new Exception(StringTable.GetString(1522923904));
		}
	}

	private static void FinishLift(short[] data, int offset, int upper, int step, int position, int p1, int p2, int p3)
	{
		if (position + step < upper)
		{
			p1 = p2;
			p2 = p3;
			p3 = 0;
			int delta = p1 + p2 + 1 >> 1;
			data[offset + position] = (short)((int)data[offset + position] + delta);
			position += step + step;
		}

		if (position < upper)
		{
			p1 = p2;
			p2 = p3;
			p3 = 0;
			int delta = p1;
			data[offset + position] = (short)((int)data[offset + position] + delta);
		}
	}

	/// <summary>
	/// Undoes the transform one level at a time, starting at cellSize and halving. Each level runs
	/// a single scale on its own region, moved into area's coordinates.
	/// </summary>
	private static void ApplyLevels(bool halfResolution, int levels, Bounds2[] regions, int scale, Bounds2 area, int stride, short[] data)
	{
		for (int i = 0; i < levels; i++)
		{
			Bounds2 region = regions[i];
			region.bfiz(region.bfiy() & ~(scale - 1));
			region.bfjh(region.bfjg() & ~(scale - 1));
			region.utq(-area.bfiy(), -area.bfjg());
			// This is reached only when levels is 5, on its last pass. Each sample pair on an even
			// row is copied into the row below, and the method returns instead of transforming.
			if (halfResolution && i >= 4)
			{
				int row = region.bfjg();
				int index = region.bfjg() * stride;
				while (row < region.bfjc())
				{
					for (int column = region.bfiy(); column < region.bfiu(); column += 2)
					{
						data[index + column + stride] = data[index + column];
						data[index + column + stride + 1] = data[index + column + 1];
					}

					row += 2;
					index += stride + stride;
				}

				return;
			}

			WaveletCoefficientBlock.InverseTransform(data, region.bfjg() * stride + region.bfiy(), region.bfjn(), region.bfjm(), stride, scale, scale >> 1);
			scale >>= 1;
		}
	}

	/// <summary>
	/// Copies coefficients from every block overlapping area into samples, one cell per block,
	/// working along each row of blocks.
	/// </summary>
	private void GatherCoefficients(Bounds2 area, int cellSize, int stride, int level, int blockIndexStart, int blocksPerRow, Bounds2[] regions, short[] buffer, short[] samples)
	{
		int row = area.bfjg();
		int rowBase = 0;
		while (row < area.bfjc())
		{
			int column = area.bfiy();
			int blockIndex = blockIndexStart;
			int cellBase = rowBase;
			while (column < area.bfiu())
			{
				emy block = this.Blocks()[blockIndex];
				int effectiveLevel = level;
				// When level is above 2, blocks outside regions[2] are read only to level 2, which
				// fills a 4×4 grid spaced 1 << (level - 2) apart within the cell.
				bool outside = column + 31 < regions[2].bfiy() || column > regions[2].bfiu() || row + 31 < regions[2].bfjg();
				if (level > 2 && (outside || row > regions[2].bfjc()))
				{
					effectiveLevel = 2;
				}

				// (4^effectiveLevel + 15) / 16, which is 64 for level 5, 4 for level 3 and 1 for
				// level 2.
				int chunkCount = (1 << effectiveLevel + effectiveLevel) + 15 >> 4;
				int step = 1 << level - effectiveLevel;
				int rowStep = stride << level - effectiveLevel;
				int sourceStep = 32 >> effectiveLevel;
				int sourceRowStep = sourceStep << 5;
				block.bacq(buffer, 0, chunkCount);
				int sourceIndex = 0;
				int targetRow = cellBase;
				// Reads the buffer as a 32-wide grid sampled every sourceStep entries in both
				// directions. Each row advances sourceIndex by exactly 32, so adding sourceRowStep
				// - 32 moves to the next sampled row; with effectiveLevel 3, 8×8 values are read.
				for (int k = 0; k < cellSize; k += step)
				{
					for (int m = 0; m < cellSize; m += step)
					{
						samples[targetRow + m] = buffer[sourceIndex];
						sourceIndex += sourceStep;
					}

					targetRow += rowStep;
					sourceIndex += sourceRowStep - 32;
				}

				column += cellSize;
				blockIndex++;
				cellBase += cellSize;
			}

			row += cellSize;
			// A row of cells spans cellSize sample rows, which is stride << level entries.
			rowBase += stride << level;
			blockIndexStart += blocksPerRow;
		}
	}

	private Bounds2 ValidateRegion(int subsample, Bounds2 region, int level)
	{
		// subsample must equal 32 >> level exactly, region must not report bfjk, and region must
		// fit within the image size divided by subsample, rounded up; Left 100 at subsample 8
		// allows up to 13 columns.
		if (subsample != 32 >> level)
		{
			throw new ArgumentException(StringTable.GetString(1522923605));
		}

		if (region.bfjk())
		{
			throw new ArgumentException(StringTable.GetString(1522923559));
		}

		Bounds2 bounds = new Bounds2(0, 0, (this.Left() + subsample - 1) / subsample, (this.Width() + subsample - 1) / subsample);
		if (region.bfiy() < 0 || region.bfjg() < 0 || region.bfiu() > bounds.bfiu() || region.bfjc() > bounds.bfjc())
		{
			throw new ArgumentException(StringTable.GetString(1522923533) + region.bfiy().ToString() + StringTable.GetString(1522929999) + region.bfjg().ToString() + StringTable.GetString(1522929999) + region.bfiu().ToString() + StringTable.GetString(1522929999) + region.bfjc().ToString() + StringTable.GetString(1522929999) + bounds.bfiu().ToString() + StringTable.GetString(1522929999) + bounds.bfjc().ToString());
		}

		return bounds;
	}

	/// <summary>
	/// Writes Width() rows of Left() samples each, reading source rows PaddedWidth apart, with the
	/// same rounding and clamping as RenderBlock.
	/// </summary>
	private void WriteSamples(int offset, sbyte[] output, int rowStride, int pixelStride, int sourceIndex, short[] samples)
	{
		int row = 0;
		for (int rowStart = offset; row < this.Width(); rowStart += rowStride)
		{
			int column = 0;
			int target = rowStart;
			while (column < this.Left())
			{
				int value = (int)samples[sourceIndex + column] + 32 >> 6;
				if (value < -128)
				{
					value = -128;
				}
				else if (value > 127)
				{
					value = 127;
				}

				output[target] = (sbyte)value;
				column++;
				target += pixelStride;
			}

			sourceIndex += this.PaddedWidth();
			row++;
		}
	}

	/// <summary>
	/// Counts, across all blocks, the indices 0 to 63 for which baco returns non-null.
	/// </summary>
	private int CountNonEmpty()
	{
		int count = 0;
		for (int i = 0; i < this.BlockCount(); i++)
		{
			for (int j = 0; j < 64; j++)
			{
				if (this.Blocks()[i].baco(j) != null)
				{
					count++;
				}
			}
		}

		return count;
	}

	/// <summary>
	/// Calls bacr on indices firstBand to 63 of every block. Level 2 or 3 starts at 16, 4 to 7
	/// starts at 4, and 8 or more starts at 1; below 2 nothing is called.
	/// </summary>
	private void ClearHighBands(int level)
	{
		int firstBand = 1;
		if (level >= 2)
		{
			if (level < 4)
			{
				firstBand = 16;
			}
			else if (level < 8)
			{
				firstBand = 4;
			}

			for (int i = 0; i < this.Blocks().Length; i++)
			{
				for (int j = firstBand; j < 64; j++)
				{
					this.Blocks()[i].bacr(j);
				}
			}
		}
	}
}
