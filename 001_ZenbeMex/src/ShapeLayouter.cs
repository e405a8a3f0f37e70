/*
 * Fits the text of a text-box shape against the paragraphs that follow its anchor and records the
 * result as ParagraphSpan entries on the context. TryLayout picks a path: page-relative shapes
 * succeed at once with no entries, shapes in tables walk line by line using measured row heights,
 * and all other shapes walk whole paragraphs. Lines the cursor moves past go through ProcessLine,
 * which fills the shared paragraphWeights and moves markers in shapeList.
 */
using System.Collections.Generic;
using ZenbeMex;
using ZenbeMex.Drawing;

internal sealed partial class ShapeLayouter
{
	private sealed partial class LayoutCursor
	{
		/// <summary>
		/// The line the cursor has reached. It is null once the navigator has no more lines.
		/// </summary>
		private LineNavigator.LineNode currentLine;

		private double offset;
	}

	private readonly ShapeWrapChecker wrapChecker;

	private readonly ParagraphWeights paragraphWeights;

	private readonly OrderedShapeList shapeList;

	internal ShapeLayouter(ShapeWrapChecker wrapChecker, OrderedShapeList shapeList, ParagraphWeights paragraphWeights)
	{
		this.wrapChecker = wrapChecker;
		this.shapeList = shapeList;
		this.paragraphWeights = paragraphWeights;
	}

	/// <summary>
	/// Returns false only when a table yields no row heights or when the paragraph walk finds no
	/// span.
	/// </summary>
	internal bool TryLayout(ShapeContext3 context)
	{
		if (ShapeWrapChecker.IsPageRelative(context.GetShape()))
		{
			return true;
		}
		if (context.IsInTable())
		{
			Dictionary<int, double> rowHeights = new LayoutTableMeasurer(wrapChecker).GetRowHeights(context);
			if (rowHeights.Count == 0)
			{
				return false;
			}
			LayoutRows(context, rowHeights);
			return true;
		}
		return TryLayoutAcrossParagraphs(context);
	}

	/// <summary>
	/// Starts at the first line of the anchor paragraph, with the offset set to the shape's top
	/// plus its inner top margin. Row keys are read in order from 0 and stop at the first key that
	/// is missing, so keys {0,1,3} lay out rows 0 and 1 only. Each row opens a span at the line the
	/// cursor reached, then moves the offset past the row's height.
	/// </summary>
	private void LayoutRows(ShapeContext3 context, Dictionary<int, double> rowHeights)
	{
		Shape shape = context.GetShape();
		LayoutCursor cursor = new LayoutCursor();
		LineNavigator navigator = new LineNavigator(wrapChecker);
		cursor.emcu(navigator.bzha(shape.ParentParagraph, null));
		cursor.emcu(shape.Top + shape.TextBox.InternalMarginTop);
		ParagraphSpan span = null;
		int row = 0;
		while (rowHeights.ContainsKey(row))
		{
			double height = rowHeights[row];
			AdvanceCursor(cursor, height, span, navigator);
			// The paragraph is null when the cursor has already run out of lines.
			Paragraph firstParagraph = ((cursor.emcu() != null) ? cursor.emcu().bzhj() : null);
			span = new ParagraphSpan(row, firstParagraph, cursor.emcv(), height);
			context.GetEntries().Add(span);
			cursor.emcu(cursor.emcv() + height);
			row++;
		}
		LineNavigator.LineNode line = cursor.emcu();
		// After the last row, the stopping line is processed and ends the last span. Pulling the
		// offset back by the largest vertical gap of the next paragraph's overlapping shapes lets
		// the final zero-height advance reach lines those shapes cover.
		if (span != null && line != null)
		{
			ProcessLine(line);
			span.dtos(line.bzhj());
			Paragraph nextParagraph = ShapeWrapChecker.GetNextParagraph(line.bzhl());
			double gap = GetMaxVerticalGap(shape, nextParagraph);
			cursor.emcu(cursor.emcv() - gap);
			AdvanceCursor(cursor, 0.0, span, navigator);
		}
	}

	/// <summary>
	/// Returns 0 for a null paragraph. Only wrappable shapes whose horizontal overlap with the
	/// given shape exceeds 0.15 count. Because max starts at 0, negative gaps never win.
	/// </summary>
	private double GetMaxVerticalGap(Shape shape, Paragraph paragraph)
	{
		if (paragraph == null)
		{
			return 0.0;
		}
		double max = 0.0;
		foreach (Node item in paragraph.GetChildNodes(NodeType.Shape, isDeep: true))
		{
			Shape other = (Shape)item;
			if (wrapChecker.IsWrappableShape(other) && ShapeWrapChecker.GetHorizontalOverlap(shape, other) > 0.15)
			{
				double gap = wrapChecker.GetVerticalGap(shape, other);
				if (gap > max)
				{
					max = gap;
				}
			}
		}
		return max;
	}

	/// <summary>
	/// Walks forward from the anchor paragraph. top is the text's offset from the current
	/// paragraph's top and drops by each paragraph's height. The first paragraph that overlaps
	/// enough opens the span. The first later paragraph that does not overlap closes it at the one
	/// before. If the paragraphs run out first, the span is added without a closing paragraph.
	/// </summary>
	private bool TryLayoutAcrossParagraphs(ShapeContext3 context)
	{
		double left = ShapeWrapChecker.GetLeftEdge(context.GetShape());
		double right = ShapeWrapChecker.GetRightEdge(context.GetShape());
		int first = GetLayoutContext().eqae(left);
		// The shape must span a larger eqae value at its right edge than at its left edge,
		// otherwise no layout is tried.
		if (GetLayoutContext().eqae(right) - first <= 0)
		{
			return false;
		}
		Shape shape = context.GetShape();
		double top = shape.Top + shape.TextBox.InternalMarginTop;
		double previousTop = 0.0;
		Paragraph paragraph = shape.ParentParagraph;
		double paragraphHeight = wrapChecker.GetParagraphHeight(paragraph);
		double textHeight = GetTextHeight(context);
		if (double.IsNaN(textHeight))
		{
			return false;
		}
		ParagraphSpan span = null;
		Paragraph previous = null;
		while (true)
		{
			if (OverlapsEnough(paragraphHeight, top, textHeight))
			{
				// Tried only for the first overlapping paragraph. On the first pass previous is
				// null, so it fails there.
				if (span == null && TryAttachToPrevious(context, previous, paragraph, previousTop, textHeight))
				{
					return true;
				}
				if (span == null)
				{
					span = new ParagraphSpan(0, paragraph, top, textHeight);
				}
			}
			else if (span != null)
			{
				span.dtos(previous);
				break;
			}
			previousTop = top;
			top -= paragraphHeight;
			previous = paragraph;
			paragraph = ShapeWrapChecker.GetNextParagraph(paragraph);
			if (paragraph == null)
			{
				break;
			}
			paragraphHeight = wrapChecker.GetParagraphHeight(paragraph);
		}
		if (span != null)
		{
			context.GetEntries().Add(span);
		}
		return span != null;
	}

	/// <summary>
	/// Puts the whole span on the previous paragraph and marks the context pending. This happens
	/// only when fcof() equals the paragraph from fcoe(), the previous paragraph holds more than
	/// shapes, the current one holds only shapes, and the paragraph fits at the containing shape's
	/// width.
	/// </summary>
	private bool TryAttachToPrevious(ShapeContext3 context, Paragraph previous, Paragraph current, double top, double height)
	{
		Shape shape = context.GetShape();
		Paragraph paragraph = (Paragraph)shape.fcoe();
		if (shape.fcof() != paragraph || previous == null || wrapChecker.ContainsOnlyShapes(previous) || !wrapChecker.ContainsOnlyShapes(current))
		{
			return false;
		}
		double width = ShapeWrapChecker.GetContainingShapeWidth(paragraph);
		if (!wrapChecker.FitsParagraphHeight(paragraph, width))
		{
			return false;
		}
		context.SetPending(true);
		ParagraphSpan item = new ParagraphSpan(0, previous, top, height);
		context.GetEntries().Add(item);
		return true;
	}

	/// <summary>
	/// A paragraph for which ehts is already true is left alone, so its markers move at most once,
	/// and only when an anchor is given.
	/// </summary>
	private void RegisterParagraph(Paragraph paragraph, Paragraph anchor)
	{
		if (!paragraphWeights.GetParagraphs().ehts(paragraph))
		{
			paragraphWeights.GetParagraphs().Add(paragraph);
			if (anchor != null)
			{
				shapeList.MoveParagraphMarkers(paragraph, anchor);
			}
		}
	}

	/// <summary>
	/// Moves past lines while lines remain, the offset is positive, and the line does not overlap
	/// the next height enough. Each skipped line extends the span and is processed. Example with
	/// 12-high lines, offset 30 and height 20: lines at 30 and 18 are skipped, and the line at 6
	/// stops the walk (overlap 6 ≥ 12×0.5).
	/// </summary>
	private void AdvanceCursor(LayoutCursor cursor, double height, ParagraphSpan span, LineNavigator navigator)
	{
		LineNavigator.LineNode line = cursor.emcu();
		double remaining = cursor.emcv();
		while (line != null && remaining > 0.0 && !OverlapsEnough(line.bzhq(), remaining, height))
		{
			if (span != null)
			{
				span.dtos(line.bzhj());
			}
			remaining -= line.bzhq();
			ProcessLine(line);
			Paragraph next = ShapeWrapChecker.GetNextParagraph(line.bzhl());
			line = navigator.bzha(next, line);
		}
		cursor.emcu(line);
		cursor.emcu(remaining);
	}

	/// <summary>
	/// Compares [max(start,0), start+length] with [0, extent]. It succeeds when the overlap covers
	/// half of either one. Extent 10, start 4, length 20 gives an overlap of 6 ≥ 5, so true. With
	/// length 0 it succeeds once start ≤ extent.
	/// </summary>
	private static bool OverlapsEnough(double extent, double start, double length)
	{
		double lower = System.Math.Max(start, 0.0);
		double overlap = System.Math.Min(extent, start + length) - lower;
		if (!(overlap >= extent * 0.5))
		{
			return overlap >= length * 0.5;
		}
		return true;
	}

	/// <summary>
	/// Registers the line's bzhk paragraph and each bzhm paragraph, anchored to the line's own
	/// paragraph. The weight is the mean of bzhs and bzht, so 10 and 14 give 12. Only the first
	/// line seen for a paragraph sets its weight.
	/// </summary>
	private void ProcessLine(LineNavigator.LineNode line)
	{
		Paragraph paragraph = line.bzhj();
		if (line.bzhk() != null)
		{
			RegisterParagraph(line.bzhk(), paragraph);
		}
		if (line.bzhm() != null)
		{
			foreach (Paragraph item in line.bzhm())
			{
				RegisterParagraph(item, paragraph);
			}
		}
		double weight = (line.bzhs() + line.bzht()) / 2.0;
		if (!paragraphWeights.GetWeights().ContainsKey(paragraph))
		{
			paragraphWeights.GetWeights()[paragraph] = weight;
		}
	}

	/// <summary>
	/// Adds up the layout height of the text box's paragraph chain. Each paragraph gets the box
	/// width minus its cukz and cula values, so width 200 with 10 and 5 gives 185. Returns NaN if
	/// the first node or any later node is not a Paragraph.
	/// </summary>
	private double GetTextHeight(ShapeContext3 context)
	{
		Shape shape = context.GetShape();
		if (shape.fcoe() is not Paragraph paragraph)
		{
			return double.NaN;
		}
		double width = ShapeWrapChecker.GetTextBoxWidth(shape);
		double total = 0.0;
		while (true)
		{
			double available = width - ParagraphMetrics3.cukz(paragraph) - ParagraphMetrics3.cula(paragraph);
			total += wrapChecker.GetLayoutHeight(paragraph, available);
			Node node = paragraph.fgzg();
			if (node == null)
			{
				break;
			}
			paragraph = node as Paragraph;
			if (paragraph == null)
			{
				return double.NaN;
			}
		}
		return total;
	}

	private LayoutContext9 GetLayoutContext()
	{
		return wrapChecker.GetLayoutContext();
	}
}
