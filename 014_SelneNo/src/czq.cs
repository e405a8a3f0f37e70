/*
 * Writes pattern colors for scanlines into a pixel array supplied by the caller. Each row is
 * recorded as runs in Histogram and painted with the ChannelCodes entry for the current Phase,
 * clipped to left and right and starting at top. FillPixels attaches the array and region, fills
 * whole rows up to targetRow with fillColor, and on the region's first row replays runs already
 * recorded up to column. Start begins the next row with cleared runs, Skip extends and paints the
 * current run, and Move completes the row and fills forward to a new row in a given color.
 */
using SelneNo;
using System;

internal sealed class PatternScanline : PhaseCycler, IBitState
{
	private readonly int top;

	private readonly int left;

	private readonly int right;

	/// <summary>
	/// This is the row length in columns; column reaching it means the row is complete.
	/// </summary>
	private readonly int width;

	private int row;

	private int column;

	/// <summary>
	/// This is the row that FillToTarget fills up to, set by Move.
	/// </summary>
	private int targetRow;

	private int[] pixels;

	private SelneNo.Rectangle area;

	/// <summary>
	/// This is the next write position in pixels, reset by each FillPixels call.
	/// </summary>
	private int pixelIndex;

	private int fillColor;

	public PatternScanline(SelneNo.Rectangle bounds, int width, int startRow, bool flag) : base(width, flag)
	{
		this.width = width;
		this.top = bounds.Top;
		this.left = bounds.Left;
		this.right = bounds.Right;
		this.row = startRow;
		this.fillColor = ChannelCodes[0];
	}

	public bool IsEnabled()
	{
		return this.column == 0;
	}

	public bool IsSet()
	{
		return this.column >= this.width;
	}

	/// <summary>
	/// This needs FillPixels to have attached pixels first, because the array is null until then.
	/// </summary>
	public bool IsReady()
	{
		return this.pixelIndex < (int)this.pixels.Length;
	}

	public int GetIndex()
	{
		return this.row;
	}

	public void FillPixels(int[] target, SelneNo.Rectangle region)
	{
		this.pixels = target;
		this.area = region;
		this.pixelIndex = 0;
		this.FillToTarget();
		// This runs only when the region starts on the current row and columns are already
		// recorded. For example, with Histogram {3,2}, column 5 and region.Left 0, it writes 3
		// pixels of phase 0 and 2 of the next phase, then stops because the total equals column.
		if (this.row == region.Top && this.column > region.Left)
		{
			int position = region.Left;
			int runStart = 0;
			int remaining = (int)this.pixels.Length - this.pixelIndex;
			int total = 0;
			int phase = 0;
			int runIndex = 0;
			while (runIndex < (int)this.Histogram.Length)
			{
				int runLength = this.Histogram[runIndex];
				int runEnd = runStart + runLength;
				if (runLength > 0 && runEnd > position)
				{
					int count = Math.Min(runEnd - position, remaining);
					int value = ChannelCodes[phase];
					for (int i = 0; i < count; i++)
					{
						this.pixels[this.pixelIndex++] = value;
					}
					remaining -= count;
					if (remaining <= 0)
					{
						break;
					}
					position = runEnd;
				}
				// The phase steps even for zero-length runs, so the colors stay in step with the
				// Histogram entries.
				this.StepPhase(ref phase);
				runStart = runEnd;
				total += runLength;
				if (total == this.column)
				{
					break;
				}
				runIndex++;
			}
		}
	}

	public void Start()
	{
		this.row++;
		this.column = 0;
		this.Phase = 0;
		// Reallocating at the same length clears every run for the new row.
		this.Histogram = new int[(int)this.Histogram.Length];
		this.Count = 0;
	}

	public void Move(int newRow, int color)
	{
		this.Histogram[this.Count] = this.Histogram[this.Count] + (this.width - this.column);
		this.fillColor = color;
		this.targetRow = newRow;
		this.FillToTarget();
	}

	public void Skip(int count)
	{
		// The run grows by count, capped at what is left of the row.
		this.Histogram[this.Count] = this.Histogram[this.Count] + Math.Min(count, this.width - this.column);
		if (count > 0)
		{
			if (this.row >= this.top)
			{
				int span = count;
				// This clips the span to the range from left to right; for example, column 2,
				// count 5, left 4 and right 10 paint 3 pixels.
				span = Math.Min(span + this.column, this.right) - Math.Max(this.column, this.left);
				span = Math.Min((int)this.pixels.Length - this.pixelIndex, span);
				if (span > 0)
				{
					int value = ChannelCodes[this.Phase];
					int end = this.pixelIndex + span;
					while (this.pixelIndex < end)
					{
						this.pixels[this.pixelIndex] = value;
						this.pixelIndex++;
					}
				}
			}
			// The column advances by the full count even when painting was clipped or skipped.
			this.column += count;
		}
	}

	private void FillToTarget()
	{
		if (this.row < this.targetRow)
		{
			int areaTop = this.area.Top;
			// For example, with a region top of 0, a row width of 10, targetRow 3 and pixelIndex
			// 4, this writes 26 pixels as long as the array has room.
			int count = Math.Min((this.targetRow - areaTop) * (this.right - this.left) - this.pixelIndex, (int)this.pixels.Length - this.pixelIndex);
			for (int i = 0; i < count; i++)
			{
				this.pixels[this.pixelIndex++] = this.fillColor;
			}
			this.row = this.pixelIndex / (this.right - this.left) + areaTop;
			this.column = this.pixelIndex % (this.right - this.left) + this.area.Left;
			// Landing exactly at the start of targetRow sets the state back to the end of the
			// previous row, so that row reads as complete and fillColor returns to
			// ChannelCodes[0].
			if (this.column == this.area.Left && this.targetRow == this.row)
			{
				this.row--;
				this.column = this.width;
				this.fillColor = ChannelCodes[0];
			}
		}
	}
}

/// <summary>
/// An abstract type with no state, whose only member is GetStyleProvider, which subclasses
/// implement to return a BinaryRecord.
/// </summary>
[LabelAttribute("This class not in use. Remove this attribute when this class in use.")]
internal abstract class UnusedPaintSource
{
	protected UnusedPaintSource()
	{
	}

	public abstract BinaryRecord GetStyleProvider();
}
