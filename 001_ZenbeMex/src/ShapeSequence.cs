using System;
using System.Collections.Generic;

/// <summary>
/// Represents a sequence of page layout columns and provides helper methods.
/// </summary>
internal sealed class ShapeSequence
{
	readonly IList<LayoutNode> columns;


	/// <summary>
	/// Initializes a new instance of the <c>ShapeSequence</c> class.
	/// </summary>
	/// <param name="startColumn">The start column.</param>
	internal ShapeSequence(LayoutColumn startColumn) : this(CollectColumns(startColumn))
	{
	}

	/// <summary>
	/// Initializes a new instance of the <c>ShapeSequence</c> class.
	/// </summary>
	/// <param name="columns">The sequence of columns to enumerate.</param>
	internal ShapeSequence(IEnumerable<LayoutNode> columns)
	{
		// The sequence is copied into a new list, so a lazy source is enumerated once and later
		// changes to it do not affect this sequence.
		this.columns = new List<LayoutNode>(columns);
	}


	/// <summary>
	/// Gets the sequence of columns to enumerate.
	/// </summary>
	internal IList<LayoutNode> GetItems()
	{
		return this.columns;
	}

	/// <summary>
	/// Makes all columns in the sequence visible.
	/// </summary>
	internal void ShowAll()
	{
		this.SetVisibility(true);
	}

	/// <summary>
	/// Makes all columns in the sequence hidden.
	/// </summary>
	internal void HideAll()
	{
		this.SetVisibility(false);
	}


	internal void SetLevel(int level)
	{
		foreach (LayoutNode column in this.columns)
			column.SetIndex(level);
	}

	/// <summary>
	/// Lays out the columns of the sequence, starting over from the first column whenever
	/// the layout of a column requests it.
	/// </summary>
	internal void NormalizeOrder()
	{
		// Any column whose layout returns true restarts the pass from the first column. The loop
		// ends only after a pass completes with no restart.
		ParagraphLayouter layouter = new ParagraphLayouter();
		for (int index = 0; index < this.columns.Count;)
		{
			LayoutColumn column = (LayoutColumn)this.columns[index];
			bool restart = layouter.LayoutParagraph(column, column.Height());
			index = restart ? 0 : index + 1;
		}
	}

	/// <summary>
	/// Applies the rectangular flag to all columns in the sequence.
	/// </summary>
	internal void ResetKind()
	{
		foreach (LayoutNode column in this.columns)
			column.SetFlag(ChangeFlags.Rectangular);
	}

	/// <summary>
	/// Gets the distance from the top of the first column to the bottom of its story.
	/// </summary>
	/// <returns>The distance found.</returns>
	internal int GetExtent()
	{
		// This requires at least one item, and the first item must be a LayoutColumn, since the
		// "as" cast would otherwise leave null.
		LayoutColumn first = this.columns[0] as LayoutColumn;
		return first.Story().Bottom() - first.Top();
	}

	/// <summary>
	/// Gets vertical actual text bounds of this column sequence.
	/// </summary>
	/// <param name="actual">If set to <c>true</c> the exact (not the line-spacing based) dimensions will be used.</param>
	internal int MeasureFirst(bool actual)
	{
		return ColumnMetrics.GetTextHeight((LayoutColumn)this.columns[0], actual);
	}

	/// <summary>
	/// Gets Y-coordinate of highest (topmost) text glyph in this column sequence.
	/// </summary>
	internal int MeasureOffset()
	{
		// Indexing and casting the first item makes an empty sequence, or one starting with a
		// non-column, fail before the loop.
		_ = (LayoutColumn)this.columns[0];
		int offset = 0;
		foreach (LayoutColumn column in this.columns)
		{
			// Only the first deciding column is measured, and a header takes precedence. Empty
			// columns without a usable descriptor are skipped; if every column is skipped the
			// result is 0.
			if (Attribute2.HasHeader(column))
			{
				offset = MeasureColumn(column.Header().Owner().FirstColumn()) + column.Header().Offset();
				break;
			}
			if (column.IsEmpty())
			{
				if (column.Descriptor() == null || column.Descriptor().IsEmpty()) continue;
				offset = MeasureColumn(column.Descriptor().Owner().FirstColumn()) + column.Descriptor().Offset();
				break;
			}
			else
			{
				offset = MeasureColumn(column);
				break;
			}
		}
		return offset;
	}


	private static int MeasureColumn(LayoutColumn column)
	{
		if (column.IsEmpty()) return 0;
		int height = 0;

		// Check all levels for potentially higher glyphs.
		StyledNode line = column.FirstLine();
		// The height is the maximum over all lines. MeasureLine advances the line itself, so this
		// loop must not advance it again.
		while (line != null)
			height = Math.Max(height, MeasureLine(ref line));
		return height;
	}

	/// <summary>
	/// Examines one line for higher glyphs and advances to the next line.
	/// </summary>
	/// <param name="line">The current line.</param>
	/// <returns>New height.</returns>
	private static int MeasureLine(ref StyledNode line)
	{
		if (line == null) return 0;
		var next = (StyledNode)line.NextSibling();
		int height;
		// An eligible line with a successor is measured together with it: lines at tops 100 and
		// 112, with a following height of 10, give 112 + 10 − 100 = 22. The recursive call moves
		// next past every line it consumed.
		if (RangeSelectionValidator.IsEligible(line) && next != null)
			height = next.Top() + MeasureLine(ref next) - line.Top();
		else
			height = GetMetricHeight(line);

		// The caller resumes after the whole chain measured above, not merely after this line.
		line = next;
		return height;
	}

	/// <summary>
	/// Determines metric height of the specified line object.
	/// </summary>
	/// <param name="lineBase">Line base.</param>
	/// <returns>Metric height.</returns>
	private static int GetMetricHeight(LayoutEntity2 lineBase)
	{
		// Only rows and lines have a metric height; any other kind throws.
		switch (lineBase.Kind())
		{
			case LayoutElementKinds.Row:
				return ((ParagraphNode3)lineBase).GetHeight();
			case LayoutElementKinds.Line:
				return LineMetrics.GetHeight((StyledNode)lineBase, false);
			default:
				throw new InvalidOperationException(StringTable2.Lookup(-2077219337));
		}
	}


	/// <summary>
	/// Gets all columns of the group the specified column belongs to.
	/// </summary>
	/// <param name="startColumn">The starting column.</param>
	/// <returns>The columns found.</returns>
	private static IEnumerable<LayoutNode> CollectColumns(LayoutColumn startColumn)
	{
		var result = new List<LayoutNode>();

		// Collection starts from the group's head column, not from the given column. It takes
		// consecutive columns while their group is the same object, and stops at another group or
		// at the end.
		LayoutColumn group = startColumn.Group();
		startColumn = group;
		while (startColumn != null && object.ReferenceEquals(startColumn.Group(), group))
		{
			result.Add((LayoutNode)startColumn);
			startColumn = startColumn.NextColumn();
		}

		return result;
	}

	/// <summary>
	/// Sets the visibility of all columns in the sequence.
	/// </summary>
	/// <param name="visible">Whether the columns are visible.</param>
	private void SetVisibility(bool visible)
	{
		foreach (LayoutNode column in this.columns)
			column.SetVisible(visible);
	}
}
