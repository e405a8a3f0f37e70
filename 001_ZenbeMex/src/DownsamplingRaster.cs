/*
 * Wraps a tiled source whose largest column and row tile counts must be 1 or 2, and serves
 * full-size regions by reading a smaller source region and repeating its samples. ReadSubsampled
 * divides the requested rectangle by those counts and asks the wrapped dyeh for that reduced grid.
 * It then writes each source row into every output row that maps to it and, when the column count
 * is 2, writes each sample twice. The size and step overrides multiply the wrapped dimensions by
 * the same counts, and only int and float element kinds are handled.
 */
using System;
using System.Text;

internal sealed class DownsamplingRaster : ColorSeriesBase
{
	/// <summary>
	/// Element kind codes from DataVector.ElementKind() that choose the int or float copy path in
	/// ReadSubsampled.
	/// </summary>
	private const int TYPE_INT = 3;
	private const int TYPE_FLOAT = 4;

	private int minStepX;
	private int minStepY;
	private int maxStepX;
	private int maxStepY;
	internal int stepX;
	internal int stepY;

	protected internal DownsamplingRaster(ITabCollection inner, RangeOptions gallery)
		: base(inner, gallery)
	{
		// Finds the smallest and largest column and row tile counts over all frames; frame 0 seeds
		// the values, so the loop starts at 1.
		int minX = ((IIndexCollection)inner).ColumnTileCount(0);
		int minY = ((IIndexCollection)inner).RowTileCount(0);
		int maxX = minX;
		int maxY = minY;
		for (int frame = 1; frame < dyeg; frame++)
		{
			minX = Math.Min(minX, ((IIndexCollection)inner).ColumnTileCount(frame));
			minY = Math.Min(minY, ((IIndexCollection)inner).RowTileCount(frame));
			maxX = Math.Max(maxX, ((IIndexCollection)inner).ColumnTileCount(frame));
			maxY = Math.Max(maxY, ((IIndexCollection)inner).RowTileCount(frame));
		}
		// Rejects the source unless the largest column count and the largest row count are each 1
		// or 2; the smallest counts are not checked here.
		if ((maxX != 1 && maxX != 2) || (maxY != 1 && maxY != 2))
			throw new DocumentException(StringTable.cgza(1247436263));
		this.minStepX = minX;
		this.minStepY = minY;
		this.maxStepX = maxX;
		this.maxStepY = maxY;
	}

	public static ITabCollection Create(ITabCollection inner, RangeOptions gallery)
	{
		return new DownsamplingRaster(inner, gallery);
	}

	/// <summary>
	/// Output row r is read from source row r / rowCount, so with a count of 2 each source row
	/// feeds two output rows. With a column count of 2 each source sample is written twice, except
	/// for a single copy at an odd first column or an even last column. Example: ahqi 3 and ahqk 4
	/// give last column 6 and source columns 1 to 3, so the output gets column 1 once, column 2
	/// twice and column 3 once.
	/// </summary>
	public override DataVector ReadSubsampled(DataVector field, int index)
	{
		#region Fast track
		// With both counts at 1 nothing is scaled, so the wrapped source fills the vector
		// directly.
		if (((IIndexCollection)dyeh).ColumnTileCount(index) == 1 && ((IIndexCollection)dyeh).RowTileCount(index) == 1)
		{
			return dyeh.MeasureRegion(field, index);
		}
		#endregion

		int newFragment;
		int[] target;
		float[] wbmp;

		int start;
		int frameStop;

		IntGrid intGrid;
		RawSeries floatSeries;
		int maxLimit, stopMax, minLimit, maxStop1, maxStop2, minStop1, minStop2;


		int frameid = ((IIndexCollection)dyeh).ColumnTileCount(index);
		int numFrames = ((IIndexCollection)dyeh).RowTileCount(index);
		// Each frame's own counts must also be 1 or 2; this path throws ArgumentException rather
		// than the constructor's DocumentException.
		if (frameid != 2 && frameid != 1 || numFrames != 2 && numFrames != 1)
			throw new System.ArgumentException(StringTable.cgza(1247436263));

		newFragment = -1;
		int iframe = -1;

		// As used below, ahqj and ahql are the first row and row count, and ahqi and ahqk are the
		// first column and column count; the end values are inclusive.
		start = field.ahqj;
		int ahqi;
		int frameEnd = start + field.ahql - 1;
		ahqi = field.ahqi;
		frameStop = ahqi + field.ahqk - 1;

		// Integer division maps the inclusive output bounds to source bounds; for example, rows 3
		// to 6 with a count of 2 give source rows 1 to 3, so the grid gets 3 rows (held in width).
		minLimit = start / numFrames;
		int width;
		int limit = frameEnd / numFrames;
		maxLimit = ahqi / frameid;
		stopMax = frameStop / frameid - maxLimit + 1;
		width = limit - minLimit + 1;
		maxStop1 = -1;
		minStop1 = -1;
		switch (field.ElementKind())
		{
			case TYPE_INT:
				// Requests the reduced grid from the wrapped source and keeps its cell array in
				// dydw[index] for the copy loop.
				intGrid = new IntGrid(maxLimit, minLimit,
					stopMax, width);
				intGrid = (IntGrid)dyeh.MeasureRegion(intGrid, index);
				dydw[index] = intGrid.CellArray();

				target = (int[])field.CellData();
				// Reuses the caller's buffer only when it has exactly ahqk * ahql cells; otherwise
				// a new buffer is allocated and attached through ElementKind.
				if (target == null || target.Length != field.ahqk * field.ahql)
				{
					target = new int[field.ahql * field.ahqk];
					field.ElementKind(target);
				}

				for (int frame = start; frame <= frameEnd; frame++)
				{
					int limitStop3 = frame / numFrames;
					// Offset of the source row that output row frame maps to; in both vectors ahqm
					// serves as the buffer offset and ahqn as the row stride.
					iframe = intGrid.ahqm + (limitStop3 - minLimit) * intGrid.ahqn;

					int indexStart = field.ahqm + (frame - start) * field.ahqn;
					newFragment = indexStart + field.ahqk;
					minStop1 = iframe;
					maxStop1 = indexStart;
					// Only rows are scaled here, so the source row already has the output width
					// and is copied in one block.
					if (frameid == 1)
					{
						Array.Copy(dydw[index], minStop1, target, maxStop1, field.ahqk);
						continue;
					}
					// An odd first column is the second half of a source pair, so it gets only one
					// copy.
					if ((ahqi & 1) == 1)
						target[maxStop1++] = dydw[index][minStop1++];
					// An even last column is the first half of a pair; the loop stops one cell
					// short, and the tail step writes that single copy.
					if ((frameStop & 1) == 0)
					{
						newFragment--;
					}
					while (maxStop1 < newFragment)
					{
						target[maxStop1++] = dydw[index][minStop1];
						target[maxStop1++] = dydw[index][minStop1++];
					}
					if ((frameStop & 1) == 0)
						target[maxStop1++] = dydw[index][minStop1];
				}
				// Carries the wrapped result's ahqo over to the returned vector.
				field.ahqo = intGrid.ahqo;
				break;
			// Uses the same mapping and copy steps as the int case, with dydx and a float buffer.
			case TYPE_FLOAT:
				floatSeries = new RawSeries(maxLimit, minLimit,
					stopMax, width);
				floatSeries = (RawSeries)dyeh.MeasureRegion(floatSeries, index);
				dydx[index] = floatSeries.dhmd();

				wbmp = (float[])field.CellData();
				if (wbmp == null || wbmp.Length != field.ahqk * field.ahql)
				{
					wbmp = new float[field.ahql * field.ahqk];
					field.ElementKind(wbmp);
				}

				for (int frame = start; frame <= frameEnd; frame++)
				{
					int limitStop4 = frame / numFrames;
					iframe = floatSeries.ahqm + (limitStop4 - minLimit) * floatSeries.ahqn;

					int indexStart = field.ahqm + (frame - start) * field.ahqn;
					newFragment = indexStart + field.ahqk;

					minStop2 = iframe;
					maxStop2 = indexStart;
					if (frameid == 1)
					{
						Array.Copy(dydx[index], minStop2, wbmp, maxStop2, field.ahqk);
						continue;
					}
					if ((ahqi & 1) == 1)
						wbmp[maxStop2++] = dydx[index][minStop2++];

					if ((frameStop & 1) == 0)
						newFragment--;
					while (maxStop2 < newFragment)
					{
						wbmp[maxStop2++] = dydx[index][minStop2];
						wbmp[maxStop2++] = dydx[index][minStop2++];
					}
					if ((frameStop & 1) == 0)
						wbmp[maxStop2++] = dydx[index][minStop2];
				}
				field.ahqo = floatSeries.ahqo;
				break;
			default:
				// Any other element kind is rejected.
				throw new System.ArgumentException(StringTable.cgza(1247436460));
		}
		return field;
	}

	public override string ToString()
	{
		// Lists the frame count, then each frame's column and row tile counts read from cnmp.
		StringBuilder builder = new StringBuilder(StringTable.cgza(1247436214) + dyeg.ToString());
		StringBuilder sb = new StringBuilder(StringTable.cgza(1247106617));
		for (int i = 0; i < dyeg; i++)
		{
			sb.Append(ColorSeriesBase.dydr);
			sb.Append(StringTable.cgza(1247436179));
			sb.Append(i);
			sb.Append(StringTable.cgza(1247436175));
			sb.Append(cnmp.ColumnTileCount(i));
			sb.Append(StringTable.cgza(1247436158));
			sb.Append(cnmp.RowTileCount(i));
		}
		builder.Append(RangeOptions.ekyb(StringTable.cgza(1247106617), sb));
		return builder.Append(']').ToString();
	}

	public override DataVector GetSubsampled(DataVector field, int index)
	{
		return ReadSubsampled(field, index);
	}
	/// <summary>
	/// Height as callers see it: the wrapped content height times the row tile count, so 50 with a
	/// count of 2 gives 100.
	/// </summary>
	public override int GetScaledArea(int frame)
	{
		return ((IIndexCollection)dyeh).ItemContentHeight(frame) * ((IIndexCollection)dyeh).RowTileCount(frame);
	}
	public override int GetScaledExtent(int frame)
	{
		return ((IIndexCollection)dyeh).ItemContentWidth(frame) * ((IIndexCollection)dyeh).ColumnTileCount(frame);
	}
	public override int HorizontalStep(int frame)
	{
		return 1;
	}
	public override int VerticalStep(int frame)
	{
		return 1;
	}
	/// <summary>
	/// Scales the wrapped per-tile total height by the row tile count, matching GetScaledArea.
	/// </summary>
	public override int ScaledVerticalStep(int s, int frame)
	{
		return ((IIndexCollection)dyeh).ItemTotalHeight(s, frame) * ((IIndexCollection)dyeh).RowTileCount(frame);
	}
	public override int ScaledHorizontalStep(int s, int frame)
	{
		return ((IIndexCollection)dyeh).ItemTotalWidth(s, frame) * ((IIndexCollection)dyeh).ColumnTileCount(frame);
	}
}
