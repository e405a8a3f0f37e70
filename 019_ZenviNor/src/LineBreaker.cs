/// <summary>
/// Lays out glyphs from text runs as rows inside a rectangle. Each shape run is first split into
/// font runs by whether the context's secondary font has each code point, and a system fallback
/// font is found for the rest. PlaceGlyph then positions each glyph by moving x and y pen values
/// shared by reference. BuildLine fills one row and stops at the right edge, while BuildLines wraps
/// at break flags through SplitAtLastBreak until the bottom edge is reached.
/// </summary>
internal static class LineBreaker
{
	public static ItemGroup4 BuildLine(TextRuns runs, FloatRect2 bounds, SceneContext context, float tabWidth)
	{
		float x = bounds.Left;
		float y = bounds.Top;
		bool overflow = false;
		System.Collections.Generic.List<Item2> list = new System.Collections.Generic.List<Item2>();
		foreach (ShapeEnumerable item in runs)
		{
			foreach (FontRun run in SplitIntoFontRuns(item, context))
			{
				CacheEntry2 previous = null;
				// previous is reset for every font run, so the pair adjustment below only applies
				// between neighbours that share a font.
				foreach (CharacterMapEntry entry in run.Glyphs())
				{
					CacheEntry2 current = run.Font().GetOrAddEntry(entry.GetCodePoint());
					current.AttachFont(run.Font());
					if (context.GetIsHidden() && previous != null)
					{
						x += run.Font().CalculateWeight(previous.GetGlyphId(), current.GetGlyphId());
					}
					Item2 placed = PlaceGlyph(entry, current, context, bounds, tabWidth, ref x, ref y);
					// The glyph that crosses the right edge is not kept, and all three loops stop,
					// so only a single row is returned.
					if (x > bounds.Right)
					{
						overflow = true;
						break;
					}
					list.Add(placed);
					previous = current;
				}
				if (overflow)
				{
					break;
				}
			}
			if (overflow)
			{
				break;
			}
		}
		if (!context.GetIsReadOnly())
		{
			TrimTrailingSpaces(list);
		}
		return new ItemGroup4(list);
	}

	/// <summary>
	/// A glyph that fits is appended to the row. On overflow, the row is cut at its last break and
	/// the tail moves to a new row at bounds.Left, one line spacing lower, until no row fits above
	/// the bottom edge. The result holds at least one group, which may be empty.
	/// </summary>
	public static System.Collections.Generic.List<ItemGroup4> BuildLines(TextRuns runs, FloatRect2 bounds, SceneContext context, float tabWidth)
	{
		float x = bounds.Left;
		float y = bounds.Top;
		bool finished = false;
		System.Collections.Generic.List<Item2> list = new System.Collections.Generic.List<Item2>();
		System.Collections.Generic.List<ItemGroup4> lines = new System.Collections.Generic.List<ItemGroup4>();
		foreach (ShapeEnumerable item in runs)
		{
			foreach (FontRun run in SplitIntoFontRuns(item, context))
			{
				CacheEntry2 previous = null;
				foreach (CharacterMapEntry entry in run.Glyphs())
				{
					CacheEntry2 current = run.Font().GetOrAddEntry(entry.GetCodePoint());
					current.AttachFont(run.Font());
					if (context.GetIsHidden() && previous != null)
					{
						x += run.Font().CalculateWeight(previous.GetGlyphId(), current.GetGlyphId());
					}
					Item2 placed = PlaceGlyph(entry, current, context, bounds, tabWidth, ref x, ref y);
					if (x <= bounds.Right)
					{
						list.Add(placed);
						previous = current;
						continue;
					}
					// pending marks that the overflowing glyph is not yet in any list, so the wrap
					// loop must carry it to the next row exactly once.
					bool pending = true;
					// An empty row takes the overflowing glyph anyway, so every emitted row holds
					// at least one glyph even when that glyph is wider than the bounds.
					if (list.Count == 0)
					{
						list.Add(placed);
						pending = false;
					}
					else if (placed.GetEntry().GetBoundingBox() == BoundingBox9.Space)
					{
						// A Space glyph past the edge stays on the row without wrapping;
						// trailing-space trimming removes it later.
						list.Add(placed);
						previous = current;
						continue;
					}
					// If no further row fits, the current row becomes the last one and the
					// overflowing glyph, if still pending, is discarded.
					if (y + context.GetPrimary().GetLineSpacing() >= bounds.Bottom)
					{
						if (!context.GetIsReadOnly())
						{
							TrimTrailingSpaces(list);
						}
						ItemGroup4 lastLine = new ItemGroup4(list);
						lines.Add(lastLine);
						finished = true;
						break;
					}
					// Each pass emits the row up to its last break and reflows the tail. For
					// example, take the row "ab c" where the space has BreakAfter and d overflows:
					// rest is c plus d, placed from bounds.Left on the next row. With no usable
					// break, the whole row is emitted and only the pending glyph moves.
					while (x > bounds.Right)
					{
						System.Collections.Generic.List<Item2> rest = SplitAtLastBreak(list);
						if (pending)
						{
							rest.Add(placed);
							pending = false;
						}
						if (!context.GetIsReadOnly())
						{
							TrimTrailingSpaces(list);
						}
						ItemGroup4 line = new ItemGroup4(list);
						lines.Add(line);
						x = bounds.Left;
						y += context.GetPrimary().GetLineSpacing();
						if (y >= bounds.Bottom)
						{
							finished = true;
							break;
						}
						// Moved glyphs keep their width and height but get new x and y. x ends at
						// the tail's right edge, so the loop repeats if the tail still overflows.
						foreach (Item2 moved in rest)
						{
							FloatRect2 rect = moved.GetBounds();
							float width = rect.Width();
							rect = moved.GetBounds();
							float height = rect.Height();
							moved.SetBounds(new FloatRect2(x, y, x + width, y + height));
							x += width;
						}
						list = rest;
						if (list.Count == 0)
						{
							break;
						}
					}
					if (finished)
					{
						break;
					}
					// previous is re-fetched as the last glyph now on the row, so the next pair
					// adjustment continues from it.
					if (list.Count > 0)
					{
						previous = run.Font().GetOrAddEntry(list[list.Count - 1].GetEntry().GetCodePoint());
						previous.AttachFont(run.Font());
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
		if (!finished && list.Count > 0)
		{
			if (!context.GetIsReadOnly())
			{
				TrimTrailingSpaces(list);
			}
			lines.Add(new ItemGroup4(list));
		}
		if (lines.Count == 0)
		{
			lines.Add(new ItemGroup4(new System.Collections.Generic.List<Item2>()));
		}
		return lines;
	}

	private static void TrimTrailingSpaces(System.Collections.Generic.List<Item2> items)
	{
		while (items.Count > 0 && items[items.Count - 1].GetEntry().GetBoundingBox() == BoundingBox9.Space)
		{
			items.RemoveAt(items.Count - 1);
		}
	}

	/// <summary>
	/// Searches from the end for the nearest item flagged BreakAfter (cut after it) or BreakBefore
	/// (cut before it), with BreakAfter checked first on each item. Items from the cut onward are
	/// removed and returned. For example, five items with BreakAfter on index 2 give a cut at 3,
	/// returning items 3 and 4. With no flag, or a cut at 0, items stays whole and the returned
	/// list is empty.
	/// </summary>
	public static System.Collections.Generic.List<Item2> SplitAtLastBreak(System.Collections.Generic.List<Item2> items)
	{
		int? breakIndex = null;
		for (int index = items.Count - 1; index >= 0; index--)
		{
			if ((items[index].GetEntry().GetGlyphInfo() & BreakFlags.BreakAfter) == BreakFlags.BreakAfter)
			{
				breakIndex = index + 1;
				break;
			}
			if ((items[index].GetEntry().GetGlyphInfo() & BreakFlags.BreakBefore) == BreakFlags.BreakBefore)
			{
				breakIndex = index;
				break;
			}
		}
		System.Collections.Generic.List<Item2> list = new System.Collections.Generic.List<Item2>();
		if (breakIndex.HasValue && breakIndex.Value > 0)
		{
			for (int i = breakIndex.Value; i < items.Count; i++)
			{
				list.Add(items[i]);
			}
			items.RemoveRange(breakIndex.Value, items.Count - breakIndex.Value);
		}
		return list;
	}

	/// <summary>
	/// Returns RightToLeft when the first strong class found outside any isolate is RightToLeft or
	/// ArabicLetter. It returns LeftToRight when that class is LeftToRight or when none is found.
	/// Code points the classifier does not know are skipped.
	/// </summary>
	public static ElementKind DetectDirection(CharSegment2 segment)
	{
		ElementKind result = ElementKind.LeftToRight;
		int depth = 0;
		foreach (Extents2 item in new CodePointSequence(segment))
		{
			if (!BidiClassifier.TryGetClass(item.GetWidth(), out var bidiClass))
			{
				continue;
			}
			// depth counts open isolates; inside one, only nested isolate openers and pops are
			// acted on. A pop at depth zero is simply skipped.
			if (depth > 0)
			{
				if (IsOpeningClass(bidiClass))
				{
					depth++;
				}
				else if (IsClosingClass(bidiClass))
				{
					depth--;
				}
				continue;
			}
			if (bidiClass == BidiClass.LeftToRight)
			{
				break;
			}
			if (bidiClass == BidiClass.RightToLeft || bidiClass == BidiClass.ArabicLetter)
			{
				result = ElementKind.RightToLeft;
				break;
			}
			if (IsOpeningClass(bidiClass))
			{
				depth++;
			}
		}
		return result;
	}

	public static bool IsOpeningClass(BidiClass bidiClass)
	{
		if (bidiClass == BidiClass.LeftToRightIsolate || bidiClass == BidiClass.RightToLeftIsolate || bidiClass == BidiClass.FirstStrongIsolate)
		{
			return true;
		}
		return false;
	}

	public static bool IsClosingClass(BidiClass bidiClass)
	{
		return bidiClass == BidiClass.PopDirectionalIsolate;
	}

	/// <summary>
	/// Measures from the first item's left to the last item's right, so it assumes the items run
	/// left to right; null or empty gives 0.
	/// </summary>
	public static float MeasureSpan(System.Collections.Generic.IList<Item2> items)
	{
		if (items == null || items.Count == 0)
		{
			return 0f;
		}
		return items[items.Count - 1].GetBounds().Right - items[0].GetBounds().Left;
	}

	/// <summary>
	/// Moves the shared pen: x advances by the glyph's width and y by its vertical advance. When
	/// GetIsEnabled is set, x first gains the left bearing and is rounded, and the width excludes
	/// that bearing. For example, x 10.4, bearing 1.3 and advance 8 give x 12, width 6.7 and a new
	/// x of 18.7. Expanded contexts widen the advance by 3%.
	/// </summary>
	private static Item2 PlaceGlyph(CharacterMapEntry entry, CacheEntry2 glyph, SceneContext context, FloatRect2 bounds, float tabWidth, ref float x, ref float y)
	{
		if (context.GetIsEnabled())
		{
			x = (float)System.Math.Round((double)(x + glyph.GetLeftBearing()));
		}
		float advance = ((!context.GetIsExpanded()) ? glyph.GetAdvanceX() : (glyph.GetAdvanceX() * 1.03f));
		float width = (context.GetIsEnabled() ? (advance - glyph.GetLeftBearing()) : advance);
		FloatRect2 rect = new FloatRect2(x, y, x + width, y + glyph.GetAdvanceY() + context.GetPrimary().GetLineSpacing());
		x += width;
		y += glyph.GetAdvanceY();
		// A tab (code point 9) jumps to the next multiple of tabWidth measured from bounds.Left.
		// For example, with Left 10, tabWidth 40 and x at 55, stop = floor(45/40)+1 = 2, so x
		// becomes 90. The jump size is added to the glyph's bounds.
		if (entry.GetCodePoint() == 9 && tabWidth > 0f)
		{
			float start = x;
			int stop = (int)System.Math.Floor((double)((x - bounds.Left) / tabWidth)) + 1;
			x = (float)stop * tabWidth + bounds.Left;
			rect.Right += x - start;
		}
		return new Item2(rect, entry, glyph);
	}

	/// <summary>
	/// Starts a new run whenever the secondary font's support changes between consecutive code
	/// points. Runs it cannot render get a font from OsSpecificProvider, with a Regular-style retry
	/// for bold or italic requests, and otherwise keep the secondary font.
	/// </summary>
	private static System.Collections.Generic.List<FontRun> SplitIntoFontRuns(ShapeEnumerable shapes, SceneContext context)
	{
		System.Collections.Generic.List<FontRun> list = new System.Collections.Generic.List<FontRun>();
		FontRun run = new FontRun();
		run.SetFont(context.GetSecondary());
		foreach (CharacterMapEntry item in shapes)
		{
			// char.ConvertFromUtf32 throws for values that are not valid code points, such as
			// surrogates.
			string text = char.ConvertFromUtf32(item.GetCodePoint());
			bool supported = context.GetSecondary().IsPresent(item.GetCodePoint());
			if ((supported && run.Font() == null) || (!supported && run.Font() != null))
			{
				list.Add(run);
				run = new FontRun();
				if (supported)
				{
					run.SetFont(context.GetSecondary());
				}
			}
			run.Glyphs().Add(item);
			run.Text += text;
		}
		list.Add(run);
		foreach (FontRun item2 in list)
		{
			if (item2.Font() == null)
			{
				FontFlags2 style = context.GetSecondary().GetSourceKind();
				IShapeDocument document = OsSpecificProvider.Create(item2.Text, null, style);
				if (document != null)
				{
					// The last argument is false here and true below, where the match came from
					// the Regular retry.
					item2.SetFont(SessionCache.GetOrCreate(CacheSource.Create(document, style, false), context.GetSecondary().GetKey()));
					continue;
				}
				if ((style & (FontFlags2.Bold | FontFlags2.Italic)) != 0)
				{
					document = OsSpecificProvider.Create(item2.Text, null, FontFlags2.Regular);
				}
				if (document != null)
				{
					item2.SetFont(SessionCache.GetOrCreate(CacheSource.Create(document, style, true), context.GetSecondary().GetKey()));
				}
				else
				{
					item2.SetFont(context.GetSecondary());
				}
			}
		}
		return list;
	}

	/// <summary>
	/// Groups consecutive code points with the font that renders them. A null font marks code
	/// points the secondary font lacks until fallback assigns one, and Text holds the same code
	/// points as a string for that lookup.
	/// </summary>
	private sealed class FontRun
	{
		private readonly System.Collections.Generic.List<CharacterMapEntry> glyphs;

		private SessionCache font;

		public string Text;

		public FontRun()
		{
			glyphs = new System.Collections.Generic.List<CharacterMapEntry>();
			Text = string.Empty;
		}

		public System.Collections.Generic.List<CharacterMapEntry> Glyphs()
		{
			return glyphs;
		}

		public SessionCache Font()
		{
			return font;
		}

		public void SetFont(SessionCache value)
		{
			font = value;
		}
	}
}
