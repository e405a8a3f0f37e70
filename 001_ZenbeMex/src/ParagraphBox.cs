/*
 * Paragraph node in the layout tree that keeps two linked views of its content: the chain of lines
 * that are its children, and the range of spans bounded by a first and a last span. Line and span
 * removal, merging with the previous paragraph and clearing all keep these two views in step. New
 * spans are placed in a neighbour's line or a new line. The class also derives edges, indents,
 * justification and border grouping from the paragraph format and layout options. Left and right
 * offsets, contiguity and mergeability are cached after their first calculation, and the offset
 * and contiguity caches are dropped only for paragraphs in an unfrozen table cell.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using ZenbeMex;
using ZenbeMex.Settings;
using ZenbeMex.Shaping;

/// <summary>
/// Layout container of a paragraph. Holds the lines of the paragraph and
/// the range of spans that belong to it.
/// </summary>
internal sealed class ParagraphBox : CellClone
{
	/// <summary>
	/// Lazily assigned id; zero means none has been taken from gInstanceCounter yet.
	/// </summary>
	private int mInstanceId;
	/// <summary>
	/// Shared across threads, incremented through Interlocked, so the first id handed out is 1.
	/// </summary>
	private static volatile int gInstanceCounter;
	private LayoutNode2 mFirstLine;
	private LayoutNode2 mLastLine;
	private LayoutEntity mFirstSpan;
	private LayoutEntity mLastSpan;
	/// <summary>
	/// mIsContiguous holds the CheckContiguous result and is valid only while mIsContiguousComputed
	/// is true.
	/// </summary>
	private bool mIsContiguous;
	private bool mIsContiguousComputed;
	/// <summary>
	/// Cached ComputeMergeable result; only CheckMergeable with useCache set writes this pair.
	/// </summary>
	private bool mCanMergeWithNext;
	private bool mCanMergeWithNextComputed;
	/// <summary>
	/// Created on the first GetTextShaper call and reused afterwards.
	/// </summary>
	private TextShaper mTextShaper;

	/// <summary>
	/// Cached left offset; <c>int.MinValue</c> means it has to be recalculated.
	/// </summary>
	private int mCachedLeftOffset = int.MinValue;

	/// <summary>
	/// Cached right offset; <c>int.MinValue</c> means it has to be recalculated.
	/// </summary>
	private int mCachedRightOffset = int.MinValue;

	private IList<OutlineLevel> mOutlineLevels = new List<OutlineLevel>();

	public ParagraphBox()
	{
	}

	internal override NodeKind9 ElementType => NodeKind9.Paragraph;

	internal override LayoutEntity2 GetFirstChild()
	{
		return GetFirstLine();
	}

	/// <summary>
	/// The child must be a LayoutNode2 line; any other kind fails the cast.
	/// </summary>
	internal override void SetFirstChild(LayoutEntity2 child)
	{
		SetFirstLine((LayoutNode2)child);
	}

	internal override LayoutEntity2 GetLastChild()
	{
		return GetLastLine();
	}

	internal override void SetLastChild(LayoutEntity2 child)
	{
		SetLastLine((LayoutNode2)child);
	}

	/// <summary>
	/// Removes a line or a span from this paragraph.
	/// The paragraph removes itself when its last span is gone.
	/// </summary>
	internal override void RemoveChild(LayoutEntity2 child)
	{
		LayoutElementKinds kind = child.Kind();
		if (kind != LayoutElementKinds.Line)
		{
			if (kind == LayoutElementKinds.Span)
			{
				LayoutEntity span = (LayoutEntity)child;

				// The span reached by GetPrev from the first span becomes the new first span if
				// this paragraph still owns it; otherwise the range is empty at the front.
				if (span == GetFirstSpan())
					SetFirstSpan(GetFirstSpan().GetPrev() != null && this == GetFirstSpan().GetPrev().GetBlockOwner() ? GetFirstSpan().GetPrev() : null);

				// The last-span bound moves to the span reached by GetNext only if that span's
				// parent is this paragraph.
				if (span == GetLastSpan())
					SetLastSpan(GetLastSpan().GetNext() != null && this == GetLastSpan().NextLink().GetSpanParent() ? GetLastSpan().GetNext() : null);

				// Unlink the span from its neighbours.
				if (span.GetNext() != null)
					span.NextLink().SetPreviousLink(span.PreviousLink());

				if (span.GetPrev() != null)
					span.PreviousLink().SetNextLink(span.NextLink());

				span.SetSpanParent(null);

				// A paragraph without spans removes itself from its parent, so the caller must not
				// use it afterwards.
				if (GetFirstSpan() == null)
				{
					Remove();
					return;
				}
			}
		}
		else
		{
			base.RemoveChild(child);
		}
	}

	/// <summary>
	/// The copy gets only the format; it has no lines and no spans.
	/// </summary>
	internal override CellClone Clone()
	{
		ParagraphBox clone = new ParagraphBox();
		clone.SetProperties(GetFormat());
		return clone;
	}

	internal override bool IsEmpty => GetFirstSpan() == null && GetFirstLine() == null;

	/// <summary>
	/// Moves the spans of the preceding paragraph into this one and removes the preceding paragraph.
	/// </summary>
	internal override void MergeWithPrevious()
	{
		if (PreviousNode() == null)
			return;

		if (PreviousNode().ElementType != ElementType)
			return;

		if (GetLastSpan() != null && CharWidths.IsBreakCharacter(GetLastSpan().EntityKind))
			return;

		ParagraphBox previous = (ParagraphBox)PreviousNode();
		// This loop ends only because Detach takes the line out of the previous paragraph, so
		// GetFirstLine moves on each time.
		while (previous.GetFirstLine() != null)
			previous.GetFirstLine().Detach();

		// Starting at the previous paragraph's last span and following GetNext, each span is given
		// this paragraph as parent until the span whose NextLink is this paragraph's last span.
		// The container is cleared so each span gets a fresh line below.
		LayoutEntity span = previous.GetLastSpan();
		while (true)
		{
			span.SetSpanParent(this);
			span.SetContainer(null);
			if (span.NextLink() == GetLastSpan())
				break;

			span = span.GetNext();
		}

		// After the move, this paragraph's range ends where the previous paragraph's range ended.
		SetLastSpan(previous.GetLastSpan());

		// Put the moved spans into lines.
		for (; span != null && this == span.GetSpanParent(); span = span.GetPrev())
			((LayoutNode2)CreateLayoutItem(span)).AppendItem(span);

		// The format is read before the previous paragraph is removed. The merged paragraph takes
		// that format, and SetProperties also resets the cached widths.
		ParagraphFormat3 format = ((ParagraphBox)PreviousNode()).GetFormat();
		PreviousNode().Remove();
		SetProperties(format);
	}

	/// <summary>
	/// Empties all lines and puts the spans that are left without a line into new lines.
	/// </summary>
	internal override void ClearChildren()
	{
		while (GetFirstLine() != null)
		{
			LayoutNode2 line = GetFirstLine();
			// The outer loop only advances if removing a line's last item with the true flag also
			// takes the line out of this paragraph.
			while (line.FirstItem() != null)
				line.RemoveItem(line.FirstItem(), true);
		}

		// Spans left without a line after the clear are given new lines, starting from the first
		// span.
		for (LayoutEntity span = GetFirstSpan(); span != null && span.GetLine() == null; span = span.GetPrev())
			CreateLayoutItem(span).AppendItem(span);
	}

	/// <summary>
	/// Any format change drops the cached widths, but only when ResetCachedWidths finds an unfrozen
	/// table cell.
	/// </summary>
	internal override void SetProperties(StyleRef2 properties)
	{
		base.SetProperties(properties);
		ResetCachedWidths();
	}

	/// <summary>
	/// Returns the container in which the given span or line is to be placed.
	/// </summary>
	internal override CellItem CreateLayoutItem(LayoutEntity2 item)
	{
		if (item.Kind() == LayoutElementKinds.Span)
			return GetLineForSpan((LayoutEntity)item);

		if (item.Kind() == LayoutElementKinds.Line)
			return GetContainerForLine((LayoutNode2)item);

		// Only spans and lines can be placed; any other kind throws ArgumentException.
		throw new ArgumentException();
	}

	[ZenbeMex.XAttr.DisplayName]
	internal LayoutNode2 GetFirstLine()
	{
		return mFirstLine;
	}

	internal void SetFirstLine(LayoutNode2 line)
	{
		mFirstLine = line;
	}

	internal LayoutNode2 GetLastLine()
	{
		return mLastLine;
	}

	internal void SetLastLine(LayoutNode2 line)
	{
		mLastLine = line;
	}

	internal LayoutEntity GetFirstSpan()
	{
		return mFirstSpan;
	}

	internal void SetFirstSpan(LayoutEntity span)
	{
		mFirstSpan = span;
	}

	internal LayoutEntity GetLastSpan()
	{
		return mLastSpan;
	}

	internal void SetLastSpan(LayoutEntity span)
	{
		mLastSpan = span;
	}

	internal ParagraphFormat3 GetFormat()
	{
		return (ParagraphFormat3)GetProperties();
	}

	internal ParagraphBox GetNextParagraph()
	{
		// Expects a last span; a null last span throws here.
		if (GetLastSpan().GetPrev() == null)
			return null;

		return GetLastSpan().GetPrev().GetBlockOwner();
	}

	internal int GetCachedLeftOffset()
	{
		// int.MinValue marks a missing value; one CalculateOffsets call fills both offsets.
		if (int.MinValue == mCachedLeftOffset)
			CalculateOffsets();

		return mCachedLeftOffset;
	}

	internal int GetCachedRightOffset()
	{
		if (int.MinValue == mCachedRightOffset)
			CalculateOffsets();

		return mCachedRightOffset;
	}

	internal IList<OutlineLevel> GetOutlineLevels()
	{
		GetLayoutContext().Validate();
		return mOutlineLevels;
	}

	internal void SetOutlineLevels(IList<OutlineLevel> outlineLevels)
	{
		mOutlineLevels = outlineLevels;
	}

	/// <summary>
	/// Drops the cached offsets when the paragraph sits in a table cell whose layout may change.
	/// </summary>
	internal void ResetCachedWidths()
	{
		if (GetParentNode() == null || NodeKind9.Cell != GetParentNode().ElementType)
			return;

		TableCellNode cell = (TableCellNode)GetParentNode();
		if (cell.Table() == null || cell.Table().GetOwnerNode() == null || cell.Table().GetOwnerNode().IsLayoutFrozen())
			return;

		mCachedLeftOffset = int.MinValue;
		mCachedRightOffset = int.MinValue;
		mIsContiguousComputed = false;
		cell.InvalidateLayout();
	}

	/// <summary>
	/// Checks whether this paragraph and the adjacent one share the same borders.
	/// </summary>
	internal bool TryMergeWith(bool withPrevious)
	{
		// With withPrevious true, the previous paragraph is first and this one second; otherwise
		// this one is first and the next is second. The pair fails if the second paragraph starts
		// with a paragraph break.
		CellClone other = withPrevious ? PreviousNode() : NextNode();
		if (other == null || other.ElementType != NodeKind9.Paragraph)
			return false;

		ParagraphBox first = withPrevious ? (ParagraphBox)other : this;
		ParagraphBox second = withPrevious ? this : (ParagraphBox)other;
		if (StartsWithParagraphBreak(second))
			return false;

		return AreBordersEqual(first, second);
	}

	internal bool HasSameBordersAs()
	{
		CellClone node = PreviousNode();
		if (node == null || node.ElementType != NodeKind9.Paragraph)
			return false;

		ParagraphBox previous = (ParagraphBox)node;
		BorderLine bottom = GetFormat().Shading()[BorderType.Bottom];
		BorderLine previousBottom = previous.GetFormat().Shading()[BorderType.Bottom];
		BorderLine horizontal = GetFormat().Shading()[BorderType.Horizontal];
		BorderLine previousHorizontal = previous.GetFormat().Shading()[BorderType.Horizontal];
		// True only when both bottom borders are equal, this paragraph's horizontal border is
		// visible and the previous paragraph's is not.
		return bottom.Equals(previousBottom) && horizontal.IsVisible() && !previousHorizontal.IsVisible();
	}

	/// <summary>
	/// Walks up from the given node to the nearest paragraph.
	/// </summary>
	internal static ParagraphBox FindParagraph(CellClone node)
	{
		// Each step goes to GetFirst, so every node on the way must be a LinkedNodeBase; null is
		// returned when no paragraph is found.
		while (node != null && NodeKind9.Paragraph != node.ElementType)
			node = ((LinkedNodeBase)node).GetFirst();

		return (ParagraphBox)node;
	}

	internal int ComputeLeftEdge()
	{
		ParagraphFormat3 format = GetFormat();
		// With KeepWithNext the right indent is scaled by the default character width; for
		// example, an indent of 150 with a width of 200 gives 150 * 200 / 100 = 300.
		if (format.KeepWithNext())
			return format.RightIndent() * ComputeDefaultCharWidth() / 100;

		// Otherwise the edge is the right indent plus space after (if SuppressOverlap) or space
		// before. A negative left indent is added when KeepTogether is off: 100 + 20 - 30 = 90.
		int spacing = format.SuppressOverlap() ? format.SpaceAfter() : format.SpaceBefore();
		int edge = format.RightIndent() + spacing;
		if (!format.KeepTogether() && format.LeftIndent() < 0)
			edge += format.LeftIndent();

		return edge;
	}

	internal int ComputeRightEdge()
	{
		ParagraphFormat3 format = GetFormat();
		int edge;
		// Mirrors ComputeLeftEdge with the first-line indent, but the SuppressOverlap choice of
		// spacing is reversed; the grid remainder is added in both branches.
		if (format.WidowControl())
		{
			edge = format.FirstLineIndent() * ComputeDefaultCharWidth() / 100;
		}
		else
		{
			int spacing = format.SuppressOverlap() ? format.SpaceBefore() : format.SpaceAfter();
			edge = format.FirstLineIndent() + spacing;
		}

		edge += ComputeGridRemainder();
		return edge;
	}

	/// <summary>
	/// Returns the part of the first line width that does not fit the document grid.
	/// </summary>
	private int ComputeGridRemainder()
	{
		// Returns 0 unless the section uses grid layout, the paragraph sits directly in the body,
		// ContextualSpacing is set and simple layout is off.
		PageSetupData pageSetup = (PageSetupData)GetSection().GetProperties();
		if (pageSetup == null || GetParentNode().ElementType != NodeKind9.Body || pageSetup.LayoutMode() != SectionLayoutMode.Grid
			|| !GetFormat().ContextualSpacing() || GetLayoutOptions().IsSimpleLayout())
			return 0;

		int pitch = pageSetup.TextColumns();
		int width = CreateLayoutItem(GetFirstLine()).Width();
		// The grid step is the default font size plus the pitch in layout units divided by 4096,
		// truncated; a first line width of 1000 with a step of 300 leaves 100.
		int step = (int)(GetLayoutOptions().DefaultFontSize() + UnitConverter.ToLayoutUnits(pitch) / 4096d);
		return width % step;
	}

	private int ComputeDefaultCharWidth()
	{
		// Double-width layout doubles the scale passed to the measurement.
		int factor = GetLayoutOptions().IsDoubleWidth() ? 2 : 1;
		return MeasureLineWidth(GetLayoutOptions().DefaultFontSize(), GetLayoutOptions().DefaultSpacing(), factor * GetLayoutOptions().DefaultScale());
	}

	internal int ComputeIndent()
	{
		// Without KeepTogether the left indent is used as is; with it the indent is scaled by the
		// first span's character width divided by 100.
		if (!GetFormat().KeepTogether())
			return GetFormat().LeftIndent();

		return GetFormat().LeftIndent() * ComputeFirstSpanCharWidth() / 100;
	}

	internal bool CanMergeWithNext()
	{
		return CheckMergeable(true);
	}

	internal bool CheckMergeable(bool useCache)
	{
		// With useCache false the value is always recomputed and the cache is left unchanged.
		if (useCache && mCanMergeWithNextComputed)
			return mCanMergeWithNext;

		bool result = ComputeMergeable();
		if (useCache)
		{
			mCanMergeWithNext = result;
			mCanMergeWithNextComputed = true;
		}

		return result;
	}

	internal bool ComputeMergeable()
	{
		// Only a paragraph with no previous node whose last span has kind 21577 can qualify, and
		// NoEastAsianBreak rules it out.
		if (PreviousNode() != null || GetLastSpan().EntityKind != 21577)
			return false;

		if (GetFormat().NoEastAsianBreak())
			return false;

		TreeEnumerator enumerator = GetLastSpan().GetStory().GetNodeIterator().Clone();
		enumerator.SetCurrent(GetLastSpan());

		SectionBoundaryElement boundary = null;
		List<LayoutEntity> pending = null;
		// Walks backwards through the story from the last span, skipping bookmarks, and returns
		// false if the start is reached without a decision.
		while (enumerator.MovePrevious())
		{
			LayoutEntity entity = (LayoutEntity)enumerator.Current();
			if (entity is BookmarkElement2)
				continue;

			// Reaching a kind 21595 entity whose owner's span parent is the last span's owner cell
			// ends the search. The result is true only if no flagged entities are waiting for a
			// section boundary.
			if (entity.EntityKind == 21595 && entity.GetOwnerNode() != null
				&& ReferenceEquals(entity.GetOwnerNode().GetSpanParent(), GetLastSpan().GetOwnerCell()))
				return pending == null;

			// An entity that belongs to another paragraph stops the check; entities of this
			// paragraph or without a parent go on.
			if (entity.GetSpanParent() != this && entity.GetSpanParent() != null)
				return false;

			// At most one section boundary is allowed, and every flagged entity met before it,
			// which comes later in the story, must lie inside it.
			if (entity is SectionBoundaryElement)
			{
				if (boundary != null)
					return false;

				boundary = (SectionBoundaryElement)entity;
				if (pending != null)
				{
					foreach (LayoutEntity item in pending)
					{
						if (!boundary.Contains(item))
							return false;
					}
				}

				pending = null;
			}
			else
			{
				// Any entity that is neither a boundary nor flagged makes the paragraph
				// unmergeable.
				if (!entity.IsFlagged())
					return false;

				if (pending == null)
					pending = new List<LayoutEntity>();

				pending.Add(entity);
			}
		}

		return false;
	}

	internal bool IsContiguous()
	{
		if (mIsContiguousComputed)
			return mIsContiguous;

		mIsContiguous = CheckContiguous();
		mIsContiguousComputed = true;
		return mIsContiguous;
	}

	internal bool CheckContiguous()
	{
		// GetPrev steps toward the last span here, and the loop stops at the span after it. Each
		// span in the range must be a display element or collapsed.
		for (LayoutEntity span = GetFirstSpan(); span != GetLastSpan().GetPrev(); span = span.GetPrev())
		{
			if (!span.IsDisplayElement() && !span.IsCollapsed())
				return false;
		}

		return true;
	}

	internal MeasureArgs GetJustification()
	{
		// In simple layout only Justify and ThaiDistributed alignments justify. Otherwise
		// alignment is ignored, and Compress is returned only when punctuation compression is on
		// with a Compress or CompressKana mode.
		if (GetLayoutOptions().IsSimpleLayout())
		{
			if (GetFormat().Alignment() != ParagraphAlignment.Justify && GetFormat().Alignment() != ParagraphAlignment.ThaiDistributed)
				return MeasureArgs.None;

			return MeasureArgs.Justify;
		}

		JustificationMode mode = GetLayoutOptions().JustificationMode();
		if (GetLayoutOptions().CompressPunctuation())
		{
			if (mode == JustificationMode.Compress || mode == JustificationMode.CompressKana)
				return MeasureArgs.Compress;
		}

		return MeasureArgs.None;
	}

	internal override LayoutEntity GetLastSpanNode()
	{
		return GetLastSpan();
	}

	public TextShaper GetTextShaper()
	{
		if (mTextShaper == null)
		{
			RenderingState state = GetLayoutContext().GetRenderingState();
			// A shaper factory is passed only when the rendering state needs fixed-page options;
			// otherwise the shaper is created with null.
			ITextShaperFactory factory = state.NeedsFixedPageOptions() ? state.GetTextShaperFactory() : null;
			mTextShaper = StylisticSetMap.CreateTextShaper(factory);
		}

		return mTextShaper;
	}

	internal bool HasBorderSpacing()
	{
		return GetLayoutOptions().UseAutoSpacing() && !GetFormat().DoNotUseHtmlParagraphAutoSpacing() && !GetFormat().SuppressOverlap();
	}

	internal bool IsFirstLineOwner()
	{
		// True for a paragraph with exactly one line that is complete; at least one line must
		// exist.
		return GetFirstLine() == GetLastLine() && GetFirstLine().IsComplete();
	}

	/// <summary>
	/// Returns an id that is unique among the paragraphs; assigned on first use.
	/// </summary>
	internal int GetInstanceId()
	{
		// An id is taken only when none is set, so repeated calls return the same value.
		if (mInstanceId <= 0)
			mInstanceId = Interlocked.Increment(ref gInstanceCounter);

		return mInstanceId;
	}

	private int ComputeFirstSpanCharWidth()
	{
		for (LayoutEntity span = GetFirstSpan(); span != null && span.GetSpanParent() == this; span = span.GetPrev())
		{
			// Uses the first span of this paragraph with a nonzero kind and a non-symbol font. If
			// none is found, 12 converted to layout units is used.
			if (span.EntityKind != 0 && span.GetFontKind() != CharType.Symbol)
			{
				BaselineShift font = span.Document();
				int factor = GetLayoutOptions().IsDoubleWidth() ? 2 : 1;
				return MeasureLineWidth(font.FontSize(), font.Spacing(), factor * font.Scale());
			}
		}

		return UnitConverter.ToLayoutUnits(12);
	}

	private int MeasureLineWidth(int fontSize, int spacing, int scale)
	{
		// Adds the first line's padding on both sides, so a first line must exist.
		return Measurer.MeasureWidth(fontSize, 1, spacing, scale) + 2 * GetFirstLine().GetPadding();
	}

	private void CalculateOffsets()
	{
		// Both offsets come from one calculator run and are stored in twips.
		ParagraphOffsetCalculator calculator = new ParagraphOffsetCalculator(this);
		calculator.Calculate();
		mCachedLeftOffset = UnitConverter.ToTwips(calculator.GetLeft());
		mCachedRightOffset = UnitConverter.ToTwips(calculator.GetRight());
	}

	/// <summary>
	/// Finds the line for a span: a neighbour's line where possible, otherwise a new line.
	/// </summary>
	private CellItem GetLineForSpan(LayoutEntity span)
	{
		LayoutEntity2 previous = FindPreviousItem(span);
		LayoutEntity2 next = FindNextItem(span);

		// A span joins the previous item's line unless that item is a line break. A leading
		// character with a next item joins the next item's line instead. Otherwise a new line is
		// inserted between the neighbours' containers, for example for a span that follows a line
		// break.
		if (previous != null && !CharWidths.IsLineBreak(((LayoutEntity)previous).EntityKind))
			return previous.GetContainer();

		if (next != null && CharWidths.IsLeadingCharacter(span.EntityKind))
			return next.GetContainer();

		if (previous != null)
			previous = previous.GetContainer();

		if (next != null)
			next = next.GetContainer();

		LayoutNode2 line = new LayoutNode2();
		InsertItem(previous, next, line, true);
		return line;
	}

	private CellItem GetContainerForLine(LayoutNode2 line)
	{
		// A line is placed in the previous neighbour's container, else the next neighbour's, else
		// the parent decides.
		LayoutEntity2 neighbour = FindPreviousItem(line);
		if (neighbour != null)
			return neighbour.GetContainer();

		neighbour = FindNextItem(line);
		if (neighbour != null)
			return neighbour.GetContainer();

		return GetParentNode().CreateLayoutItem(line);
	}

	private static bool StartsWithParagraphBreak(ParagraphBox paragraph)
	{
		for (LayoutEntity span = paragraph.GetFirstSpan(); span != null; span = span.GetPrev())
		{
			// IndexedValue spans are skipped; the first other span decides whether the paragraph
			// starts with a paragraph break.
			if (span is IndexedValue)
				continue;

			if (!CharWidths.IsParagraphBreak(span.EntityKind))
				break;

			return true;
		}

		return false;
	}

	/// <summary>
	/// Returns true if both paragraphs have the same edges, borders and frame, so that they form one border group.
	/// </summary>
	internal static bool AreBordersEqual(ParagraphBox first, ParagraphBox second)
	{
		ParagraphFormat3 firstFormat = first.GetFormat();
		ParagraphFormat3 secondFormat = second.GetFormat();
		// Left and right edges are compared first, before any border is read.
		if (second.ComputeLeftEdge() != first.ComputeLeftEdge() || second.ComputeRightEdge() != first.ComputeRightEdge())
			return false;

		// Tracks whether all four main borders of the second paragraph are hidden while those
		// borders are checked for equality.
		bool allHidden = true;
		for (int i = 0; i <= 3; i++)
		{
			allHidden &= !secondFormat.Shading()[(BorderType)i].IsVisible();
			if (!firstFormat.Shading()[(BorderType)i].Equals(secondFormat.Shading()[(BorderType)i]))
				return false;
		}

		// The pair is rejected when only the first paragraph shows a horizontal border, the second
		// shows none of its four borders and its border set is empty.
		if ((firstFormat.Shading()[BorderType.Horizontal].IsVisible() && !secondFormat.Shading()[BorderType.Horizontal].IsVisible())
			& allHidden && secondFormat.Borders().IsEmpty())
			return false;

		// Finally both frames must match in position, size and anchors.
		return firstFormat.Frame().HorizontalPosition() == secondFormat.Frame().HorizontalPosition()
			&& firstFormat.Frame().VerticalPosition() == secondFormat.Frame().VerticalPosition()
			&& firstFormat.Frame().Width() == secondFormat.Frame().Width()
			&& firstFormat.Frame().Height() == secondFormat.Frame().Height()
			&& firstFormat.Frame().HorizontalAnchor() == secondFormat.Frame().HorizontalAnchor()
			&& firstFormat.Frame().VerticalAnchor() == secondFormat.Frame().VerticalAnchor();
	}
}
