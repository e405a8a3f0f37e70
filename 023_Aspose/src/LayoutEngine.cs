/*
 * Lays out paragraph glyphs as rectangles inside a bounding box, either as one clipped line or as
 * wrapped lines. SplitRuns first splits each source run into runs the current pen can or cannot
 * draw, and finds fallback fonts for the rest. PlaceGlyph then moves shared x and y cursors glyph
 * by glyph, adding kerning and tab stops. WrapLines uses SplitAtLastBreak to move the glyphs after
 * the last break onto a new line, and stops when the next line would cross the bottom.
 * DetectScanResult separately scans code points for the first strong direction outside isolates.
 */
using System;
using System.Collections.Generic;

internal static class LayoutEngine
{
	/// <summary>
	/// Places glyphs from the top-left of the bounds until one would end past the right edge; that
	/// glyph and all later ones are dropped, so the result is one line.
	/// </summary>
	public static TextRunCollection LayoutLine(Paragraph paragraph, FloatRect bounds, RenderState3 state, float tabWidth)
	{
		DrawingContext metrics;
		float x = bounds.left;
		float y = bounds.top;
		bool finished = false;
		List<DecodeContext> placed = new List<DecodeContext>();
		foreach (global::TextRun source in paragraph)
		{
			foreach (TextRun run in LayoutEngine.SplitRuns(source, state))
			{
				DrawingContext previous = null;
				foreach (Glyph glyph in run.GetRunItems())
				{
					metrics = run.GetStyle().GetMetrics(glyph);
					metrics.SetFactory(run.GetStyle());
					// Kerning applies only when the hidden flag is set, and only between glyphs of
					// the same run, because previous is reset for each run.
					if (state.IsHidden() && previous != null)
					{
						x += run.GetStyle().GetKerning(previous.GetGlyphIndex(), metrics.GetGlyphIndex());
					}
					DecodeContext item = PlaceGlyph(glyph, metrics, state, bounds, tabWidth, ref x, ref y);
					if (x > bounds.right)
					{
						finished = true;
						break;
					}
					placed.Add(item);
					previous = metrics;
				}
				if (finished)
				{
					break;
				}
			}
			if (finished)
			{
				break;
			}
		}
		// Trailing spaces are kept only when the state is dirty.
		if (!state.IsDirty())
		{
			TrimTrailingSpaces(placed);
		}
		return new TextRunCollection(placed);
	}
	/// <summary>
	/// Always returns at least one line, which is empty if nothing was placed. A glyph stays on the
	/// current line while the cursor is within the right edge.
	/// </summary>
	public static List<TextRunCollection> WrapLines(Paragraph paragraph, FloatRect bounds, RenderState3 state, float tabWidth)
	{
		List<TextRunCollection> lines = new List<TextRunCollection>();
		float x = bounds.left;
		float y = bounds.top;
		bool finished = false;
		List<DecodeContext> line = new List<DecodeContext>();
		foreach (global::TextRun source in paragraph)
		{
			foreach (TextRun run in LayoutEngine.SplitRuns(source, state))
			{
				DrawingContext previous = null;
				foreach (Glyph glyph in run.GetRunItems())
				{
					DrawingContext metrics = run.GetStyle().GetMetrics(glyph);
					metrics.SetFactory(run.GetStyle());
					if (state.IsHidden() && previous != null)
					{
						x += run.GetStyle().GetKerning(previous.GetGlyphIndex(), metrics.GetGlyphIndex());
					}
					DecodeContext item = PlaceGlyph(glyph, metrics, state, bounds, tabWidth, ref x, ref y);
					if (x <= bounds.right)
					{
						line.Add(item);
						previous = metrics;
						continue;
					}
					bool pending = true;
					// A glyph that overflows an empty line is kept there anyway, so one over-wide
					// glyph cannot stall layout; pending records whether the item still needs a
					// line.
					if (line.Count == 0)
					{
						line.Add(item);
						pending = false;
					}
					else if (item.Options().GetBreakKind() == BreakKind.Space)
					{
						line.Add(item);
						previous = metrics;
						continue;
					}
					// When no further line fits, the current line is closed and layout ends, and a
					// still-pending glyph is dropped.
					if (y + state.GetBrush().GetLineHeight() >= bounds.bottom)
					{
						if (!state.IsDirty())
						{
							TrimTrailingSpaces(line);
						}
						lines.Add(new TextRunCollection(line));
						finished = true;
						break;
					}
					// Cuts the line after its last break and carries the tail to a new line,
					// looping while the moved glyphs still overflow. When no break exists, only
					// the pending item moves, or nothing does.
					while (x > bounds.right)
					{
						List<DecodeContext> moved = LayoutEngine.SplitAtLastBreak(line);
						if (pending)
						{
							moved.Add(item);
							pending = false;
						}
						if (!state.IsDirty())
						{
							TrimTrailingSpaces(line);
						}
						lines.Add(new TextRunCollection(line));
						x = bounds.left;
						y += state.GetBrush().GetLineHeight();
						if (y >= bounds.bottom)
						{
							finished = true;
							break;
						}
						foreach (DecodeContext movedItem in moved)
						{
							FloatRect rect = movedItem.Root();
							float width = rect.Width();
							rect = movedItem.Root();
							float height = rect.Height();
							// Each moved glyph keeps its size but restarts at the cursor; widths 5
							// and 7 from left 0 land at 0–5 and 5–12.
							movedItem.Root(new FloatRect(x, y, x + width, y + height));
							x += width;
						}
						line = moved;
						if (line.Count == 0)
						{
							break;
						}
					}
					if (finished)
					{
						break;
					}
					if (line.Count > 0)
					{
						// Kerning for the next glyph continues from the last glyph now on the
						// line.
						previous = run.GetStyle().GetMetrics(line[line.Count - 1].Options());
						previous.SetFactory(run.GetStyle());
					}
				}
				if (finished)
				{
					break;
				}
			}
			if (finished)
			{
				break;
			}
		}
		// Flushes the final line, unless layout stopped at the bottom, where it was already added.
		if (!finished && line.Count > 0)
		{
			if (!state.IsDirty())
			{
				TrimTrailingSpaces(line);
			}
			lines.Add(new TextRunCollection(line));
		}
		if (lines.Count == 0)
		{
			lines.Add(new TextRunCollection(new List<DecodeContext>()));
		}
		return lines;
	}
	private static void TrimTrailingSpaces(List<DecodeContext> items)
	{
		while (items.Count > 0 && items[items.Count - 1].Options().GetBreakKind() == BreakKind.Space)
		{
			items.RemoveAt(items.Count - 1);
		}
	}
	/// <summary>
	/// Scans backward, and for each glyph checks break-after (split after it) before break-before
	/// (split before it). Removes and returns the tail from that point. If no break is found, or
	/// the split falls at index 0, it returns an empty list and leaves the input unchanged. For a,
	/// b, c with break-after on b, the split index is 2 and [c] is returned.
	/// </summary>
	public static List<DecodeContext> SplitAtLastBreak(List<DecodeContext> items)
	{
		int? splitIndex = default(int?);
		for (int index = items.Count - 1; index >= 0; index--)
		{
			if ((items[index].Options().GetLayoutFlags() & LayoutFlags.BreakAfter) == LayoutFlags.BreakAfter)
			{
				splitIndex = index + 1;
				break;
			}
			if ((items[index].Options().GetLayoutFlags() & LayoutFlags.BreakBefore) == LayoutFlags.BreakBefore)
			{
				splitIndex = index;
				break;
			}
		}
		List<DecodeContext> tail = new List<DecodeContext>();
		if (splitIndex.HasValue && splitIndex.Value > 0)
		{
			for (int index = splitIndex.Value; index < items.Count; index++)
			{
				tail.Add(items[index]);
			}
			items.RemoveRange(splitIndex.Value, items.Count - splitIndex.Value);
		}
		return tail;
	}
	/// <summary>
	/// Returns RightToLeft when the first strong character outside any isolate is right-to-left or
	/// an Arabic letter. A left-to-right character found first, or no strong character at all,
	/// gives None. Isolate openers raise the depth and the pop terminator lowers it, so characters
	/// inside isolates are skipped.
	/// </summary>
	public static ScanResult DetectScanResult(TextSource source)
	{
		ScanResult result = ScanResult.None;
		int depth = 0;
		foreach (CodePoint2 codePoint in new CodePointCollection(source))
		{
			TokenKind kind;
			if (TokenClassifier.TryClassify(codePoint.GetValue(), out kind))
			{
				if (depth > 0)
				{
					if (LayoutEngine.IsBracketOpen(kind))
					{
						depth++;
						continue;
					}
					if (IsTerminator(kind))
					{
						depth--;
					}
					continue;
				}
				if (kind == TokenKind.LeftToRight)
				{
					break;
				}
				if (kind == TokenKind.RightToLeft || kind == TokenKind.ArabicLetter)
				{
					result = ScanResult.RightToLeft;
					break;
				}
				if (LayoutEngine.IsBracketOpen(kind))
				{
					depth++;
					continue;
				}
				continue;
			}
		}
		return result;
	}
	public static bool IsBracketOpen(TokenKind kind)
	{
		switch (kind)
		{
			case TokenKind.LeftToRightIsolate:
			case TokenKind.RightToLeftIsolate:
			case TokenKind.FirstStrongIsolate:
			{
				return true;
			}
			default:
			{
				return false;
			}
		}
	}
	public static bool IsTerminator(TokenKind kind)
	{
		return kind == TokenKind.PopDirectionalIsolate;
	}
	/// <summary>
	/// The width runs from the first item's left to the last item's right, so gaps between items
	/// are included; null or empty gives 0.
	/// </summary>
	public static float MeasureWidth(IList<DecodeContext> items)
	{
		if (items == null || items.Count == 0)
		{
			return 0f;
		}
		return items[items.Count - 1].Root().right - items[0].Root().left;
	}
	/// <summary>
	/// When locked, x is first shifted by the left bearing and rounded, and the width leaves out
	/// that bearing. When selected, the advance is widened by 3 percent. The rectangle's height is
	/// the vertical advance plus the line height.
	/// </summary>
	private static DecodeContext PlaceGlyph(Glyph glyph, DrawingContext metrics, RenderState3 state, FloatRect bounds, float tabWidth, ref float x, ref float y)
	{
		if (state.IsLocked())
		{
			x = (float)System.Math.Round((double)(x + metrics.GetLeftBearing()));
		}
		float advance = state.IsSelected() ? metrics.GetAdvance() * 1.03f : metrics.GetAdvance();
		float width = state.IsLocked() ? advance - metrics.GetLeftBearing() : advance;
		FloatRect rect = new FloatRect(x, y, x + width, y + metrics.GetVerticalAdvance() + state.GetBrush().GetLineHeight());
		x = x + width;
		y = y + metrics.GetVerticalAdvance();
		// A tab (code 9) jumps x to the next stop measured from the left edge. With left 0, tab
		// width 40 and x 50, the stop index is 2, so x becomes 80 and the tab advance is 30.
		if (glyph.GetCodePoint() == 9 && tabWidth > 0f)
		{
			float tabStart = x;
			int stopIndex = (int)System.Math.Floor((double)((x - bounds.left) / tabWidth)) + 1;
			x = stopIndex * tabWidth + bounds.left;
			metrics.SetTabAdvance(x - tabStart);
			rect.right += metrics.GetAdvance();
		}
		return new DecodeContext(rect, glyph, metrics);
	}
	/// <summary>
	/// Groups consecutive glyphs by whether the pen has them. The first run starts with the pen's
	/// style, so an unsupported first glyph leaves an empty styled run ahead of it.
	/// </summary>
	private static List<TextRun> SplitRuns(global::TextRun source, RenderState3 state)
	{
		List<TextRun> runs = new List<TextRun>();
		TextRun current = new TextRun();
		current.SetStyle(state.GetPen());
		foreach (Glyph glyph in source)
		{
			string text = char.ConvertFromUtf32(glyph.GetCodePoint());
			bool supported = state.GetPen().HasGlyph(glyph.GetCodePoint());
			if (supported && current.GetStyle() == null || !supported && current.GetStyle() != null)
			{
				runs.Add(current);
				current = new TextRun();
				if (supported)
				{
					current.SetStyle(state.GetPen());
				}
			}
			current.GetRunItems().Add(glyph);
			current.Text += text;
		}
		runs.Add(current);
		foreach (TextRun run in runs)
		{
			// An unstyled run gets a fallback font with the pen's flags. Failing that, it tries
			// regular flags when bold or italic was asked for. As a last resort it uses the pen
			// itself.
			if (run.GetStyle() == null)
			{
				FontFlags flags = state.GetPen().GetFontFlags();
				DocumentHost host = FallbackFontResolver.Resolve(run.Text, null, flags);
				if (host != null)
				{
					run.SetStyle(FontMetricsFactory.Create(TextStyle.CreateFromFont(host, flags, false), state.GetPen().GetFontSize()));
				}
				else
				{
					if ((flags & (FontFlags.Bold | FontFlags.Italic)) != 0)
					{
						host = FallbackFontResolver.Resolve(run.Text, null, FontFlags.Regular);
					}
					if (host != null)
					{
						run.SetStyle(FontMetricsFactory.Create(TextStyle.CreateFromFont(host, flags, true), state.GetPen().GetFontSize()));
					}
					else
					{
						run.SetStyle(state.GetPen());
					}
				}
			}
			// When the shaper accepts the run's text, joining forms are assigned to its glyphs
			// using the run font's host.
			if (ContextualShaper.IsFeatureTag(run.Text))
			{
				ContextualShaper.AssignJoiningForms(run.GetRunItems(), run.GetStyle().GetDocumentHost());
			}
		}
		return runs;
	}
	/// <summary>
	/// A glyph run with its text and the metrics used to measure it; a null style marks glyphs the
	/// pen lacks until fallback fills it in.
	/// </summary>
	private sealed class TextRun
	{
		private readonly List<Glyph> items;
		private FontMetricsFactory style;
		public string Text;
		public TextRun()
		{
			items = new List<Glyph>();
			this.Text = string.Empty;
		}
		public List<Glyph> GetRunItems()
		{
			return items;
		}
		public FontMetricsFactory GetStyle()
		{
			return this.style;
		}
		public void SetStyle(FontMetricsFactory value)
		{
			this.style = value;
		}
	}
}
