/*
 * Turns layout items into rows of column cells and then reshapes those rows. Rows come from line
 * records: each row gets one cell per line-record cell, and the rectangles between neighbouring
 * cells are kept as the row's gap list (bbgi/bbgj). The static helpers then work through ordered
 * row lists. They drop flat gaps, copy gaps down to rows that lost some, merge or collapse weak
 * columns, and join consecutive rows whose gaps line up. The instance state keeps the collector
 * and filter used to gather text lines, plus the line lists that CollectLines fills for later
 * steps.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;

internal sealed partial class TextLayoutBuilder : IGroupBuilder
{
	public TextLayoutBuilder(ICollector collector, IChunkSet chunkSet, IStringSet stringSet)
	{
		this.collector = collector;
		this.chunkSet = chunkSet;
		this.stringSet = stringSet;
	}

	/// <summary>
	/// Rows are built only when some item has a non-null dvuc. Each line record collects the items
	/// its bounds predicate accepts, and line records that match nothing are skipped.
	/// </summary>
	public List<IGenericRecord<LayoutContext8>> BuildTree(ContentSource2 source, List<LayoutContext8> items, IReadOnlyCollection<IGenericRecord<TextLineAccumulator>> lineRecords)
	{
		List<IGenericRecord<LayoutContext8>> list = new List<IGenericRecord<LayoutContext8>>();
		if (items.Any((LayoutContext8 lhs) => lhs.dvuc != null))
		{
			// Each row spans the horizontal union of every item, so all rows built in one call
			// share the same left and right edges.
			RectangleF rectangleF = items.UnionAll((LayoutContext8 rawLine) => rawLine.zju());
			foreach (IGenericRecord<TextLineAccumulator> line in lineRecords)
			{
				List<LayoutContext8> list2 = items.FindAll(GeometryHelpers.essm(line.bbgg()));
				if (list2.Count != 0)
				{
					list.Add(TextLayoutBuilder.BuildRecord(line, list2, rectangleF, source));
				}
			}
		}
		// This is the fallback when no dvuc was set or no line record matched anything: a single
		// record from bbgm holding all items.
		if (list.Count == 0)
		{
			list.Add(IGenericRecord<LayoutContext8>.bbgm(source.ervx(), items));
		}
		return list;
	}

	/// <summary>
	/// The row takes its vertical extent from its items and its horizontal extent from the area.
	/// For example, item tops 100 and 112, item bottoms 110 and 125, and an area from 40 to 500
	/// give a row from (40,100) to (500,125). Cells must be filled before gaps, because the gaps
	/// are read from the cell edges.
	/// </summary>
	private static IGenericRecord<LayoutContext8> BuildRecord(IGenericRecord<TextLineAccumulator> lineRecord, List<LayoutContext8> items, RectangleF area, ContentSource2 source)
	{
		float num = items.Min((LayoutContext8 lhs) => lhs.zju().Top);
		float num2 = items.Max((LayoutContext8 lhs) => lhs.zju().Bottom);
		IGenericRecord<LayoutContext8> record = new IGenericRecord<LayoutContext8>();
		record.bbgh(RectangleF.FromLTRB(area.Left, num, area.Right, num2));
		TextLayoutBuilder.FillCells(record, lineRecord, items);
		TextLayoutBuilder.FillGaps(record);
		return record;
	}

	/// <summary>
	/// Each line-record cell becomes a row cell holding the items its bounds accept. The first cell
	/// is pinned to the row's left edge and the last to its right edge. A middle cell runs from
	/// max(its items' left, previous cell's right) to its items' right. For example, a row from 0
	/// to 300 with item spans 20..80, 120..180 and 200..260 gives cells 0..80, 120..180 and
	/// 200..300.
	/// </summary>
	private static void FillCells(IGenericRecord<LayoutContext8> record, IGenericRecord<TextLineAccumulator> lineRecord, List<LayoutContext8> items)
	{
		record.bbgl(new List<TextCell<LayoutContext8>>(lineRecord.bbgk().Count));
		RectangleF rectangleF = record.bbgg();
		float num = rectangleF.Left;
		for (int i = 0; i < lineRecord.bbgk().Count; i++)
		{
			TextCell<TextLineAccumulator> lineCell = lineRecord.bbgk()[i];
			List<LayoutContext8> list = items.FindAll((LayoutContext8 lhs) => GeometryHelpers.essm(lineCell.arqz()).Invoke(lhs));
			RectangleF rectangleF2 = list.UnionAll((LayoutContext8 lhs) => lhs.zju());
			float num2;
			if (i == 0)
			{
				rectangleF = record.bbgg();
				num2 = rectangleF.Left;
			}
			else
			{
				num2 = Math.Max(rectangleF2.Left, num);
			}
			float num3;
			if (i == lineRecord.bbgk().Count - 1)
			{
				rectangleF = record.bbgg();
				num3 = rectangleF.Right;
			}
			else
			{
				num3 = rectangleF2.Right;
			}
			// num carries this cell's right edge forward, so the next cell cannot start left of
			// it.
			float num4 = (num = num3);
			rectangleF = record.bbgg();
			float top = rectangleF.Top;
			float num5 = num4;
			rectangleF = record.bbgg();
			TextCell<LayoutContext8> cell = new TextCell<LayoutContext8>(RectangleF.FromLTRB(num2, top, num5, rectangleF.Bottom), list);
			foreach (LayoutContext8 item in list)
			{
				// Each item gets a link back to the cell that holds it.
				item.zjv(cell);
			}
			record.bbgk().Add(cell);
		}
	}

	/// <summary>
	/// For n cells this makes n-1 full-height gaps, where gap i lies between cell i and cell i+1.
	/// The right edge is clamped to at least the left edge, so cells that touch or overlap give a
	/// gap of zero width. The cells 0..80, 120..180 and 200..300 give gaps 80..120 and 180..200.
	/// </summary>
	private static void FillGaps(IGenericRecord<LayoutContext8> record)
	{
		if (record.bbgk().Count <= 1)
		{
			return;
		}
		record.bbgj(new List<RectangleF>(record.bbgk().Count - 1));
		for (int i = 1; i < record.bbgk().Count; i++)
		{
			record.bbgi().Add(RectangleF.FromLTRB(record.bbgk()[i - 1].arqz().Right, record.bbgg().Top, Math.Max(record.bbgk()[i].arqz().Left, record.bbgk()[i - 1].arqz().Right), record.bbgg().Bottom));
		}
	}

	/// <summary>
	/// Rows shorter than 5*minRatio, or shorter than heightRatio of the area height, lose all their
	/// gaps. Otherwise each gap whose height-to-width ratio is below minRatio is dropped. For
	/// example, with minRatio 2 a gap 40 tall and 25 wide has ratio 1.6 and is removed.
	/// </summary>
	private static void RemoveFlatGaps<T>(List<IGenericRecord<T>> records, RectangleF area, float heightRatio, float minRatio)
	{
		foreach (IGenericRecord<T> record in records)
		{
			if (record.bbgi() != null && record.bbgi().Count != 0)
			{
				RectangleF rectangleF = record.bbgg();
				if (rectangleF.Height < 5f * minRatio || rectangleF.Height < area.Height * heightRatio)
				{
					record.bbgi().Clear();
					continue;
				}
				// The loop walks a copy so that Remove does not change the list being enumerated.
				foreach (RectangleF gap in new List<RectangleF>(record.bbgi()))
				{
					if (gap.Height / gap.Width < minRatio)
					{
						record.bbgi().Remove(gap);
					}
				}
			}
		}
	}

	/// <summary>
	/// Walks the rows top-down. A row may inherit gaps when it has fewer gaps than the row above
	/// and each of its gaps overlaps one of those. Because previousGaps is set to the possibly
	/// enlarged list, inherited gaps can flow down several rows. Example: the row above has gaps at
	/// 100..120 and 250..270, this row has one gap at 105..118, and it sits 4 below that row and 10
	/// above the next. It then receives a gap at 250..270, stretched to its own height.
	/// </summary>
	private static void PropagateGaps<T>(List<IGenericRecord<T>> records, List<RectangleF> separators)
	{
		if (records.Count < 2)
		{
			return;
		}
		List<RectangleF> previousGaps = records[0].bbgi();
		for (int i = 1; i < records.Count; i++)
		{
			List<RectangleF> gaps = records[i].bbgi() ?? new List<RectangleF>();
			if (previousGaps != null && previousGaps.Count > gaps.Count && gaps.TrueForAll((RectangleF gap) => previousGaps.FindIndex((RectangleF other) => GeometryHelpers.OverlapsHorizontally(gap, other)) >= 0))
			{
				IGenericRecord<T> record = records[i];
				IGenericRecord<T> previous = records[i - 1];
				IGenericRecord<T> next = ((i >= records.Count - 1) ? null : records[i + 1]);
				bool flag = next != null && TextLayoutBuilder.HaveMatchingGaps<T>(records[i - 1], records[i + 1]);
				float num = record.bbgg().Top - previous.bbgg().Bottom;
				// With no next row, 12 stands in for the spacing below. The row then inherits only
				// if it sits closer than 12 to the row above.
				float num2 = ((next == null) ? 12f : (next.bbgg().Top - record.bbgg().Bottom));
				if (flag || num < num2)
				{
					record.bbgj(gaps);
					// A separator that crosses this row blocks any inherited gap that overlaps it
					// horizontally.
					List<RectangleF> newSeparators = separators.FindAll((RectangleF r) => GeometryHelpers.Overlaps(records[i].bbgg(), r, false));
					foreach (RectangleF rectangleF in previousGaps.FindAll((RectangleF g) => gaps.FindIndex((RectangleF c) => GeometryHelpers.OverlapsHorizontally(g, c)) < 0).FindAll((RectangleF g) => newSeparators.TrueForAll((RectangleF s) => !GeometryHelpers.OverlapsHorizontally(g, s))))
					{
						RectangleF rectangleF2 = RectangleF.FromLTRB(rectangleF.X, record.bbgg().Top, rectangleF.Right, record.bbgg().Bottom);
						gaps.Add(rectangleF2);
					}
					// Inherited gaps are appended at the end, so sorting by X restores
					// left-to-right order. That order keeps gap i between cell i and cell i+1.
					gaps.Sort((RectangleF a, RectangleF b) => Math.Sign(a.X - b.X));
				}
			}
			previousGaps = gaps;
		}
	}

	/// <summary>
	/// A row whose cells are all short collapses into one cell that holds every line. Otherwise
	/// each weak column is merged with a neighbour until it is no longer weak or no gaps are left.
	/// After a merge j is not advanced, so the merged cell is tested again.
	/// </summary>
	private static void MergeWeakColumns(List<IGenericRecord<TextLineAccumulator>> records, List<RectangleF> separators)
	{
		foreach (IGenericRecord<TextLineAccumulator> record in records)
		{
			if (record.bbgi() != null && record.bbgi().Count != 0)
			{
				if (TextLayoutBuilder.IsAllShortCells(record))
				{
					record.bbgi().Clear();
					record.bbgl(new List<TextCell<TextLineAccumulator>> { new TextCell<TextLineAccumulator>(record.bbgg(), record.bbgk().SelectMany((TextCell<TextLineAccumulator> s) => s.ehvk()).ToList<TextLineAccumulator>()) });
				}
				else
				{
					int j = 0;
					while (j < record.bbgk().Count && record.bbgi().Count > 0)
					{
						if (TextLayoutBuilder.IsWeakColumn(record.bbgk()[j], record, separators))
						{
							// For the last cell j equals the gap count, so the index is clamped to
							// the last gap. That merges the last cell into the cell before it.
							int num = ((j < record.bbgi().Count) ? j : (record.bbgi().Count - 1));
							TextLayoutBuilder.MergeCellWithNext<TextLineAccumulator>(record, num);
						}
						else
						{
							j++;
						}
					}
				}
			}
		}
	}

	/// <summary>
	/// This rule is stricter than MergeWeakColumns. A single cell narrower than 50, or one that
	/// IsWeakCell rejects, collapses the whole row into one cell.
	/// </summary>
	private static void CollapseWeakRecords(List<IGenericRecord<TextLineAccumulator>> records, List<RectangleF> separators)
	{
		foreach (IGenericRecord<TextLineAccumulator> record in records)
		{
			if (record.bbgi() != null && record.bbgi().Count != 0 && (TextLayoutBuilder.IsAllShortCells(record) || record.bbgk().Any((TextCell<TextLineAccumulator> line) => line.arqz().Width < 50f || TextLayoutBuilder.IsWeakCell(line, record, separators))))
			{
				record.bbgi().Clear();
				record.bbgl(new List<TextCell<TextLineAccumulator>> { new TextCell<TextLineAccumulator>(record.bbgg(), record.bbgk().SelectMany((TextCell<TextLineAccumulator> s) => s.ehvk()).ToList<TextLineAccumulator>()) });
			}
		}
	}

	private static bool IsAllShortCells(IGenericRecord<TextLineAccumulator> record)
	{
		return record.bbgk().All((TextCell<TextLineAccumulator> s) => s.arqz().Height < 6.4f);
	}

	/// <summary>
	/// A cell is weak in five cases. It is wider than three times its height, or it is narrow at
	/// tolerance 1.35. No separator overlaps it. Exactly one separator overlaps it and its first
	/// line reports a single line. FloatComparer.ztq with 30 rejects its top against the highest
	/// separator top. Or the separators' summed width divided by their union's area is under 0.3.
	/// </summary>
	private static bool IsWeakCell(TextCell<TextLineAccumulator> cell, IGenericRecord<TextLineAccumulator> record, List<RectangleF> separators)
	{
		if (TextLayoutBuilder.IsWideOrNarrow(cell, record))
		{
			return true;
		}
		List<RectangleF> list = separators.FindAll((RectangleF r) => GeometryHelpers.Overlaps(cell.arqz(), r, false));
		if (list.Count == 0)
		{
			return true;
		}
		IReadOnlyList<TextLineAccumulator> cellLines = cell.ehvk();
		if (list.Count == 1 && cellLines[0] != null && cellLines[0].GetLineCount() == 1)
		{
			return true;
		}
		float num = list.Min((RectangleF r) => r.Top);
		RectangleF rectangleF = cell.arqz();
		if (!FloatComparer.ztq(rectangleF.Top, num, 30.0))
		{
			return true;
		}
		float num2 = GeometryHelpers.GetArea(list.UnionAll((RectangleF r) => r));
		if (list.Sum((RectangleF r) => r.Width) / num2 < 0.3f)
		{
			return true;
		}
		return false;
	}

	/// <summary>
	/// Mirrors IsWeakCell with looser tests: narrowness at tolerance 1, a top tolerance of 12, and
	/// summed separator heights instead of widths in the ratio.
	/// </summary>
	private static bool IsWeakColumn(TextCell<TextLineAccumulator> cell, IGenericRecord<TextLineAccumulator> record, List<RectangleF> separators)
	{
		if (TextLayoutBuilder.IsNarrowCell(cell, record, 1f))
		{
			return true;
		}
		List<RectangleF> list = separators.FindAll((RectangleF r) => GeometryHelpers.Overlaps(cell.arqz(), r, false));
		if (list.Count == 0)
		{
			return true;
		}
		float num = list.Min((RectangleF r) => r.Top);
		if (!FloatComparer.ztq(cell.arqz().Top, num, 12.0))
		{
			return true;
		}
		float num2 = GeometryHelpers.GetArea(list.UnionAll((RectangleF r) => r));
		if (list.Sum((RectangleF r) => r.Height) / num2 < 0.3f)
		{
			return true;
		}
		return false;
	}

	private static bool IsNarrowCell(TextCell<TextLineAccumulator> cell, IGenericRecord<TextLineAccumulator> record, float tolerance)
	{
		float num;
		if (cell.ehvk().Count == 0)
		{
			num = cell.arqz().Width;
		}
		else
		{
			num = Math.Min(cell.arqz().Width, cell.ehvk().UnionAll((TextLineAccumulator s) => s.arqz()).Width);
		}
		float num2 = num;
		if (cell.ehvk().Count == 0)
		{
			return true;
		}
		if (cell.arqz().Width >= 50f && num2 >= 50f && !record.bbgk().Any((TextCell<TextLineAccumulator> line) => line.arqz().Width / cell.arqz().Width > 3.6f))
		{
			return record.bbgi().Any((RectangleF line) => line.Width > cell.arqz().Width * tolerance);
		}
		return true;
	}

	private static bool IsWideOrNarrow(TextCell<TextLineAccumulator> cell, IGenericRecord<TextLineAccumulator> record)
	{
		return cell.arqz().Width > cell.arqz().Height * 3f || TextLayoutBuilder.IsNarrowCell(cell, record, 1.35f);
	}

	/// <summary>
	/// Requires index+1 to be a valid cell. Removing gap index joins cell index with cell index+1.
	/// A lines list that is already a List&lt;T&gt; is reused, not copied, before the next cell's
	/// lines are passed to ehvp.
	/// </summary>
	private static void MergeCellWithNext<T>(IGenericRecord<T> record, int index)
	{
		record.bbgi().RemoveAt(index);
		TextCell<T> cell = new TextCell<T>(RectangleF.Union(record.bbgk()[index].arqz(), record.bbgk()[index + 1].arqz()), record.bbgk()[index].ehvk() as List<T> ?? new List<T>(record.bbgk()[index].ehvk()));
		cell.ehvp(record.bbgk()[index + 1].ehvk());
		record.bbgk().RemoveAt(index + 1);
		record.bbgk().RemoveAt(index);
		record.bbgk().Insert(index, cell);
	}

	/// <summary>
	/// The index advances only when a row is kept, so no row is skipped after a RemoveAt.
	/// </summary>
	private static void RemoveTinyRecords(List<IGenericRecord<TextLineAccumulator>> records)
	{
		int i = 0;
		while (i < records.Count)
		{
			IGenericRecord<TextLineAccumulator> record = records[i];
			if (record.bbgg().Height < 10f && record.bbgk().All((TextCell<TextLineAccumulator> line) => line.arqz().Height < 10f))
			{
				records.RemoveAt(i);
			}
			else
			{
				i++;
			}
		}
	}

	private static RectangleF WithHorizontalRange(RectangleF bounds, float left, float right)
	{
		return RectangleF.FromLTRB(left, bounds.Top, right, bounds.Bottom);
	}

	private static List<T> FindIntersecting<T>(RectangleF bounds, List<T> items, Func<T, RectangleF> selector)
	{
		return items.FindAll((T lhs) => GeometryHelpers.Overlaps(bounds, selector.Invoke(lhs), false));
	}

	/// <summary>
	/// Pairs the lists by index and reads second at each index of first, so second must be at least
	/// as long. HaveMatchingGaps checks equal counts first.
	/// </summary>
	private static bool AllOverlapHorizontally(List<RectangleF> first, List<RectangleF> second)
	{
		for (int i = 0; i < first.Count; i++)
		{
			if (!GeometryHelpers.OverlapsHorizontally(first[i], second[i]))
			{
				return false;
			}
		}
		return true;
	}

	/// <summary>
	/// A null gap list counts as empty, so a null list and an empty list match.
	/// </summary>
	private static bool HaveMatchingGaps<T>(IGenericRecord<T> first, IGenericRecord<T> second)
	{
		if ((second.bbgi()?.Count ?? 0) == 0 && (first.bbgi()?.Count ?? 0) == 0)
		{
			return true;
		}
		return second.bbgi() != null && first.bbgi() != null && second.bbgi().Count == first.bbgi().Count && TextLayoutBuilder.AllOverlapHorizontally(first.bbgi(), second.bbgi());
	}

	/// <summary>
	/// Elements narrower than 5 must be shorter than 80% of the bounds height. Elements shorter
	/// than 5 must be narrower than 80% of its width. For example, with bounds 200 tall, a 3-wide,
	/// 170-tall element fails, since 170 is not below 160.
	/// </summary>
	private static IEnumerable<T> FilterElements<T>(IReadOnlyCollection<T> items, RectangleF bounds, RectangleF excluded, bool ignoreBounds) where T : Element2
	{
		return items.Where((T lhs) => (ignoreBounds || GeometryHelpers.OverlapsWithOptions(bounds, lhs.beqo(), Opacity.GetOpaque(), false)) && !GeometryHelpers.OverlapsWithOptions(lhs.beqo(), excluded, Opacity.GetMostly(), false) && (lhs.beqo().Width >= 5f || lhs.beqo().Height < bounds.Height * 0.8f) && (lhs.beqo().Height >= 5f || lhs.beqo().Width < bounds.Width * 0.8f));
	}

	/// <summary>
	/// Each kept row absorbs the following rows for as long as TryMerge succeeds, and rows are
	/// changed in place. The result holds the first row of each run.
	/// </summary>
	private List<IGenericRecord<T>> MergeAdjacent<T>(List<IGenericRecord<T>> records)
	{
		if (records.Count == 0)
		{
			return records;
		}
		List<IGenericRecord<T>> list = new List<IGenericRecord<T>> { records[0] };
		IGenericRecord<T> current = records[0];
		for (int i = 1; i < records.Count; i++)
		{
			if (!this.TryMerge<T>(current, records[i]))
			{
				current = records[i];
				list.Add(current);
			}
		}
		return list;
	}

	/// <summary>
	/// On a match, the bounds become the union and each gap becomes the horizontal overlap of the
	/// two gaps at its index, stretched to the merged height. For example, 100..130 and 110..140
	/// give 110..130. Cells then take the source lines and are rebuilt between the new gaps.
	/// </summary>
	private bool TryMerge<T>(IGenericRecord<T> target, IGenericRecord<T> source)
	{
		bool flag = TextLayoutBuilder.HaveMatchingGaps<T>(target, source);
		if (flag)
		{
			if (source.bbgi() == null || source.bbgi().Count == 0)
			{
				target.bbgh(RectangleF.Union(target.bbgg(), source.bbgg()));
			}
			else
			{
				target.bbgh(RectangleF.Union(target.bbgg(), source.bbgg()));
				List<RectangleF> list = new List<RectangleF>(source.bbgi().Count);
				for (int i = 0; i < source.bbgi().Count; i++)
				{
					RectangleF rectangleF = target.bbgi()[i];
					RectangleF rectangleF2 = source.bbgi()[i];
					List<RectangleF> list2 = list;
					float num = Math.Max(rectangleF.Left, rectangleF2.Left);
					RectangleF rectangleF3 = target.bbgg();
					float top = rectangleF3.Top;
					float num2 = Math.Min(rectangleF.Right, rectangleF2.Right);
					rectangleF3 = target.bbgg();
					list2.Add(RectangleF.FromLTRB(num, top, num2, rectangleF3.Bottom));
				}
				target.bbgj(list);
			}
			if (target.bbgk() != null && source.bbgk() != null)
			{
				for (int j = 0; j < target.bbgk().Count; j++)
				{
					TextCell<T> cell = target.bbgk()[j];
					if (source.bbgk()[j].ehvk() != null)
					{
						cell.ehvp(source.bbgk()[j].ehvk());
					}
					target.bbgk()[j] = new TextCell<T>(this.GetCellBounds(target.bbgg(), (j != 0) ? new RectangleF?(target.bbgi()[j - 1]) : null, (j != target.bbgk().Count - 1) ? new RectangleF?(target.bbgi()[j]) : null), cell.ehvk() as List<T>);
				}
			}
		}
		return flag;
	}

	/// <summary>
	/// A side with no gap keeps the bounds edge. For example, bounds 0..300 with only a right gap
	/// at 80..120 give 0..80.
	/// </summary>
	private RectangleF GetCellBounds(RectangleF bounds, RectangleF? leftGap, RectangleF? rightGap)
	{
		if (leftGap == null)
		{
			if (rightGap == null)
			{
				return bounds;
			}
		}
		else
		{
			if (rightGap != null)
			{
				return TextLayoutBuilder.WithHorizontalRange(bounds, leftGap.Value.Right, rightGap.Value.Left);
			}
			return TextLayoutBuilder.WithHorizontalRange(bounds, leftGap.Value.Right, bounds.Right);
		}
		return TextLayoutBuilder.WithHorizontalRange(bounds, bounds.Left, rightGap.Value.Left);
	}

	private void StoreCells(List<IGenericRecord<TextLineAccumulator>> records)
	{
		foreach (IGenericRecord<TextLineAccumulator> record in records)
		{
			foreach (TextCell<TextLineAccumulator> cell in record.bbgk())
			{
				// The filter is passed by readonly reference, as CollectWithOptions also receives
				// it.
				this.collector.Store((Container<TextLineAccumulator>)cell, in this.filter);
			}
		}
	}

	/// <summary>
	/// This must run before AssignLines, which reads this.lines. freeLines keeps the lines whose
	/// LineBounds overlap no label rectangle.
	/// </summary>
	private void CollectLines(PageLayout2 page, IReadOnlyCollection<LabelGroup> labels)
	{
		this.lines = this.collector.CollectWithOptions((IEnumerable<Item2>)page.GetTextRuns(), in this.filter).ToList<TextLineAccumulator>();
		this.freeLines = this.lines.FindAll((TextLineAccumulator lhs) => labels.All((LabelGroup rhs) => !GeometryHelpers.Overlaps(rhs.zju(), lhs.LineBounds(), false)));
	}

	private void AssignLines(IGenericRecord<TextLineAccumulator> record)
	{
		this.acly<TextLineAccumulator>(record, this.lines, (TextLineAccumulator g) => g.LineBounds());
	}

	private readonly ICollector collector;

	private readonly IChunkSet chunkSet;

	private readonly IStringSet stringSet;

	private Filter<Segment3> filter;

	private List<TextLineAccumulator> lines;

	private List<TextLineAccumulator> freeLines;
}
