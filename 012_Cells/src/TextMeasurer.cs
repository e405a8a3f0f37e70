/*
 * Estimates the pixel size that a drawing shape's text needs. MeasureSize turns the point margins
 * into pixels, picks a wrap width, and passes plain text to MeasureText or rich text to
 * MeasureRuns. Both sum FontInfo character widths over decoded code points, count lines with the
 * same word-break rules, and multiply by a line height from GetLineSpacing or from the font's own
 * spacing. MeasureSize then adds the margins back.
 */
using System;
using System.Collections;
using System.Diagnostics;
using System.Drawing;

internal struct TextMeasurer
{
	// Fields
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private static readonly float[] commonFontLineHeights = new float[] {18.958333f, 20.083332f, 21.083332f, 22.083332f, 23.75f, 25.125f, 26.375f, 27.5f, 28.53833f, 29.958332f, 31.166666f};

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private static readonly float[] secondFontLineHeights = new float[] {9.901393f, 10.274999f, 10.704166f, 11.445833f, 12.320833f, 13.395833f, 14.658333f, 16.25f, 18.291666f, 20.7625f, 23.730833f, 27.420834f, 32.0125f, 37.65417f, 44.97083f, 55.283333f};

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private static readonly float[] thirdFontLineHeights = new float[] {10.5125f, 10.9125f, 11.52083f, 12.74385f, 14.45417f, 16.525f, 18.904163f, 21.662498f, 24.829166f, 28.512497f, 32.79375f, 37.758335f, 43.65417f, 50.29583f, 58.49583f, 69.56667f};

	// Methods
	internal static int[] MeasureSize(DrawingShape shape)
	{
		// Returns {width, height} in whole pixels. Each margin is converted and rounded up on its
		// own: 7.2 pt at 96 DPI is 7.2 × 96 / 72 = 9.6, so 10.
		LayoutSettings layout = shape.GetTextRun().Layout;
		int left = CeilToInt(PointsToPixels(shape, layout.GetLeftMargin()));
		int right = CeilToInt(PointsToPixels(shape, layout.GetRightMargin()));
		int top = CeilToInt(PointsToPixels(shape, layout.GetTopMargin()));
		int bottom = CeilToInt(PointsToPixels(shape, layout.GetBottomMargin()));

		// Without wrapping the limit is int.MaxValue, so in practice no character overflows a line
		// and only newlines start new ones.
		int availableWidth = shape.GetWidth() - left - right;
		if (!shape.GetTextRun().Layout.IsWrapText())
		{
			availableWidth = int.MaxValue;
		}

		SizeF layoutArea = new SizeF(availableWidth, 2.1474836e+09f);
		SizeF textSize;
		TextRun run = shape.GetTextRun();
		Font font = CreateFont(run.GetFont());
		if (!run.IsRichText())
		{
			StringFormat format = new StringFormat(StringFormat.GenericTypographic);
			textSize = MeasureText(run.GetText(), font, layoutArea, format);
			format.Dispose();
		}
		else
		{
			StringFormat format = new StringFormat(StringFormat.GenericTypographic);
			textSize = MeasureRuns(run, layoutArea, format);
			format.Dispose();
		}
		font.Dispose();

		int width = shape.GetWidth();
		if (!shape.GetTextRun().Layout.IsWrapText())
		{
			width = CeilToInt(left + right + textSize.Width);
			if (left + right != 0)
			{
				width += 3;
			}
		}

		// Example: 4-pixel top and bottom margins with 40.1 pixels of text give ceil(48.1) = 49,
		// plus 3 because vertical margins exist, so 52; with no margins the height would be 41.
		int height = CeilToInt(top + bottom + textSize.Height);
		if (top + bottom != 0)
		{
			height += 3;
		}
		return new int[] { width, height };
	}

	private static Font CreateFont(FontFormat format)
	{
		FontStyle style = FontStyle.Regular;
		if (format.IsBold())
		{
			style |= FontStyle.Bold;
		}
		if (format.IsItalic())
		{
			style |= FontStyle.Italic;
		}
		if (format.IsStrikeout())
		{
			style |= FontStyle.Strikeout;
		}
		if (format.GetUnderline() != UnderlineType.None)
		{
			style |= FontStyle.Underline;
		}

		double size = format.GetSize();
		// If the Font constructor throws, it retries once with the style that FontManager's
		// FontInfo gives for that name; a second failure propagates.
		try
		{
			return new Font(format.GetName(), (float)size, style);
		}
		catch
		{
			FontInfo fontInfo = FontManager.GetInstance().GetFontInfo(format.GetName(), style, false);
			return new Font(format.GetName(), (float)size, fontInfo.GetStyle());
		}
	}

	private static double PointsToPixels(DrawingShape shape, double points)
	{
		return points * (DpiSettings.GetDpi() / 72f);
	}

	internal static int CeilToInt(double value)
	{
		return (int)Math.Ceiling(value);
	}

	/// <summary>
	/// Returns the layout width unchanged and lineHeight × lineCount as the height. The name
	/// FontHelper substitutes for this text, not font.Name, picks both the table line height and
	/// the FontInfo whose character widths are summed.
	/// </summary>
	internal static SizeF MeasureText(string text, Font font, SizeF layoutArea, StringFormat format)
	{
		FontStyle style = font.Style;
		float fontSize = font.Size;
		string resolvedName = FontManager.GetInstance().ResolveFontName(font.Name);
		string fontName = FontHelper.GetSubstituteFontName(text, resolvedName, style);
		FontInfo fontInfo = FontManager.GetInstance().GetFontInfo(fontName, style, false);

		float lineHeight = GetLineSpacing(fontName, fontSize);
		if (lineHeight == 0f)
		{
			lineHeight = fontInfo.GetLineSpacing(fontSize) * ScreenMetrics.GetDpi() / 72f;
		}

		// Indexes of the latest digit and space seen, -1 when none; on overflow they are the
		// points the walk rewinds to.
		int lastDigit = -1;
		int lastSpace = -1;
		int lineCount = 0;
		float lineWidth = 0f;
		CodePointInfo[] chars = CharDecoder.GetInstance().Decode(text);
		for (int i = 0; i < chars.Length; i++)
		{
			int current = chars[i].CodePoint;
			if (current == '\n')
			{
				lineCount++;
				lastSpace = -1;
				lineWidth = 0f;
				continue;
			}

			if (current == ' ')
			{
				lastSpace = i;
			}
			if (IsDigit(current))
			{
				lastDigit = i;
			}

			int previous = current;
			if (i > 0)
			{
				previous = chars[i - 1].CodePoint;
			}

			float charWidth = fontInfo.GetCharWidth(current, fontSize);
			// An overflowing character ends the line, and the branches pick where the next line
			// starts. Setting i rewinds the walk; the for loop then adds one, so the next line
			// begins after the chosen index and is remeasured from width 0.
			if (lineWidth + charWidth > layoutArea.Width)
			{
				// Punctuation after a narrow character and before a non-space stays with its word:
				// i rewinds to the last space, or, for '.' or 65294 between digits, to the last
				// digit, normally the one just before, so the point opens the new line. Without
				// such a marker the mark stays on the old line.
				if (IsPunctuation(current))
				{
					if (!IsWideCharacter(previous) && i + 1 < chars.Length && chars[i + 1].CodePoint != ' ')
					{
						if (current == 65294 || current == '.')
						{
							if (IsDigit(chars[i + 1].CodePoint) && IsDigit(previous))
							{
								i = lastDigit == -1 ? i : lastDigit;
							}
							else
							{
								i = lastSpace == -1 ? i : lastSpace;
							}
						}
						else
						{
							i = lastSpace == -1 ? i : lastSpace;
						}
					}
					lineWidth = 0f;
				}
				else if (lastSpace != -1 && lastSpace == i && current == ' ')
				{
					lineWidth = 0f;
				}
				else if (lastSpace != -1 && lastSpace != i && current != ' ' && !IsWideCharacter(previous))
				{
					i = lastSpace;
					lineWidth = 0f;
				}
				else
				{
					// With no earlier space, or after a wide character, the break falls just
					// before the current character, which opens the new line with its own width.
					lineWidth = charWidth;
				}
				lastSpace = -1;
				lastDigit = -1;
				lineCount++;
			}
			else
			{
				lineWidth += charWidth;
			}
		}

		if (lineWidth > 0f)
		{
			lineCount++;
		}
		return new SizeF(layoutArea.Width, lineHeight * lineCount);
	}

	/// <summary>
	/// Uses MeasureText's break rules per run, with each run's own font and line height. lineWidth
	/// carries across runs, so one line can mix fonts. lastSpace and lastDigit reset per run, so
	/// rewinds stay within the segment.
	/// </summary>
	internal static SizeF MeasureRuns(TextRun run, SizeF layoutArea, StringFormat format)
	{
		ArrayList runs = run.GetFormattedRuns(false, false);
		if (runs.Count == 0)
		{
			return new SizeF(layoutArea.Width, 0f);
		}

		string text = run.GetText();
		int lineCount = 0;
		float lineWidth = 0f;
		float totalHeight = 0f;
		float previousLineHeight = 0f;
		for (int runIndex = 0; runIndex < runs.Count; runIndex++)
		{
			FormattedRun formattedRun = (FormattedRun)runs[runIndex];
			string segment = text.Substring(formattedRun.GetStartIndex(), formattedRun.GetLength());
			Font font = FontHelper.CreateFont(string.Empty, formattedRun.GetFont(), new PrintImageSettings(), null);
			FontStyle style = font.Style;
			float fontSize = font.Size;
			string resolvedName = FontManager.GetInstance().ResolveFontName(font.Name);
			string fontName = FontHelper.GetSubstituteFontName(segment, resolvedName, style);
			FontInfo fontInfo = FontManager.GetInstance().GetFontInfo(fontName, style, false);
			font.Dispose();

			float lineHeight = GetLineSpacing(fontName, fontSize);
			if (lineHeight == 0f)
			{
				lineHeight = fontInfo.GetLineSpacing(fontSize) * ScreenMetrics.GetDpi() / 72f;
			}

			// Lines finished in the previous run are charged at that run's height. An open line
			// entering a run with a smaller height is charged now at the previous height, with
			// lineCount set to -1 to offset its later count; otherwise the run that closes the
			// line sets its height. "ab" at 20 then "c" at 15, or 15 then 20, both give 20.
			totalHeight += previousLineHeight * lineCount;
			if (lineWidth > 0f && previousLineHeight > lineHeight)
			{
				totalHeight += previousLineHeight;
				lineCount = -1;
			}
			else
			{
				lineCount = 0;
			}
			previousLineHeight = lineHeight;
			int lastSpace = -1;
			int lastDigit = -1;

			CodePointInfo[] chars = CharDecoder.GetInstance().Decode(segment);
			for (int i = 0; i < chars.Length; i++)
			{
				int current = chars[i].CodePoint;
				if (current == '\n')
				{
					lineCount++;
					lastSpace = -1;
					lineWidth = 0f;
					continue;
				}

				if (current == ' ')
				{
					lastSpace = i;
				}
				if (IsDigit(current))
				{
					lastDigit = i;
				}

				int previous = current;
				if (i > 0)
				{
					previous = chars[i - 1].CodePoint;
				}

				float charWidth = fontInfo.GetCharWidth(current, fontSize);
				if (lineWidth + charWidth > layoutArea.Width)
				{
					if (IsPunctuation(current))
					{
						if (!IsWideCharacter(previous) && i + 1 < chars.Length && chars[i + 1].CodePoint != ' ')
						{
							if (current == 65294 || current == '.')
							{
								if (IsDigit(chars[i + 1].CodePoint) && IsDigit(previous))
								{
									i = lastDigit == -1 ? i : lastDigit;
								}
								else
								{
									i = lastSpace == -1 ? i : lastSpace;
								}
							}
							else
							{
								i = lastSpace == -1 ? i : lastSpace;
							}
						}
						lineWidth = 0f;
					}
					else if (lastSpace != -1 && lastSpace == i && current == ' ')
					{
						lineWidth = 0f;
					}
					else if (lastSpace != -1 && lastSpace != i && current != ' ' && !IsWideCharacter(previous))
					{
						i = lastSpace;
						lineWidth = 0f;
					}
					else
					{
						lineWidth = charWidth;
					}
					lastSpace = -1;
					lastDigit = -1;
					lineCount++;
				}
				else
				{
					lineWidth += charWidth;
				}
			}
		}

		if (lineWidth > 0f)
		{
			lineCount++;
		}
		totalHeight += previousLineHeight * lineCount;
		return new SizeF(layoutArea.Width, totalHeight);
	}

	/// <summary>
	/// Code points U+2E80–U+9FFF, U+F900–U+FAFF and U+FF00–U+FFEF; after these characters the
	/// measurers break between any two characters instead of rewinding to a space.
	/// </summary>
	internal static bool IsWideCharacter(int codePoint)
	{
		return (codePoint >= 11904 && codePoint <= 40959)
			|| (codePoint >= 63744 && codePoint <= 64255)
			|| (codePoint >= 65280 && codePoint <= 65519);
	}

	internal static bool IsDigit(int codePoint)
	{
		return (codePoint >= 48 && codePoint <= 57) || (codePoint >= 65296 && codePoint <= 65305);
	}

	/// <summary>
	/// ASCII ranges ! to /, : to @, [ to ` and { to ~, their fullwidth counterparts, and a listed
	/// set of further CJK and halfwidth marks.
	/// </summary>
	internal static bool IsPunctuation(int codePoint)
	{
		return (codePoint >= 65281 && codePoint <= 65295)
			|| (codePoint >= 33 && codePoint <= 47)
			|| (codePoint >= 65306 && codePoint <= 65312)
			|| (codePoint >= 58 && codePoint <= 64)
			|| (codePoint >= 65339 && codePoint <= 65344)
			|| (codePoint >= 91 && codePoint <= 96)
			|| (codePoint >= 65371 && codePoint <= 65374)
			|| (codePoint >= 123 && codePoint <= 126)
			|| codePoint == 12289 || codePoint == 12290 || codePoint == 12300 || codePoint == 12301 || codePoint == 12539
			|| codePoint == 65380 || codePoint == 65377 || codePoint == 65378 || codePoint == 65379 || codePoint == 65381
			|| codePoint == 12443 || codePoint == 12444
			|| codePoint == 65438 || codePoint == 65439;
	}

	/// <summary>
	/// Maps a code point to class 1, 2 or 3, or to 0 when unlisted: 1 includes '(' and '$', 2 holds
	/// commas and full stops, and 3 includes ')' and '%'.
	/// </summary>
	internal static int GetLineBreakClass(int codePoint)
	{
		switch (codePoint)
		{
			case 35:
			case 36:
			case 40:
			case 64:
			case 91:
			case 123:
			case 163:
			case 165:
			case 8216:
			case 8220:
			case 8249:
			case 8361:
			case 8364:
			case 10216:
			case 10218:
			case 12296:
			case 12298:
			case 12300:
			case 12302:
			case 12304:
			case 12306:
			case 65283:
			case 65284:
			case 65288:
			case 65312:
			case 65339:
			case 65371:
			case 65378:
			case 65505:
			case 65509:
			case 65510:
				return 1;
			case 44:
			case 46:
			case 12289:
			case 12290:
			case 65292:
			case 65294:
			case 65377:
			case 65380:
				return 2;
			case 33:
			case 37:
			case 41:
			case 58:
			case 59:
			case 63:
			case 93:
			case 125:
			case 162:
			case 176:
			case 8217:
			case 8221:
			case 8240:
			case 8241:
			case 8242:
			case 8243:
			case 8250:
			case 8451:
			case 8457:
			case 10217:
			case 10219:
			case 12293:
			case 12297:
			case 12299:
			case 12301:
			case 12303:
			case 12305:
			case 12309:
			case 12316:
			case 12336:
			case 12443:
			case 12444:
			case 12445:
			case 12446:
			case 12539:
			case 12540:
			case 12541:
			case 12542:
			case 65281:
			case 65285:
			case 65289:
			case 65293:
			case 65295:
			case 65306:
			case 65307:
			case 65311:
			case 65341:
			case 65373:
			case 65379:
			case 65381:
			case 65438:
			case 65439:
			case 65504:
				return 3;
			default:
				return 0;
		}
	}

	/// <summary>
	/// The size is truncated to whole points, so 11.9 reads as 11; a name outside the three groups
	/// returns 0, which callers read as no table entry.
	/// </summary>
	internal static float GetLineSpacing(string fontName, float size)
	{
		float spacing = 0f;
		int points = (int)size;
		if (fontName == StringTable.GetString(-1669594787) || fontName == StringTable.GetString(-1669594766) || fontName == StringTable.GetString(-1669593467))
		{
			// Above 30 pt add 1.666666 per point, so 32 pt is about 34.5; 20 to 30 pt all hit the
			// capped last index, 31.166666; below 10 pt drop 2 per point, so 8 pt is 14.958333.
			if (points > 30)
			{
				spacing = commonFontLineHeights[commonFontLineHeights.Length - 1] + 1.666666f * (points - 30);
			}
			else if (points > 9 && points < 31)
			{
				spacing = commonFontLineHeights[Math.Min(points - 10, commonFontLineHeights.Length - 1)];
			}
			else
			{
				spacing = commonFontLineHeights[0] - (10 - points) * 2;
			}
		}
		else if (fontName == StringTable.GetString(-1669593452))
		{
			// Below 6 pt the first entry is used; the index caps at 15, so 21 to 23 pt share the
			// last entry, and every size above 23 pt gets one fixed step more, about 57.59.
			if (points < 6)
			{
				spacing = secondFontLineHeights[0];
			}
			else if (points > 23)
			{
				spacing = secondFontLineHeights[secondFontLineHeights.Length - 1] + 2.3101833f;
			}
			else
			{
				spacing = secondFontLineHeights[Math.Min(points - 6, secondFontLineHeights.Length - 1)];
			}
		}
		else if (fontName == StringTable.GetString(-1669593427))
		{
			if (points < 6)
			{
				spacing = thirdFontLineHeights[0];
			}
			else if (points > 23)
			{
				spacing = thirdFontLineHeights[thirdFontLineHeights.Length - 1] + 2.3611112f;
			}
			else
			{
				spacing = thirdFontLineHeights[Math.Min(points - 6, thirdFontLineHeights.Length - 1)];
			}
		}
		return spacing;
	}
}
