/// <summary>
/// Places paragraph glyphs into lines within an ArcBounds area. SplitIntoRuns cuts paragraphs
/// wherever support by the layout font changes and gives unsupported runs a fallback font.
/// PlaceGlyph then positions glyphs left to right. LayoutLine stops at the first glyph past
/// area.dip. LayoutLines wraps at the last break, carrying the tail one options.d().c() lower each
/// time until y reaches area.n.
/// </summary>
internal static class LineLayout
{
	public static TextLine LayoutLine(ParagraphCollection paragraphs, ArcBounds area, LayoutOptions options, float tabWidth)
	{
		GlyphMetrics metrics = null;
		float x = area.din;
		float y = area.dio;
		bool full = false;
		System.Collections.Generic.List<ResultContext> placed = new System.Collections.Generic.List<ResultContext>();
		foreach (Paragraph paragraph in paragraphs)
		{
			foreach (LineLayout.TextRun run in LineLayout.SplitIntoRuns(paragraph, options))
			{
				GlyphMetrics previous = null;
				foreach (LinkItem glyph in run.GetGlyphs())
				{
					metrics = run.GetFont().d(glyph);
					metrics.d(run.GetFont());
					// The pair adjustment applies only within a run, because previous resets for
					// each run.
					if (options.v() && previous != null)
					{
						x += run.GetFont().d(previous.c(), metrics.c());
					}
					ResultContext item = LineLayout.PlaceGlyph(glyph, metrics, options, area, tabWidth, ref x, ref y);
					// The glyph that pushes x past area.dip is dropped and layout stops, so the
					// result holds at most one line.
					if (x > area.dip)
					{
						full = true;
						break;
					}
					placed.Add(item);
					previous = metrics;
				}
				if (full)
				{
					break;
				}
			}
			if (full)
			{
				break;
			}
		}
		if (!options.c())
		{
			LineLayout.TrimTrailingSpaces(placed);
		}
		return new TextLine(placed);
	}

	public static System.Collections.Generic.List<TextLine> LayoutLines(ParagraphCollection paragraphs, ArcBounds area, LayoutOptions options, float tabWidth)
	{
		System.Collections.Generic.List<TextLine> lines = new System.Collections.Generic.List<TextLine>();
		float x = area.din;
		float y = area.dio;
		bool full = false;
		System.Collections.Generic.List<ResultContext> current = new System.Collections.Generic.List<ResultContext>();
		foreach (Paragraph paragraph in paragraphs)
		{
			foreach (LineLayout.TextRun run in LineLayout.SplitIntoRuns(paragraph, options))
			{
				GlyphMetrics previous = null;
				foreach (LinkItem glyph in run.GetGlyphs())
				{
					GlyphMetrics metrics = run.GetFont().d(glyph);
					metrics.d(run.GetFont());
					if (options.v() && previous != null)
					{
						x += run.GetFont().d(previous.c(), metrics.c());
					}
					ResultContext placed = LineLayout.PlaceGlyph(glyph, metrics, options, area, tabWidth, ref x, ref y);
					if (x <= area.dip)
					{
						current.Add(placed);
						previous = metrics;
						continue;
					}
					bool pending = true;
					// A glyph wider than an empty line is kept there anyway, so layout always
					// moves forward.
					if (current.Count == 0)
					{
						current.Add(placed);
						pending = false;
					}
					else if (placed.GetSource().iju() == BreakKind.Space)
					{
						current.Add(placed);
						previous = metrics;
						continue;
					}
					// With no room for another line, this line is closed and layout stops,
					// dropping the overflowing glyph.
					if (y + options.d().c() >= area.n)
					{
						if (!options.c())
						{
							LineLayout.TrimTrailingSpaces(current);
						}
						lines.Add(new TextLine(current));
						full = true;
						break;
					}
					while (true)
					{
						// Takes the glyphs after the last break off this line. When no usable
						// break exists, the tail is empty and only the pending glyph moves to the
						// next line.
						System.Collections.Generic.List<ResultContext> carried = LineLayout.SplitAtLastBreak(current);
						if (pending)
						{
							carried.Add(placed);
							pending = false;
						}
						if (!options.c())
						{
							LineLayout.TrimTrailingSpaces(current);
						}
						lines.Add(new TextLine(current));
						x = area.din;
						y += options.d().c();
						// Reaching the bottom stops layout and discards the carried glyphs.
						if (y >= area.n)
						{
							full = true;
							break;
						}
						// Carried glyphs are placed again from the left edge at the new y, keeping
						// their widths.
						foreach (ResultContext item in carried)
						{
							ArcBounds itemBounds = item.GetCurrent();
							float width = itemBounds.c();
							itemBounds = item.GetCurrent();
							float height = itemBounds.t();
							item.SetCurrent(new ArcBounds(x, y, x + width, y + height));
							x += width;
						}
						current = carried;
						if (current.Count == 0)
						{
							break;
						}
						if (!(x > area.dip))
						{
							break;
						}
					}
					if (full)
					{
						break;
					}
					if (current.Count > 0)
					{
						previous = run.GetFont().d(current[current.Count - 1].GetSource());
						previous.d(run.GetFont());
					}
				}
				if (full)
				{
					break;
				}
			}
			if (full)
			{
				break;
			}
		}
		// Flushes the last partial line unless height stopped layout; the list returned is never
		// empty.
		if (!full && current.Count > 0)
		{
			if (!options.c())
			{
				LineLayout.TrimTrailingSpaces(current);
			}
			lines.Add(new TextLine(current));
			x = area.din;
			y += options.d().c();
		}
		if (lines.Count == 0)
		{
			lines.Add(new TextLine(new System.Collections.Generic.List<ResultContext>()));
		}
		return lines;
	}

	/// <summary>
	/// Removes BreakKind.Space items only from the end of the list; an empty list is left
	/// unchanged.
	/// </summary>
	private static void TrimTrailingSpaces(System.Collections.Generic.List<ResultContext> items)
	{
		while (items.Count > 0 && items[items.Count - 1].GetSource().iju() == BreakKind.Space)
		{
			items.RemoveAt(items.Count - 1);
		}
	}

	/// <summary>
	/// Scans from the end for the nearest break. BreakAfter splits after the item and is checked
	/// before BreakBefore, which splits before it. For [a,b,c,d] with BreakAfter on c, the method
	/// returns [d] and items keeps [a,b,c]. A split at index 0, or no break at all, leaves items
	/// untouched and returns an empty list.
	/// </summary>
	public static System.Collections.Generic.List<ResultContext> SplitAtLastBreak(System.Collections.Generic.List<ResultContext> items)
	{
		int? breakIndex = null;
		for (int i = items.Count - 1; i >= 0; i--)
		{
			if ((items[i].GetSource().ijt() & BreakFlags.BreakAfter) == BreakFlags.BreakAfter)
			{
				breakIndex = i + 1;
				break;
			}
			if ((items[i].GetSource().ijt() & BreakFlags.BreakBefore) == BreakFlags.BreakBefore)
			{
				breakIndex = i;
				break;
			}
		}
		System.Collections.Generic.List<ResultContext> list = new System.Collections.Generic.List<ResultContext>();
		if (breakIndex.HasValue)
		{
			int start = breakIndex.Value;
			if (start > 0)
			{
				for (int i = start; i < items.Count; i++)
				{
					list.Add(items[i]);
				}
				items.RemoveRange(breakIndex.Value, items.Count - breakIndex.Value);
			}
		}
		return list;
	}

	/// <summary>
	/// Returns the direction of the first left-to-right or right-to-left token found outside
	/// embedded spans, defaulting to LeftToRight. An opening marker raises depth. While depth is
	/// positive, only nested openers and PopDirectionalFormatting are counted, the latter lowering
	/// depth.
	/// </summary>
	public static ScanResult ScanResultOf(TextSource source)
	{
		ScanResult result = ScanResult.LeftToRight;
		int depth = 0;
		foreach (TextToken token in new TokenEnumerator(source))
		{
			CharCategory category;
			if (!TokenClassifier.d(token.d(), out category))
			{
				continue;
			}
			if (depth > 0)
			{
				if (LineLayout.IsOpenMarker(category))
				{
					depth++;
				}
				else if (IsCloseMarker(category))
				{
					depth--;
				}
				continue;
			}
			switch (category)
			{
			case CharCategory.LeftToRight:
				break;
			case CharCategory.RightToLeft:
			case CharCategory.ArabicLetter:
				result = ScanResult.RightToLeft;
				break;
			default:
				if (LineLayout.IsOpenMarker(category))
				{
					depth++;
				}
				continue;
			}
			break;
		}
		return result;
	}

	public static bool IsOpenMarker(CharCategory category)
	{
		// The unsigned cast folds the range test into one comparison: 20, 21 and 22 pass, while 19
		// wraps to a huge value and fails.
		if ((uint)((int)category - 20) <= 2u)
		{
			return true;
		}
		return false;
	}

	public static bool IsCloseMarker(CharCategory category)
	{
		return category == CharCategory.PopDirectionalFormatting;
	}

	/// <summary>
	/// Takes dip of the last item minus din of the first, so the items must be in left-to-right
	/// order; null or empty input gives 0.
	/// </summary>
	public static float MeasureWidth(System.Collections.Generic.IList<ResultContext> items)
	{
		if (items == null || items.Count == 0)
		{
			return 0f;
		}
		return items[items.Count - 1].GetCurrent().dip - items[0].GetCurrent().din;
	}

	/// <summary>
	/// With options.leo(), x is rounded after nfv() is added, and nfv() is then taken off the
	/// width. With options.t(), the advance is widened by 3 percent.
	/// </summary>
	private static ResultContext PlaceGlyph(LinkItem glyph, GlyphMetrics metrics, LayoutOptions options, ArcBounds area, float tabWidth, ref float x, ref float y)
	{
		if (options.leo())
		{
			x = (float)System.Math.Round(x + metrics.nfv());
		}
		float advance = ((!options.t()) ? metrics.nfp() : (metrics.nfp() * 1.03f));
		float width = (options.leo() ? (advance - metrics.nfv()) : advance);
		ArcBounds data = new ArcBounds(x, y, x + width, y + metrics.nft() + options.d().c());
		x += width;
		y += metrics.nft();
		// A tab moves x to the next stop strictly after it, measured from area.din. With tabWidth
		// 40, x at 50 goes to 80, and x at exactly 80 goes to 120.
		if (glyph.d() == 9 && tabWidth > 0f)
		{
			float before = x;
			int tabIndex = (int)System.Math.Floor((x - area.din) / tabWidth) + 1;
			x = tabIndex * tabWidth + area.din;
			metrics.d(x - before);
			data.dip += metrics.nfp();
		}
		return new ResultContext(data, glyph, metrics);
	}

	/// <summary>
	/// A new run starts whenever layout-font support flips. Supported runs get options.len() and
	/// unsupported runs start with no font. If the first code point is unsupported, an empty first
	/// run is still kept.
	/// </summary>
	private static System.Collections.Generic.List<LineLayout.TextRun> SplitIntoRuns(Paragraph paragraph, LayoutOptions options)
	{
		System.Collections.Generic.List<LineLayout.TextRun> list = new System.Collections.Generic.List<LineLayout.TextRun>();
		LineLayout.TextRun run = new LineLayout.TextRun();
		run.SetFont(options.len());
		foreach (LinkItem item in paragraph)
		{
			string value = char.ConvertFromUtf32(item.d());
			bool supported = options.len().jbk(item.d());
			if ((supported && run.GetFont() == null) || (!supported && run.GetFont() != null))
			{
				list.Add(run);
				run = new LineLayout.TextRun();
				if (supported)
				{
					run.SetFont(options.len());
				}
			}
			run.GetGlyphs().Add(item);
			run.Text += value;
		}
		list.Add(run);
		foreach (LineLayout.TextRun item2 in list)
		{
			if (item2.GetFont() == null)
			{
				FontStyleKind2 style = options.len().jbp();
				CachedItem fallback = FontFallback.d(item2.Text, null, style);
				if (fallback != null)
				{
					item2.SetFont(RunStyle.d(FontContextHelper.d(fallback, style, false), options.len().jbr()));
				}
				else
				{
					if ((style & (FontStyleKind2.Bold | FontStyleKind2.Italic)) != 0)
					{
						fallback = FontFallback.d(item2.Text, null, FontStyleKind2.Regular);
					}
					if (fallback != null)
					{
						item2.SetFont(RunStyle.d(FontContextHelper.d(fallback, style, true), options.len().jbr()));
					}
					else
					{
						item2.SetFont(options.len());
					}
				}
			}
			if (LinkSolver.MatchesKind(item2.Text))
			{
				LinkSolver.AssignLinkValues(item2.GetGlyphs(), item2.GetFont().jbo());
			}
		}
		return list;
	}

	private sealed class TextRun
	{
		private readonly System.Collections.Generic.List<LinkItem> glyphs;

		private RunStyle font;

		public string Text;

		public TextRun()
		{
			glyphs = new System.Collections.Generic.List<LinkItem>();
			Text = string.Empty;
		}

		public System.Collections.Generic.List<LinkItem> GetGlyphs()
		{
			return glyphs;
		}

		public RunStyle GetFont()
		{
			return font;
		}

		public void SetFont(RunStyle value)
		{
			font = value;
		}
	}
}
