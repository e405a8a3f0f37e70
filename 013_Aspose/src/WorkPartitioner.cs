/*
 * Splits an image region into work items and feeds them to a processor chunk by chunk, shrinking
 * the chunk when memory runs short. Run builds the item list, either the region itself or
 * full-width single rows in four-pass interlaced order. It passes the list to RunAdaptive when the
 * processor reports its memory needs, else to RunSimple. Both loops check for an interrupt and
 * report progress on every step. They use ChunkCursor to walk the items and to shrink or split the
 * current chunk after a failure.
 */
using System;
using System.Collections.Generic;

internal sealed class WorkPartitioner
{
	/// <summary>
	/// Shared by all runs; selects the allocator that the memory-fit checks consult.
	/// </summary>
	public static AllocationMode timeBudget;

	public WorkPartitioner()
	{
	}

	public static void PartitionAndRun(BlockRegion region, int width, int height, IProcessor2 processor, IProfileProvider profile)
	{
		if (region.GetBottom() > height)
		{
			throw new ArgumentOutOfRangeException(StringTable.Get(2013409629), StringTable.Get(2013409600));
		}
		if (region.GetRight() > width)
		{
			throw new ArgumentOutOfRangeException(StringTable.Get(2013409565), StringTable.Get(2013409536));
		}
		WorkPartitioner.Run(region, processor, RowOrder.Interlaced, width, height, profile);
	}

	public static void RunWhole(BlockRegion region, IProcessor2 processor, IProfileProvider profile)
	{
		WorkPartitioner.Run(region, processor, RowOrder.Sequential, 0, 0, profile);
	}

	private static void Run(BlockRegion region, IProcessor2 processor, RowOrder order, int width, int height, IProfileProvider profile)
	{
		if (processor == null)
		{
			throw new ArgumentNullException(StringTable.Get(2013409759));
		}
		if (region.GetWidth() <= 0 || region.GetHeight() <= 0 || region.GetX() < 0 || region.GetY() < 0)
		{
			throw new ArgumentOutOfRangeException(StringTable.Get(2013409730), StringTable.Get(2013409737));
		}
		List<BlockRegion> list = new List<BlockRegion>(0);
		if (order == RowOrder.Interlaced)
		{
			int passes = 0;
			int limit = region.GetBottom();
			// Passes records the highest interlace group the rows touch: 4 for odd rows, 3 for
			// rows that are 2 mod 4, 2 for 4 mod 8 and 1 for 0 mod 8. Any eight rows include an
			// odd one, so tall regions skip the scan.
			if (region.GetHeight() >= 8)
			{
				passes = 4;
			}
			else
			{
				for (int i = region.GetY(); i < limit; i++)
				{
					if (i % 2 == 1)
					{
						passes = 4;
						break;
					}
					if (i % 4 == 2)
					{
						passes = 3;
						continue;
					}
					int phase = i % 8;
					if (phase == 4)
					{
						passes = Math.Max(passes, 2);
					}
					else if (phase == 0)
					{
						passes = Math.Max(passes, 1);
					}
				}
			}
			// Passes are built from the highest down, and each lower pass is inserted in front.
			// The list ends as rows 0, 8, …, then 4, 12, …, then 2, 6, …, then the odd rows. Only
			// the highest pass stops at the region bottom; lower passes run from row 0 to the full
			// height. Example: Y 0, height 3 and image height 10 give 0, 8, 4, 2, 6, 1.
			if (passes == 4)
			{
				for (int j = 1; j < limit; j += 2)
				{
					list.Add(new BlockRegion(0, j, width, 1));
				}
				limit = height;
			}
			if (passes >= 3)
			{
				int insertIndex = 0;
				for (int k = 2; k < limit; k += 4)
				{
					list.Insert(insertIndex++, new BlockRegion(0, k, width, 1));
				}
				limit = height;
			}
			if (passes >= 2)
			{
				int insertIndex = 0;
				for (int l = 4; l < limit; l += 8)
				{
					list.Insert(insertIndex++, new BlockRegion(0, l, width, 1));
				}
				limit = height;
			}
			if (passes >= 1)
			{
				int insertIndex = 0;
				for (int m = 0; m < limit; m += 8)
				{
					list.Insert(insertIndex++, new BlockRegion(0, m, width, 1));
				}
			}
		}
		else
		{
			list.Add(region);
		}
		if (processor is IMemoryAwareProcessor)
		{
			WorkPartitioner.RunAdaptive((IMemoryAwareProcessor)processor, list, profile);
		}
		else
		{
			WorkPartitioner.RunSimple(processor, list, profile);
		}
	}

	private static void RunAdaptive(IMemoryAwareProcessor processor, IList<BlockRegion> regions, IProfileProvider profile)
	{
		InterruptMonitor monitor = ImageMetadata.GetInterruptMonitor();
		ChunkCursor cursor = new ChunkCursor(regions);
		ProgressCounter progress = ProgressCounter.Create(regions.Count, profile);
		while (!cursor.IsExhausted())
		{
			if (monitor != null && monitor.IsInterruptRequested())
			{
				throw new OperationInterruptedException(StringTable.Get(2013449164));
			}
			RenderTracer.Report((IProfileSource)progress, PolicyKind.Default);
			BlockRegion chunk = cursor.CurrentChunk();
			try
			{
				ulong required = processor.GetRegionMemory(chunk);
				bool fits;
				ulong limit = (ulong)((IHasSource)processor).GetSource().GetMemoryLimit(processor);
				// A limit of zero means no limit; a positive limit below the need is a miss
				// without asking the allocator.
				if (limit > 0L && limit < required)
				{
					fits = false;
				}
				else
				{
					fits = ComputeEngine.GetAllocator(WorkPartitioner.timeBudget).CanAllocate(required);
				}
				if (fits)
				{
					processor.Process(chunk);
					cursor.Advance();
					// The done flag is cleared only after a chunk succeeds, so the next miss runs
					// a full ShrinkToFit search instead of just halving.
					cursor.ClearDone();
				}
				else
				{
					cursor.ShrinkToFit(processor);
				}
				((IHasSource)processor).GetSource().Release();
			}
			catch (SplitRequiredException ex)
			{
				// The processor can ask for the chunk to be cut into parts; the cursor sets its
				// row step to the chunk height divided by that count.
				cursor.SplitBy((int)ex.GetPartCount());
			}
			catch (OutOfMemoryException)
			{
				GC.Collect();
				// The row step drops to a quarter of the failed height, at least 1. Once the
				// cursor is at its minimum, Shrink throws OutOfMemoryException from inside this
				// handler, which ends the run.
				cursor.Shrink(Math.Max(chunk.GetHeight() / 4, 1));
			}
		}
		((IHasSource)processor).GetSource().Detach(processor);
	}

	private static void RunSimple(IProcessor2 processor, IList<BlockRegion> regions, IProfileProvider profile)
	{
		InterruptMonitor monitor = ImageMetadata.GetInterruptMonitor();
		ChunkCursor cursor = new ChunkCursor(regions);
		ProgressCounter progress = ProgressCounter.Create(regions.Count, profile);
		while (!cursor.IsExhausted())
		{
			if (monitor != null && monitor.IsInterruptRequested())
			{
				throw new OperationInterruptedException(StringTable.Get(2013283155));
			}
			RenderTracer.Report((IProfileSource)progress, PolicyKind.Default);
			BlockRegion chunk = cursor.CurrentChunk();
			try
			{
				processor.Process(chunk);
				cursor.Advance();
			}
			catch (SplitRequiredException ex)
			{
				cursor.SplitBy((int)ex.GetPartCount());
			}
			catch (OutOfMemoryException)
			{
				GC.Collect();
				// Here the step is the failed height divided by 2.5 and rounded, at least 1:
				// height 10 gives 4, and height 1 gives 1.
				cursor.Shrink((int)Math.Max(Math.Round(chunk.GetHeight() / 2.5), 1.0));
			}
		}
	}

	/// <summary>
	/// Walks the items in steps of stepRows rows or, in column mode, one row at a time in steps of
	/// stepColumns columns. Step sizes persist across items, so a shrink made in one region also
	/// applies to later ones.
	/// </summary>
	private sealed class ChunkCursor
	{
		private readonly BlockRegion[] regions;

		/// <summary>
		/// Set by ShrinkToFit until a chunk succeeds; while it is set, a further miss only calls
		/// HalveStep.
		/// </summary>
		private bool done;

		private bool columnMode;

		/// <summary>
		/// Once set, any further Shrink call throws OutOfMemoryException.
		/// </summary>
		private bool atMinimum;

		private int stepRows;

		private int stepColumns;

		private int regionIndex;

		private int rowOffset;

		private int columnOffset;

		public ChunkCursor(IList<BlockRegion> source)
		{
			regions = new BlockRegion[source.Count];
			IntArrayChunker.Copy(source, regions, regions.Length);
			Initialize();
		}

		public int RegionCount()
		{
			return regions.Length;
		}

		public bool IsExhausted()
		{
			return regionIndex >= RegionCount();
		}

		public BlockRegion CurrentChunk()
		{
			BlockRegion region = regions[regionIndex];
			// The chunk is clipped to what is left of the region: with height 50, row step 20 and
			// row offset 40 it is 10 rows high.
			return new BlockRegion(region.GetX() + columnOffset, region.GetY() + rowOffset, Math.Min(region.GetWidth() - columnOffset, stepColumns), Math.Min(region.GetHeight() - rowOffset, stepRows));
		}

		public bool Advance()
		{
			if (IsExhausted())
			{
				return false;
			}
			BlockRegion region = regions[regionIndex];
			// In column mode the row step is 1, so finishing a row moves down exactly one row.
			if (columnMode)
			{
				columnOffset += stepColumns;
				if (columnOffset >= region.GetWidth())
				{
					rowOffset++;
					columnOffset = 0;
					if (rowOffset >= region.GetHeight())
					{
						regionIndex++;
						rowOffset = 0;
						return !IsExhausted();
					}
				}
			}
			else
			{
				rowOffset += stepRows;
				columnOffset = 0;
				if (rowOffset >= region.GetHeight())
				{
					regionIndex++;
					rowOffset = 0;
					return !IsExhausted();
				}
			}
			return true;
		}

		public void HalveStep()
		{
			// In row mode this jumps straight to single-row column mode; in column mode it halves
			// the column step.
			Shrink(1);
		}

		public void Shrink(int rows)
		{
			if (atMinimum)
			{
				throw new OutOfMemoryException();
			}
			if (!columnMode)
			{
				// In row mode only the row step changes, and column mode starts once that step is
				// one row.
				columnMode = rows == 1;
				stepRows = rows;
				return;
			}
			stepColumns = Math.Max(stepColumns / 2, 1);
			if (stepColumns == 1)
			{
				atMinimum = true;
			}
		}

		public void SplitBy(int parts)
		{
			BlockRegion chunk = CurrentChunk();
			// A 100-row chunk split into 3 parts gives a 33-row step.
			int rows = Math.Max(1, chunk.GetHeight() / parts);
			Shrink(rows);
		}

		public void ShrinkToFit(IMemoryAwareProcessor processor)
		{
			if (done)
			{
				HalveStep();
				return;
			}
			BlockRegion chunk = CurrentChunk();
			ulong rowMemory = processor.GetRowMemory(chunk);
			ulong columnMemory = processor.GetColumnMemory();
			int rows = chunk.GetHeight();
			int columns = chunk.GetWidth();
			// Halves rows until rowMemory times rows passes both the limit and the allocator. At
			// one row it switches to column mode and halves columns the same way, costing
			// columnMemory per column. An iteration that starts with both at one marks the
			// minimum. Example: 64 rows of 1000 bytes with room for 20000 tries 32 (32000, no),
			// then 16 (16000, yes).
			do
			{
				if (rows > 1)
				{
					rows /= 2;
					ulong required = rowMemory * (ulong)rows;
					ulong limit = (ulong)((IHasSource)processor).GetSource().GetMemoryLimit(processor);
					bool fits;
					if (limit > 0L)
					{
						if (limit < required)
						{
							fits = false;
						}
						else
						{
							fits = ComputeEngine.GetAllocator(WorkPartitioner.timeBudget).CanAllocate(required);
						}
					}
					else
					{
						fits = ComputeEngine.GetAllocator(WorkPartitioner.timeBudget).CanAllocate(required);
					}
					if (!fits)
					{
						continue;
					}
					stepRows = rows;
					break;
				}
				if (!columnMode)
				{
					stepRows = 1;
					columnMode = true;
				}
				if (columns > 1)
				{
					columns /= 2;
					ulong required = columnMemory * (ulong)columns;
					bool fits = ComputeEngine.GetAllocator(WorkPartitioner.timeBudget).CanAllocate(required);
					if (fits)
					{
						long limit = ((IHasSource)processor).GetSource().GetMemoryLimit(processor);
						if (limit > 0L && (ulong)limit < required)
						{
							fits = false;
						}
					}
					if (!fits)
					{
						continue;
					}
					stepColumns = columns;
					break;
				}
				atMinimum = true;
				break;
			}
			while (rows > 1 || columns > 1);
			done = true;
		}

		public void ClearDone()
		{
			done = false;
		}

		private void Initialize()
		{
			done = false;
			columnMode = false;
			atMinimum = false;
			stepRows = 0;
			stepColumns = 0;
			foreach (BlockRegion region in regions)
			{
				if (region.GetHeight() > stepRows)
				{
					stepRows = region.GetHeight();
				}
				if (region.GetWidth() > stepColumns)
				{
					stepColumns = region.GetWidth();
				}
			}
			// Steps start at the largest item height and width, so every item is first tried
			// whole; a 1×1 start is already the minimum.
			atMinimum = (long)stepColumns * (long)stepRows == 1L;
			regionIndex = 0;
			rowOffset = 0;
			columnOffset = 0;
		}
	}
}
