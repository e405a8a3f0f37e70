/*
 * Walks every character of text in a presentation as a forward-only cursor, descending slide by
 * slide into auto shapes, table cells (row by row), and charts (title, then axis titles, then
 * series names). Each MoveNext2 call either steps to the next character of the current portion or,
 * at its end, asks MoveToNextText to find the next non-empty portion, passing through synthetic
 * boundary states. After a paragraph's last portion the cursor reports a paragraph end, and after
 * the last paragraph of a text frame it reports a frame end. Nested MoveToNext* pairs keep the
 * per-level indices in step, and the ICellReader members expose where the cursor currently stands
 * and can capture a ContentSnapshot of that position.
 */
using System;
using System.Linq;
using Aspose.Slides.Charts;

#pragma warning disable 618

internal sealed class SlideContentCursor : ICellReader, IFlagReader
{
	private readonly Aspose.Slides.IPresentation presentation;
	private readonly ContextStore contextStore;
	
	/// <summary>
	/// Stays -1 until the first MoveNext2 call, which makes MoveToNextText start from the first
	/// slide.
	/// </summary>
	private int slideIndex;
	private Aspose.Slides.ISlide slide;
	private int shapeIndex;
	private Aspose.Slides.IAutoShape autoShape;
	private Aspose.Slides.ITable table;
	private Aspose.Slides.Charts.IChart chart;
	private int rowIndex;
	private int columnIndex;
	private Aspose.Slides.ICell cell;
	private int seriesIndex;
	private int axisIndex;
	private int paragraphIndex;
	private Aspose.Slides.IParagraph paragraph;
	private int portionIndex;
	private Aspose.Slides.IPortion portion;
	private int charIndex;
	/// <summary>
	/// Set after the last paragraph of a text frame; CurrentCharacter then yields (char)65535 and
	/// snapshots return null.
	/// </summary>
	private bool atFrameEnd;
	/// <summary>
	/// Set after the last portion of a paragraph; CurrentCharacter then yields '\r'.
	/// </summary>
	private bool atParagraphEnd;
	/// <summary>
	/// Once set, MoveNext2 returns false without touching the presentation again.
	/// </summary>
	private bool finished;
	private bool advancing;
	
	internal SlideContentCursor(Aspose.Slides.IPresentation presentation, ContextStore contextStore)
	{
		this.presentation = presentation;
		
		this.contextStore = contextStore;
		
		slideIndex = -1;
	}
	
	IFormulaCell ICellReader.GetChildCursor() => CreateSnapshot(true);
	
	IFormulaCell ICellReader.GetSiblingCursor() => CreateSnapshot(false);
	
	/// <summary>
	/// Returns null while the cursor sits on a paragraph-end or frame-end marker, because there is
	/// no portion character to capture there.
	/// </summary>
	private IFormulaCell CreateSnapshot(bool flag)
	{
		CheckState();

		if (atFrameEnd || atParagraphEnd)
		{
			return null;
		}

		return new ContentSnapshot(this, flag);
	}
	
	/// <summary>
	/// Unlike the child and sibling variants, this one builds a snapshot even on a boundary marker.
	/// </summary>
	IFormulaCell ICellReader.GetDetachedCursor()
	{
		CheckState();

		return new ContentSnapshot(this, true);
	}

	private void CheckState() {}
	
	bool IFlagReader.MoveNext2()
	{
		if (finished)
		{
			return false;
		}
		
		// Advances when not yet started, when leaving a boundary marker, or after the portion's
		// last character. For portion "ab", the first two calls give charIndex 0 and 1, and the
		// third sees 1 + 1 == 2 and moves on.
		if (slideIndex == -1
			|| atFrameEnd
			|| atParagraphEnd
			|| charIndex + 1 == portion.Text.Length)
		{
			advancing = true;
			
			bool result = MoveToNextText();

			advancing = false;
			
			if (!result)
			{
				finished = true;
				
				return false;
			}
		}
		
		// A boundary marker has no character index, so charIndex stays put. A new portion starts
		// at -1, so this increment lands on 0.
		if (!atFrameEnd
			&& !atParagraphEnd)
		{
			charIndex++;
		}
		
		return true;
	}
	
	/// <summary>
	/// Resumes from the deepest level that still has work. Inside a frame it moves to the next
	/// portion, then to a paragraph end, then to the next paragraph, then to a frame end. After a
	/// frame end it tries the remaining axes, series, cells, rows, shapes and slides in that order.
	/// </summary>
	private bool MoveToNextText()
	{
		if (slideIndex == -1)
		{
			return MoveToNextTextInSlides();
		}

		if (!atFrameEnd)
		{
			if (!atParagraphEnd)
			{
				if (MoveToNextTextInPortions())
				{
					return true;
				}
				
				atParagraphEnd = true;
				
				return true;
			}
			
			atParagraphEnd = false;
		
			if (MoveToNextTextInParagraphs())
			{
				return true;
			}
			
			atFrameEnd = true;
		
			return true;
		}
		
		atFrameEnd = false;
		
		if (MoveToNextTextInAxes())
		{
			return true;
		}
		
		if (MoveToNextTextInSeries())
		{
			return true;
		}
		
		if (MoveToNextTextInCells())
		{
			return true;
		}
		
		if (MoveToNextTextInRows())
		{
			return true;
		}
		
		if (MoveToNextTextInShapes())
		{
			return true;
		}
		
		if (MoveToNextTextInSlides())
		{
			return true;
		}
		
		return false;
	}
	
	private bool MoveToNextTextInSlides()
	{
		while (MoveToNextSlide())
		{
			if (MoveToNextTextInShapes())
			{
				return true;
			}
		}
		
		return false;
	}
	
	private bool MoveToNextSlide()
	{
		slide = null;
		
		if (slideIndex + 1 == presentation.Slides.Count)
		{
			return false;
		}
		
		slideIndex++;
		
		slide = presentation.Slides[slideIndex];
		
		shapeIndex = -1;
		
		return true;
	}
	
	/// <summary>
	/// For each shape it tries table rows first, then, only when there is no table, the shape's own
	/// text frame. For a chart that frame is the title, since both the series and axis indices are
	/// -1 there. It then tries axis titles and finally series names.
	/// </summary>
	private bool MoveToNextTextInShapes()
	{
		while (MoveToNextShape())
		{
			if (MoveToNextTextInRows())
			{
				return true;
			}
			
			// Clears the cell left by the row scan so that GetCurrentTextFrame does not resolve to
			// a stale cell.
			cell = null;
		
			if (table == null && MoveToNextTextInParagraphs())
			{
				return true;
			}
			
			if (MoveToNextTextInAxes())
			{
				return true;
			}
			
			if (MoveToNextTextInSeries())
			{
				return true;
			}
		}
		
		return false;
	}
	
	/// <summary>
	/// When no shape remains, shapeIndex is pinned to the last shape so that later calls on this
	/// slide keep returning false.
	/// </summary>
	private bool MoveToNextShape()
	{
		autoShape = null;
		table = null;
		chart = null;
		
		int nextShapeIndex = FindNextShapeIndex();
		
		if (nextShapeIndex != -1)
		{
			shapeIndex = nextShapeIndex;
			rowIndex = -1;
			paragraphIndex = -1;
			seriesIndex = -1;
			axisIndex = -1;
			
			return true;
		}
		
		shapeIndex = slide.Shapes.Count - 1;
		
		return false;
	}

	/// <summary>
	/// Assigns autoShape, table and chart as side effects of the type tests. When a shape matches,
	/// that field is set and the others are left null for that shape.
	/// </summary>
	private int FindNextShapeIndex()
	{
		for (int nextShapeIndex = shapeIndex + 1; nextShapeIndex < slide.Shapes.Count; nextShapeIndex++)
		{
			Aspose.Slides.IShape shape = slide.Shapes[nextShapeIndex];
			
			if ((autoShape = shape as Aspose.Slides.IAutoShape) != null)
			{
				return nextShapeIndex;
			}
			
			table = shape as Aspose.Slides.ITable;
			
			if (table != null)
			{
				return nextShapeIndex;
			}
			
			chart = shape as Aspose.Slides.Charts.IChart;
			
			if (chart != null)
			{
				return nextShapeIndex;
			}
		}

		return -1;
	}
	
	private bool MoveToNextTextInRows()
	{
		while (MoveToNextRow())
		{
			if (MoveToNextTextInCells())
			{
				return true;
			}
		}
		
		return false;
	}
	
	private bool MoveToNextRow()
	{
		if (table == null)
		{
			return false;
		}

		if (rowIndex + 1 == table.Rows.Count)
		{
			return false;
		}
		
		rowIndex++;
		
		columnIndex = -1;
		
		return true;
	}
	
	private bool MoveToNextTextInCells()
	{
		while (MoveToNextCell())
		{
			if (MoveToNextTextInParagraphs())
			{
				return true;
			}
		}
		
		return false;
	}
	
	private bool MoveToNextCell()
	{
		cell = null;
		
		if (table == null)
		{
			return false;
		}

		// Only the anchor of a merged cell is visited. If a cell spans columns 0 and 1 of row 0,
		// table[1, 0] reports FirstColumnIndex 0, so column 1 is skipped.
		for (int nextColumnIndex = columnIndex + 1; nextColumnIndex < table.Columns.Count; nextColumnIndex++)
		{
			Aspose.Slides.ICell nextCell = table[nextColumnIndex, rowIndex];
			
			if (nextCell.FirstRowIndex == rowIndex
				&& nextCell.FirstColumnIndex == nextColumnIndex)
			{
				columnIndex = nextColumnIndex;
				
				cell = nextCell;
				
				paragraphIndex = -1;
				
				return true;
			}
		}
		
		columnIndex = table.Columns.Count - 1;
		
		return false;
	}
	
	private bool MoveToNextTextInAxes()
	{
		while (MoveToNextAxis())
		{
			if (MoveToNextTextInParagraphs())
			{
				return true;
			}
		}
		
		return false;
	}
	
	private bool MoveToNextAxis()
	{
		if (chart == null) { return false; }
		
		// The five axis slots are horizontal, vertical, secondary horizontal, secondary vertical
		// and series, in that order. Slots with no axis or no title are skipped.
		while (axisIndex + 1 != 5)
		{
			axisIndex++;
		
			Aspose.Slides.Charts.IAxis axis = GetCurrentAxis();
		
			if (axis != null
				&& axis.HasTitle)
			{
				paragraphIndex = -1;
				
				return true;
			}
		}
		
		return false;
	}
	
	private bool MoveToNextTextInSeries()
	{
		while (MoveToNextSeries())
		{
			if (MoveToNextTextInParagraphs())
			{
				return true;
			}
		}
		
		return false;
	}
	
	private bool MoveToNextSeries()
	{
		if (chart == null) { return false; }
		
		if (seriesIndex + 1 == chart.ChartData.Series.Count)
		{
			return false;
		}
		
		seriesIndex++;
		
		paragraphIndex = -1;
		
		return true;
	}
	
	private bool MoveToNextTextInParagraphs()
	{
		while (MoveToNextParagraph())
		{
			if (MoveToNextTextInPortions())
			{
				return true;
			}
		}
		
		return false;
	}
	
	/// <summary>
	/// A series has no text frame of its own, so it yields exactly one paragraph, built from its
	/// name; once paragraphIndex leaves -1 the series is exhausted.
	/// </summary>
	private bool MoveToNextParagraph()
	{
		if (IsSeriesCurrent())
		{
			paragraph = null;

			if (paragraphIndex != -1)
			{
				return false;
			}
			
			paragraphIndex++;
			
			paragraph = CreateSeriesNameParagraph();
			
			portionIndex = -1;
			
			return true;
		}
		
		Aspose.Slides.ITextFrame textFrame = GetCurrentTextFrame();
		
		if (textFrame == null)
		{
			paragraph = null;
			
			return false;
		}
		
		// Re-locates the current paragraph in case the collection was edited between calls, so the
		// next index follows the same paragraph object.
		SyncParagraphIndex(textFrame);
		
		paragraph = null;
		
		if (paragraphIndex + 1 == textFrame.Paragraphs.Count)
		{
			return false;
		}
		
		paragraphIndex++;
		
		paragraph = textFrame.Paragraphs[paragraphIndex];
		
		portionIndex = -1;
		
		return true;
	}
	
	/// <summary>
	/// Builds a paragraph holding the series name with normalized line breaks and appends it to the
	/// chart title's override frame. It also records it in the context store keyed by the series,
	/// so later code can map the paragraph back to its series.
	/// </summary>
	private Aspose.Slides.IParagraph CreateSeriesNameParagraph()
	{
		Aspose.Slides.Charts.IChartSeries series = GetCurrentSeries();
		
		Aspose.Slides.IParagraph result = new Aspose.Slides.Paragraph();
		
		string name = ParagraphTextFiller.NormalizeLineBreaks(series.Name.ToString());
		
		result.Portions.Add(new Aspose.Slides.Portion(name));
		
		series.Chart.ChartTitle.TextFrameForOverriding.Paragraphs.Add(result);
		
		contextStore.GetEntries()[series] = result;
		
		return result;
	}
	
	private void SyncParagraphIndex(Aspose.Slides.ITextFrame textFrame)
	{
		if (paragraphIndex == -1)
		{
			return;
		}
		
		Aspose.Slides.IParagraphCollection paragraphs = textFrame.Paragraphs;
		
		if (paragraphIndex >= paragraphs.Count || paragraphs[paragraphIndex] != paragraph)
		{
			paragraphIndex = TextIndexHelper.IndexOfParagraph(paragraph, paragraphs);
		}
	}
	
	/// <summary>
	/// Portions for which TextUtilities.HasText is false are skipped, so MoveNext2 never lands on
	/// an empty portion.
	/// </summary>
	private bool MoveToNextTextInPortions()
	{
		while (MoveToNextPortion())
		{
			if (TextUtilities.HasText(portion.Text))
			{
				return true;
			}
		}
		
		return false;
	}
	
	private bool MoveToNextPortion()
	{
		SyncPortionIndex();
		
		portion = null;
		
		if (portionIndex + 1 == paragraph.Portions.Count)
		{
			return false;
		}
		
		portionIndex++;
		
		portion = paragraph.Portions[portionIndex];
		
		charIndex = -1;
		
		return true;
	}
	
	/// <summary>
	/// Same identity re-location as SyncParagraphIndex, applied to the portions of the current
	/// paragraph.
	/// </summary>
	private void SyncPortionIndex()
	{
		if (portionIndex == -1) { return; }
		
		if (portionIndex >= paragraph.Portions.Count
			|| paragraph.Portions[portionIndex] != portion)
		{
			portionIndex = TextIndexHelper.IndexOfPortion(portion, paragraph);
		}
	}
	
	bool ICellReader.HasAutoShape()
	{
		CheckState();
		
		return autoShape != null;
	}
	
	bool ICellReader.IsOnChartAxis() => IsAxisCurrent();
	
	private bool IsAxisCurrent()
	{
		CheckState();
		
		return chart != null
			&& axisIndex != -1;
	}
	
	bool ICellReader.IsOnChartTitle() => IsChartTitleCurrent();
	
	/// <summary>
	/// The title is current only on a chart before any axis or series has been entered.
	/// </summary>
	private bool IsChartTitleCurrent()
	{
		CheckState();
		
		return chart != null
			&& seriesIndex == -1
			&& axisIndex == -1;
	}
	
	bool ICellReader.IsOnChartSeries() => IsSeriesCurrent();

	private bool IsSeriesCurrent()
	{
		CheckState();
		
		return chart != null && seriesIndex != -1;
	}
	
	bool ICellReader.IsXYSeries()
	{
		if (!IsSeriesCurrent())
		{
			return false;
		}
		
		Aspose.Slides.Charts.ChartType type = GetCurrentSeries().Type;
		
		return ChartTypeCharacterizer.IsChartTypeScatter(type) || ChartTypeCharacterizer.IsChartTypeBubble(type);
	}
	
	bool ICellReader.IsBubbleSeries()
	{
        if (!IsSeriesCurrent())
		{
			return false;
		}
		
		Aspose.Slides.Charts.ChartType type = GetCurrentSeries().Type;
		
		return ChartTypeCharacterizer.IsChartTypeBubble(type);
    }
	
	private Aspose.Slides.Charts.IChartSeries GetCurrentSeries() =>
		chart.ChartData.Series[seriesIndex];

	/// <summary>
	/// Returns null when not on a chart title, and an empty string when the title has no override
	/// text frame.
	/// </summary>
	string ICellReader.GetChartTitleText()
	{
        if (!IsChartTitleCurrent())
		{
			return null;
		}
		
		Aspose.Slides.ITextFrame textFrame = chart.ChartTitle.TextFrameForOverriding;

        return textFrame == null ? string.Empty : textFrame.Text;
    }

	int ICellReader.GetSeriesCount()
	{
		CheckState();
		
		// Returns -1 rather than 0 when no chart is current, so callers can tell "not a chart"
		// from "chart with no series".
		return chart == null ? -1 : chart.ChartData.Series.Count;
	}
	
	int ICellReader.GetSeriesIndex()
	{
		CheckState();
		
		return chart == null ? -1 : seriesIndex;
	}
	
	object ICellReader.GetChart()
	{
		CheckState();
		
		return chart;
	}
	
	bool ICellReader.HasPendingChild() => false;
	
	bool ICellReader.HasPendingSibling() => false;
	
	/// <summary>
	/// Besides the boundary markers, quote-like characters are folded to '"' and dash-like ones to
	/// '-', so callers compare against a single form.
	/// </summary>
	char IFlagReader.CurrentCharacter()
	{
		CheckState();

		if (atFrameEnd)
		{
			return (char)65535;
		}
		
		if (atParagraphEnd)
		{
			return '\r';
		}
		
		char ch = portion.Text[charIndex];
		
		if (TextUtilities.IsQuoteChar(ch))
		{
			return '"';
		}
		
		if (TextUtilities.IsDashChar(ch))
		{
			return '-';
		}

		return ch;
	}
	
	/// <summary>
	/// Checks run in priority order: auto shape, chart title, series, axis, cell. When nothing is
	/// current it throws, which is also what a snapshot taken before the first move would hit.
	/// </summary>
	private Aspose.Slides.ISlideComponent GetCurrentComponent()
	{
		CheckState();
		
		if (autoShape != null)
		{
			return autoShape;
		}

		if (IsChartTitleCurrent())
		{
			return chart.ChartTitle;
		}
		
		if (IsSeriesCurrent())
		{
			return GetCurrentSeries();
		}
		
		if (IsAxisCurrent())
		{
			return GetCurrentAxis();
		}
		
		if (cell != null)
		{
			return cell;
		}

		throw new InvalidOperationException();
	}
	
	private Aspose.Slides.ITextFrame GetCurrentTextFrame()
	{
		CheckState();
		
		if (autoShape != null)
		{
			return autoShape.TextFrame;
		}
		
		if (IsChartTitleCurrent())
		{
			return chart.ChartTitle.TextFrameForOverriding;
		}
		
		// Series text lives in the synthetic paragraph built by CreateSeriesNameParagraph, not in
		// a frame.
		if (IsSeriesCurrent())
		{
			return null;
		}

		if (IsAxisCurrent())
		{
			Aspose.Slides.Charts.IAxis axis = GetCurrentAxis();
			
			return axis != null && axis.HasTitle
				? axis.Title.TextFrameForOverriding
				: null;
		}
		
		if (cell != null)
		{
			return cell.TextFrame;
		}

		throw new InvalidOperationException();
	}
	
	/// <summary>
	/// Maps axisIndex 0 to 4 onto the chart's axis slots. Any other value, including -1, throws.
	/// </summary>
	private Aspose.Slides.Charts.IAxis GetCurrentAxis()
	{	
		switch (axisIndex)
		{
			case 0:
				return chart.Axes.HorizontalAxis;
			case 1:
				return chart.Axes.VerticalAxis;
			case 2:
				return chart.Axes.SecondaryHorizontalAxis;
			case 3:
				return chart.Axes.SecondaryVerticalAxis;
			case 4:
				return chart.Axes.SeriesAxis;
		}

        throw new InvalidOperationException();
	}
	
	/// <summary>
	/// Captures the cursor's portion, paragraph, owning component, character index and paragraph
	/// collection at construction, so it keeps that position while the cursor moves on. The flag is
	/// true when created through the child and detached paths and false through the sibling path.
	/// </summary>
	private sealed class ContentSnapshot : IFormulaCell
	{
		private readonly SlideContentCursor cursor;
		private readonly bool flag;
		private Aspose.Slides.IPortion portion;
		private readonly Aspose.Slides.IParagraph paragraph;
		private readonly Aspose.Slides.IParagraphCollection paragraphs;
		private readonly Aspose.Slides.ISlideComponent component;
		private int charIndex;
		
		internal ContentSnapshot(SlideContentCursor cursor, bool flag)
		{
			this.cursor = cursor;
			this.flag = flag;
			portion = cursor.portion;
			paragraph = cursor.paragraph;
			component = cursor.GetCurrentComponent();
			charIndex = cursor.charIndex;
			Aspose.Slides.ITextFrame textFrame = cursor.GetCurrentTextFrame();
			// The collection is null for a series, whose paragraph belongs to no frame as far as
			// GetCurrentTextFrame is concerned.
			paragraphs = textFrame == null ? null : textFrame.Paragraphs;
		}
	}
}
