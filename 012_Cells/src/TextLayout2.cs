/*
 * Lays out a list of styled text runs inside a rectangle and paints them on a Canvas. Layout is
 * lazy: the first call to HasOverflow, MeasureContent or Draw runs EnsureLayout once. EnsureLayout
 * splits runs into measured pieces (BuildItems), places them line by line with a moving pen
 * (FlowItems), then applies horizontal justification or alignment, vertical placement and baseline
 * matching to the same items list. Draw then paints every visible piece at its laid-out bounds,
 * optionally stretching the content to fill the rectangle for fade shapes and rotating it about
 * the rectangle's centre. Setters have to be called before the first layout, because the layout
 * result is cached and never rebuilt.
 */
using System;
using System.Collections;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Text.RegularExpressions;

/// <summary>
/// Lays out text runs inside a rectangle and draws them.
/// </summary>
internal sealed class TextLayout2
{
	/// <summary>
	/// Used both to measure text during layout and as the drawing target in Draw, so measurement
	/// and painting share one device.
	/// </summary>
	private Canvas canvas;

	/// <summary>
	/// Passed to every ExportHelper.MeasureTextSize call; it also picks the small symbol nudges in
	/// Draw and the 1/6 or 1/4 fraction used when aligning to an embedded document.
	/// </summary>
	private bool exactMeasure;

	/// <summary>
	/// Layout rectangle. BuildItems moves its Y and shrinks its Height while applying line spacing,
	/// and Draw divides X and Y by the fade scale and restores them afterwards.
	/// </summary>
	private RectangleF bounds;

	/// <summary>
	/// Its line alignment and alignment flags choose the passes EnsureLayout runs, and its line
	/// alignment also decides how BuildItems shifts bounds for the first and last lines.
	/// </summary>
	private ParagraphFormat format;

	private Font defaultFont;

	/// <summary>
	/// Height of a reference string in the constructor's font times heightScale. It is the line
	/// advance used whenever no item on the current line has set a taller height, and the base for
	/// paragraph spacing.
	/// </summary>
	private float lineHeight;

	/// <summary>
	/// Multiplied into every width measured in BuildItems, so all horizontal positions are in
	/// scaled units.
	/// </summary>
	private float widthScale;

	/// <summary>
	/// Multiplied into every measured height and into the baseline corrections in AlignBaselines.
	/// </summary>
	private float heightScale;

	/// <summary>
	/// Working list of ChildShape pieces. It starts as one copy per source run and is rewritten in
	/// place by the layout passes, so its count and order change after layout.
	/// </summary>
	private ArrayList items;

	/// <summary>
	/// Set to true before layout starts, so layout runs at most once per instance; later calls to
	/// setters or Bounds do not move pieces already placed.
	/// </summary>
	private bool isLaidOut;

	/// <summary>
	/// Read only by IsVisibleItem, where it keeps pieces below the bottom edge when wrapping is
	/// off.
	/// </summary>
	private bool allowOverflow;

	private AnchorMode horizontalMode;

	private AnchorMode verticalMode;

	/// <summary>
	/// When set, left-aligned text under far or centre line alignment is shifted as a block so its
	/// widest line is centred.
	/// </summary>
	private bool autoSize;

	/// <summary>
	/// Table read by GetLineHeightOverride at index font size minus 10, so sizes 10 to 30 need at
	/// least 21 entries.
	/// </summary>
	private static readonly float[] fontSizeOffsets;

	/// <summary>
	/// Makes ReverseRun repack each line from the left in reverse order and makes ShiftLine move
	/// every piece regardless of its own alignment.
	/// </summary>
	private bool rightToLeft;

	private bool extraOption;

	/// <summary>
	/// With wrapping off, pieces that do not fit are placed on the current line instead of being
	/// pushed to the next one.
	/// </summary>
	private bool wrapText = true;

	/// <summary>
	/// Only Rectangle and RoundRectangle enable the font-specific height and baseline corrections.
	/// </summary>
	private ShapeKind2 shapeKind = ShapeKind2.None;

	/// <summary>
	/// Vertical direction rotates each piece drawn with effects by -90 degrees about its own
	/// centre.
	/// </summary>
	private Direction3 textDirection = Direction3.Horizontal;

	/// <summary>
	/// Distance between tab stops, counted from the left edge of bounds.
	/// </summary>
	private float tabWidth = UnitConverter3.GetDefaultTabStop();

	/// <summary>
	/// Stores the layout settings and fills items with one new Text piece per source run, linked
	/// back to its run through Source. Every source element has to be a ChildShape, because each
	/// one is cast.
	/// </summary>
	public TextLayout2(Canvas canvas, bool exactMeasure, RectangleF bounds, ParagraphFormat format, ArrayList source,
		Font font, bool rightToLeft, bool extraOption, ShapeKind2 shapeKind, float widthScale, float heightScale)
	{
		this.canvas = canvas;
		this.exactMeasure = exactMeasure;

		// Measured from the font argument alone, so every fallback line height follows the
		// constructor's font, not the fonts of individual runs.
		lineHeight = this.canvas.MeasureString(StringPool.Lookup(-187874514), font).Height * heightScale;

		this.bounds = bounds;
		this.format = format;
		items = new ArrayList();
		defaultFont = font;
		this.widthScale = widthScale;
		this.heightScale = heightScale;
		this.shapeKind = shapeKind;
		this.rightToLeft = rightToLeft;
		this.extraOption = extraOption;

		// New ChildShape objects go into a separate list, so the splitting, inserting and removing
		// done by layout never changes the caller's ArrayList.
		for (int i = 0; i < source.Count; i++)
		{
			ChildShape item = (ChildShape) source[i];
			ChildShape copy = new ChildShape(item.Text(), item.TextFont(), item.TextColor(), item.Style(), ItemKind7.Text, item.Alignment());
			copy.Source(item);

			items.Add(copy);
		}
	}

	public bool AllowOverflow()
	{
		return allowOverflow;
	}

	public void AllowOverflow(bool value)
	{
		allowOverflow = value;
	}

	public AnchorMode VerticalMode()
	{
		return verticalMode;
	}

	public void VerticalMode(AnchorMode value)
	{
		verticalMode = value;
	}

	public AnchorMode HorizontalMode()
	{
		return horizontalMode;
	}

	public void HorizontalMode(AnchorMode value)
	{
		horizontalMode = value;
	}

	public bool AutoSize()
	{
		return autoSize;
	}

	public void AutoSize(bool value)
	{
		autoSize = value;
	}

	public bool WrapText()
	{
		return wrapText;
	}

	public void WrapText(bool value)
	{
		wrapText = value;
	}

	public Direction3 TextDirection()
	{
		return textDirection;
	}

	public void TextDirection(Direction3 value)
	{
		textDirection = value;
	}

	/// <summary>
	/// Returns the live working list; after layout it holds the split and positioned pieces rather
	/// than the original runs.
	/// </summary>
	public ArrayList Items()
	{
		return items;
	}

	/// <summary>
	/// Replaces the rectangle without clearing isLaidOut, so after layout it affects only clipping,
	/// alignment in Draw and HasOverflow, not piece positions.
	/// </summary>
	internal void Bounds(RectangleF value)
	{
		bounds = value;
	}

	/// <summary>
	/// Forces layout, then reports overflow from the last piece alone. The list must not be empty,
	/// since items[count - 1] is read without a check.
	/// </summary>
	internal bool HasOverflow()
	{
		EnsureLayout();
		int count = items.Count;
		// Only the last item's bottom is tested against bounds.Bottom.
		if (((ChildShape) items[count - 1]).Bounds.Bottom > bounds.Bottom)
			return true;
		return false;
	}

	/// <summary>
	/// Returns the union of the bounds of all Text and Separator pieces after layout; blank-line
	/// markers and other kinds do not count. It yields RectangleF.Empty when bounds has no area or
	/// there are no items.
	/// </summary>
	public RectangleF MeasureContent(float angle)
	{
		if (!HasArea())
			return RectangleF.Empty;
		if (items == null || items.Count <= 0)
			return RectangleF.Empty;
		EnsureLayout();

		float left = 0;
		float top = 0;
		float bottom = 0;
		float right = 0;
		bool first = true;
		for (int i = 0; i < items.Count; i++)
		{
			ChildShape item = (ChildShape) items[i];
			if (item.Kind == ItemKind7.Text || item.Kind == ItemKind7.Separator)
			{
				if (first)
				{
					left = item.Bounds.Left;
					top = item.Bounds.Top;
					right = item.Bounds.Right;
					bottom = item.Bounds.Bottom;
					first = false;
				}
				else
				{
					if (item.Bounds.Left < left)
						left = item.Bounds.Left;
					if (item.Bounds.Top < top)
						top = item.Bounds.Top;
					if (item.Bounds.Right > right)
						right = item.Bounds.Right;
					if (item.Bounds.Bottom > bottom)
						bottom = item.Bounds.Bottom;
				}
			}
		}

		// Only the size is rounded up to whole units while left and top keep their fractions; a
		// span of 100.2 becomes a width of 101.
		int width = ExportHelper.CeilingToInt(right - left);
		int height = ExportHelper.CeilingToInt(bottom - top);
		return new RectangleF(left, top, width, height);
	}

	/// <summary>
	/// Paints all pieces after making sure layout exists. Fade kinds stretch the content to fill
	/// bounds, a non-zero angle rotates everything about the centre of bounds, embedded documents
	/// are stacked vertically, and other pieces are drawn through BrushTransforms with per-style
	/// font changes.
	/// </summary>
	public void Draw(float angle, ShapeKind2 kind)
	{
		if (!HasArea())
			return;
		if (items == null || items.Count <= 0)
			return;
		EnsureLayout();

		// One saved state serves both the fade scaling and the rotation, so a single Restore at
		// the end undoes both.
		GraphicsState savedState = null;
		float scaleX = 1f;
		float scaleY = 1f;
		bool isFade = kind == ShapeKind2.TextFadeUp || kind == ShapeKind2.TextFadeDown ||
					  kind == ShapeKind2.TextFadeLeft || kind == ShapeKind2.TextFadeRight;
		RectangleF content = RectangleF.Empty;
		// Kept so bounds can be put back at the end, because the fade path divides X and Y by the
		// scale factors.
		RectangleF unscaledBounds = bounds;
		if (isFade)
		{
			savedState = canvas.Save();

			content = MeasureContent(angle);
			bounds = unscaledBounds;
			// For example, bounds 200 wide and content 100 wide give scaleX = 2, so the text is
			// drawn twice as wide. An empty content size keeps the scale at 1.
			if (content.Width > 0f && content.Height > 0f)
			{
				scaleX = bounds.Width / content.Width;
				scaleY = bounds.Height / content.Height;
			}
			// After ScaleTransform every coordinate is multiplied again, so dividing first keeps
			// the origin in place: X = 50 with scaleX = 2 becomes 25 and is drawn at 25 * 2 = 50.
			bounds.X /= scaleX;
			bounds.Y /= scaleY;
			canvas.ScaleTransform(scaleX, scaleY);
		}

		// Taken after the fade adjustment, so the pivot lies in the scaled coordinate space;
		// rotated pieces later subtract it from their location because the transform has already
		// moved the origin there.
		PointF center = new PointF(bounds.Left + bounds.Width / 2f, bounds.Top + bounds.Height / 2f);

		if (angle != 0f)
		{
			if (savedState == null)
				savedState = canvas.Save();
			canvas.TranslateTransform(center.X, center.Y);
			canvas.RotateTransform(angle);
		}

		// Running top for embedded documents; it advances only by document heights, independent of
		// the laid-out bounds of text pieces.
		float documentY = bounds.Y;

		ChildShape previousDocument = null;
		for (int i = 0; i < items.Count; i++)
		{
			ChildShape item = (ChildShape) items[i];

			// Each document is rendered once with RenderSection only to fill MeasuredSize, which
			// is cleared first, then placed left, centred or right within bounds from that size
			// before RenderDocument paints it.
			if (item.HasDocument())
			{
				TextTreePainter painter = new TextTreePainter();
				item.Document().MeasuredSize = SizeF.Empty;
				painter.RenderSection(canvas, item.Document(), 0, 0);
				SizeF size = item.Document().MeasuredSize;
				float x = bounds.X;
				if (item.Document().Alignment() == Placement2.Center || item.Document().Alignment() == Placement2.CenterAcross)
				{
					x = bounds.X + (bounds.Width - size.Width) / 2f;
				}
				else if (item.Document().Alignment() == Placement2.Right)
				{
					x = bounds.Right - size.Width;
				}

				// A document in the first slot gets a top margin of a tenth of its height; 200
				// units tall gives 20.
				if (i == 0)
				{
					documentY += size.Height * 0.1f;
				}
				// Later documents go below the previous document's measured height; text pieces
				// between them do not move documentY.
				if (i > 0 && previousDocument != null)
				{
					documentY += previousDocument.Document().MeasuredSize.Height;
				}
				GraphicsState state = canvas.Save();
				canvas.TranslateTransform(x, documentY);
				painter.RenderDocument(canvas, item.Document(), 0, 0);
				previousDocument = item;
				canvas.Restore(state);
			}
			else if (item.Kind == ItemKind7.Text || item.Kind == ItemKind7.Separator && item.TextFont().Underline)
			{
				Font font = item.TextFont();
				int fontHeight = GetFontHeight(font);

				// Ascent and line spacing are the family's design metrics scaled from em units to
				// the rounded device font height.
				float ascent = (float) fontHeight * font.FontFamily.GetCellAscent(font.Style) /
							   font.FontFamily.GetEmHeight(font.Style);
				float spacing = (float) fontHeight * font.FontFamily.GetLineSpacing(font.Style) /
								font.FontFamily.GetEmHeight(font.Style);

				// Baseline is the top of the piece, raised by half the extra line spacing and
				// lowered by the ascent: Y 100, height 20, spacing 23, ascent 16 gives 100 - 1.5 +
				// 16 = 114.5. It is used only for scaled-offset styles.
				float baseline = item.Bounds.Y - (spacing - fontHeight) / 2f + ascent;

				StringFormat stringFormat = new StringFormat(StringFormat.GenericTypographic);
				PointF location = item.Bounds.Location;
				// Moves the piece so the content's top-left corner lands on the adjusted bounds
				// origin, matching the scale computed from the content size.
				if (isFade)
				{
					location.X += bounds.X - content.X;
					location.Y += bounds.Y - content.Y;
				}
				// Symbol pieces are drawn one unit higher; the single character with code 61630
				// gets further nudges that depend on exactMeasure and on whether the canvas is a
				// MetafileRenderer.
				if (item.IsSymbol())
				{
					location.Y -= 1f;
					if (item.Text().Length == 1 && item.Text()[0] == 61630)
					{
						if (!exactMeasure)
						{
							location.X += 1f;
							if (!(canvas is MetafileRenderer))
								location.Y += 2f;
						}
						else
						{
							location.X += 1f;
							location.Y += 1f;
						}
					}
				}
				// Pieces outside bounds by more than the tolerance in IsVisibleItem are skipped
				// but still keep their layout.
				if (IsVisibleItem(item))
				{
					CellStyleData style = item.Style();
					// Effects path draws with the piece's own font, so none of the upper-casing,
					// size reduction or vertical offset of the other branch applies.
					if (style.HasEffects())
					{
						if (angle != 0f)
						{
							location.X -= center.X;
							location.Y -= center.Y;
						}

						// Saved per piece so the vertical-text rotation about the piece centre
						// does not carry over to the next piece.
						GraphicsState state = canvas.Save();
						if (TextDirection() == Direction3.Vertical)
						{
							Matrix matrix = canvas.Transform();
							float pivotX = location.X + item.Bounds.Width / 2f;
							float pivotY = location.Y + item.Bounds.Height / 2f;
							matrix.RotateAt(-90f, new PointF(pivotX, pivotY));
							canvas.Transform(matrix);
						}

						using (SolidBrush brush = new SolidBrush(item.TextColor()))
							BrushTransforms.DrawTextWithEffects(canvas, item.Owner, item.Text(), item.TextFont(), (IFlagSet) item.Style(),
								brush, new RectangleF(location.X, location.Y, float.PositiveInfinity, float.PositiveInfinity), stringFormat);
						canvas.Restore(state);
					}
					else
					{
						// Hidden or fixed styles are drawn upper-cased while their width was
						// measured from the original text.
						string text = item.Text();
						if (style.IsHidden() || style.IsFixed())
						{
							text = text.ToUpper();
						}

						float size = item.TextFont().Size;
						// Same condition and 0.7 factor as the measurement in BuildItems; changing
						// one side alone makes drawn text stop matching its laid-out width.
						if (!style.IsReadOnly())
						{
							if (style.IsSelected() || style.IsLocked())
								size *= 0.7f;
						}

						// A new font per piece, disposed after drawing, because its size may
						// differ from the piece's font.
						Font drawFont = new Font(item.TextFont().FontFamily, size, item.TextFont().Style);
						// A non-zero scale moves the text relative to the baseline of the original
						// font: baseline 114.5, smaller-font ascent 11, scale 30 and fontHeight 20
						// give top 103.5 and Y 103.5 - 6 = 97.5, so positive values raise the
						// text.
						if (style.GetScale() != 0d)
						{
							float height = GetFontHeight(drawFont);
							float drawAscent = height * drawFont.FontFamily.GetCellAscent(drawFont.Style) /
											   drawFont.FontFamily.GetEmHeight(drawFont.Style);
							float top = baseline - drawAscent;
							location.Y = top - (float) (style.GetScale() / 100d * fontHeight);
						}
						if (angle != 0f)
						{
							location.X -= center.X;
							location.Y -= center.Y;
						}
						using (SolidBrush brush = new SolidBrush(item.TextColor()))
							BrushTransforms.DrawTextWithEffects(canvas, item.Owner, text, drawFont, (IFlagSet) item.Style(),
								brush, new RectangleF(location.X, location.Y, float.PositiveInfinity, float.PositiveInfinity), stringFormat);
						drawFont.Dispose();
					}
				}
				stringFormat.Dispose();
			}
		}
		// State is restored whenever it was saved, for fade scaling or for rotation.
		if (savedState != null)
			canvas.Restore(savedState);
		// Puts back the X and Y that the fade branch divided, so later layout queries and draws
		// see the original rectangle.
		bounds = unscaledBounds;
	}

	/// <summary>
	/// Runs the layout passes once in a fixed order: split and measure, flow into lines, horizontal
	/// arrangement chosen from the paragraph format, vertical placement unless the line alignment
	/// is near, and baseline matching last so it works on final positions.
	/// </summary>
	private void EnsureLayout()
	{
		if (isLaidOut)
			return;
		isLaidOut = true;

		BuildItems(items);
		FlowItems(items);

		// Near line alignment leaves the vertical position from flow; far uses
		// AlignVertically(false) to push text to the bottom and the remaining case uses
		// AlignVertically(true) to centre it.
		if (format.LineAlignment() == StringAlignment.Near)
		{
			if (format.IsDistributed())
			{
				DistributeLines(items);
			}
			else if (format.IsJustified())
			{
				JustifyLines(items);
			}
			else if (format.Alignment() == StringAlignment.Near || format.Alignment() == StringAlignment.Center)
			{
				AlignLines(items, true);
			}
			else
			{
				AlignLines(items, false);
			}
		}
		else if (format.LineAlignment() == StringAlignment.Far)
		{
			if (format.IsDistributed())
			{
				DistributeLines(items);
				AlignVertically(items, false);
			}
			else if (format.IsJustified())
			{
				JustifyLines(items);
				AlignVertically(items, false);
			}
			else if (format.Alignment() == StringAlignment.Near)
			{
				// For left alignment under far line alignment nothing is shifted per line;
				// AutoSize alone centres the whole block by its widest line.
				if (AutoSize())
					CenterWidestLine(items, true);
				AlignVertically(items, false);
			}
			else if (format.Alignment() == StringAlignment.Center)
			{
				AlignLines(items, true);
				AlignVertically(items, false);
			}
			else
			{
				AlignLines(items, false);
				AlignVertically(items, false);
			}
		}
		else if (format.IsDistributed())
		{
			DistributeLines(items);
			AlignVertically(items, true);
		}
		else if (format.IsJustified())
		{
			JustifyLines(items);
			AlignVertically(items, true);
		}
		else if (format.Alignment() == StringAlignment.Near)
		{
			if (AutoSize())
				CenterWidestLine(items, true);
			AlignVertically(items, true);
		}
		else if (format.Alignment() == StringAlignment.Center)
		{
			AlignLines(items, true);
			AlignVertically(items, true);
		}
		else
		{
			AlignLines(items, false);
			AlignVertically(items, true);
		}

		// Runs after vertical alignment because it only adds per-piece corrections relative to the
		// final line positions.
		AlignBaselines(items);
	}

	/// <summary>
	/// Overflow modes show everything; otherwise a piece is hidden when any edge passes bounds by
	/// more than 4 units, except below the bottom when AllowOverflow is set and wrapping is off.
	/// With Bottom 100, a piece ending at 103 is drawn and one ending at 105 is not.
	/// </summary>
	private bool IsVisibleItem(ChildShape item)
	{
		if (VerticalMode() == AnchorMode.Overflow)
			return true;
		if (!WrapText() && HorizontalMode() == AnchorMode.Overflow)
			return true;

		if (item.Bounds.X < bounds.X - 4f)
			return false;
		if (item.Bounds.Y < bounds.Y - 4f)
			return false;
		if (item.Bounds.Right > bounds.Right + 4f)
			return false;
		if (item.Bounds.Bottom > bounds.Bottom + 4f)
		{
			if (AllowOverflow() && !WrapText())
				return true;
			return false;
		}
		return true;
	}

	/// <summary>
	/// Zero or negative width or height makes MeasureContent return empty and Draw do nothing.
	/// </summary>
	private bool HasArea()
	{
		if (bounds.Width <= 0f)
			return false;
		if (bounds.Height <= 0f)
			return false;
		return true;
	}

	/// <summary>
	/// Returns the position of the first occurrence of the pooled string, or -1 for null text;
	/// callers stop at 0 as well, so an occurrence at the very start never causes a split.
	/// </summary>
	private int FindBreakIndex(string text)
	{
		if (text == null)
			return -1;
		return text.IndexOf(StringPool.Lookup(-187815500), 0);
	}

	/// <summary>
	/// Rewrites the list in passes: line breaks into Text pieces and TextBlank markers, separator
	/// matches into Separator pieces, cuts after the break string, word splitting, splitting of
	/// long separators, splitting by the word breaker, measurement of every piece, and finally
	/// line-spacing heights that may also shift bounds. Each split inserts pieces before the
	/// original and then removes it.
	/// </summary>
	private void BuildItems(ArrayList list)
	{
		// Compared after the first pass only, so hasLineBreaks means that the line-break split
		// grew the list.
		int originalCount = list.Count;
		bool hasLineBreaks = false;

		Regex lineBreaks = new Regex(StringPool.Lookup(-187705509));
		for (int i = 0; i < list.Count; i++)
		{
			ChildShape item = (ChildShape) list[i];
			// Pieces become Text items with a TextBlank marker between neighbours: pieces A and B
			// give A, blank, B. An empty middle piece yields only a blank, and an empty last piece
			// ends the loop without a marker, so A followed by an empty piece gives A, blank.
			string[] lines = lineBreaks.Split(item.Text());
			if (lines.Length > 1)
			{
				for (int k = 0; k < lines.Length; k++)
				{
					if (lines[k] != string.Empty)
					{
						ChildShape part = new ChildShape(lines[k], item.TextFont(), item.TextColor(), item.Style(), ItemKind7.Text, item.Alignment());
						part.Source(item);
						// Inserting at i and then incrementing keeps the original at index i
						// behind its new pieces; RemoveAt(i) drops it and i-- makes the loop
						// continue with the next unprocessed item.
						list.Insert(i, part);
						i++;
					}
					else if (k == lines.Length - 1)
					{
						break;
					}
					if (k != lines.Length - 1)
					{
						ChildShape lineBreak = new ChildShape(string.Empty, item.TextFont(), item.TextColor(), item.Style(), ItemKind7.TextBlank, item.Alignment());
						lineBreak.Source(item);
						list.Insert(i, lineBreak);
						i++;
					}
				}
				list.RemoveAt(i);
				i--;
			}
		}
		// A text made of two empty pieces is replaced by one blank, leaving the count unchanged,
		// so that case does not count as a line break.
		if (originalCount < list.Count)
			hasLineBreaks = true;

		// Each match becomes a Separator and the text around it becomes Text; a one-character
		// match at index 2 in a five-character text gives Text of 2 chars, the separator, and Text
		// of 2 chars.
		Regex separators = new Regex(StringPool.Lookup(-188070462));
		for (int i = 0; i < list.Count; i++)
		{
			ChildShape item = (ChildShape) list[i];
			MatchCollection matches = separators.Matches(item.Text());
			if (matches.Count > 0)
			{
				int start = 0;
				for (int k = 0; k < matches.Count; k++)
				{
					if (matches[k].Index > start)
					{
						ChildShape part = new ChildShape(item.Text().Substring(start, matches[k].Index - start),
							item.TextFont(), item.TextColor(), item.Style(), ItemKind7.Text, item.Alignment());
						part.Source(item);
						list.Insert(i, part);
						i++;
					}

					ChildShape separator = new ChildShape(matches[k].Value, item.TextFont(), item.TextColor(), item.Style(),
						ItemKind7.Separator, item.Alignment());
					separator.Source(item);
					list.Insert(i, separator);
					i++;

					start = matches[k].Index + matches[k].Value.Length;
					// A trailing Text piece is added only after the last match and only when
					// characters remain after it.
					if (k == matches.Count - 1 && start <= item.Text().Length - 1)
					{
						ChildShape rest = new ChildShape(item.Text().Substring(start, item.Text().Length - start),
							item.TextFont(), item.TextColor(), item.Style(), ItemKind7.Text, item.Alignment());
						rest.Source(item);
						list.Insert(i, rest);
						i++;
					}
				}
				list.RemoveAt(i);
				i--;
			}
		}

		// Each occurrence found by FindBreakIndex ends a piece that keeps the character at that
		// index, followed by an empty Separator; an occurrence at index 3 in a seven-character
		// text gives a four-character piece, a separator and a remainder of three. The remainder
		// stays in the original item, so nothing is removed here.
		for (int i = 0; i < list.Count; i++)
		{
			ChildShape item = (ChildShape) list[i];
			if (item.Kind == ItemKind7.Text && item.Text() != null && item.Text().Length > 1)
			{
				string rest = item.Text();
				int index = FindBreakIndex(rest);
				while (index > 0)
				{
					ChildShape part = new ChildShape(rest.Substring(0, index + 1), item.TextFont(), item.TextColor(),
						item.Style(), ItemKind7.Text, item.Alignment());
					part.Source(item);
					list.Insert(i, part);
					i++;

					ChildShape separator = new ChildShape(string.Empty, item.TextFont(), item.TextColor(),
						item.Style(), ItemKind7.Separator, item.Alignment());
					separator.Source(item);
					list.Insert(i, separator);
					i++;

					rest = rest.Substring(index + 1);
					index = FindBreakIndex(rest);
				}
				item.Text(rest);
			}
		}

		SplitWords(list);

		// Separators longer than one character are cut at each match of this pattern, and every
		// piece, matched or not, stays a Separator.
		Regex separatorParts = new Regex(StringPool.Lookup(-188070445));
		for (int i = 0; i < list.Count; i++)
		{
			ChildShape item = (ChildShape) list[i];
			if (item.Kind == ItemKind7.Separator && item.Text() != null && item.Text().Length > 1)
			{
				MatchCollection matches = separatorParts.Matches(item.Text());
				if (matches.Count > 0)
				{
					int start = 0;
					for (int k = 0; k < matches.Count; k++)
					{
						if (matches[k].Index > start)
						{
							ChildShape gap = new ChildShape(item.Text().Substring(start, matches[k].Index - start),
								item.TextFont(), item.TextColor(), item.Style(), ItemKind7.Separator, item.Alignment());
							gap.Source(item);
							list.Insert(i, gap);
							i++;
						}

						ChildShape part = new ChildShape(matches[k].Value, item.TextFont(), item.TextColor(), item.Style(),
							ItemKind7.Separator, item.Alignment());
						part.Source(item);
						list.Insert(i, part);
						i++;

						start = matches[k].Index + matches[k].Value.Length;
						if (k == matches.Count - 1 && start <= item.Text().Length - 1)
						{
							ChildShape rest = new ChildShape(item.Text().Substring(start, item.Text().Length - start),
								item.TextFont(), item.TextColor(), item.Style(), ItemKind7.Separator, item.Alignment());
							rest.Source(item);
							list.Insert(i, rest);
							i++;
						}
					}
					list.RemoveAt(i);
					i--;
				}
			}
		}

		SplitByWordBreaker(list);

		// Measures every piece and stores its scaled size in Bounds. TextBlank markers take the
		// size of the same reference string that sets lineHeight, and documents take the size
		// RenderSection reports.
		for (int i = 0; i < list.Count; i++)
		{
			ChildShape item = (ChildShape) list[i];
			if (item.Kind != ItemKind7.TextBlank)
			{
				SizeF size = new SizeF(0f, 0f);
				if (item.IsTab())
				{
					size = new SizeF(tabWidth, item.TextFont().Height);
				}
				if (item.HasDocument())
				{
					TextTreePainter painter = new TextTreePainter();
					item.Document().MeasuredSize = SizeF.Empty;
					painter.RenderSection(canvas, item.Document(), 0, 0);
					size = item.Document().MeasuredSize;
				}
				else
				{
					string text = item.Text();
					if (item.IsSymbol())
					{
						// Symbol widths are widened by 30 percent before scaling; 10 becomes 13.
						size = ExportHelper.MeasureTextSize(canvas, exactMeasure, text, item.MeasureFont());
						size.Width *= 1.3f;
					}
					else if (!item.IsAttached() && item.CharacterSpacing() != 0d)
					{
						foreach (IndexRange2 range in CharMapper.Instance().GetRanges(text))
						{
							string piece = CharMapper.Instance().GetText(range.Start);
							size = ExportHelper.MeasureTextSize(canvas, exactMeasure, piece, item.TextFont());

							ChildShape part = new ChildShape(piece, item.TextFont(), item.TextColor(), item.Style(), item.Kind, item.Alignment());
							part.Source(item);
							list.Insert(i, part);
							i++;

							size.Width += ExportHelper.PointsToPixels(item.CharacterSpacing());
							size.Width *= widthScale;
							size.Height *= heightScale;
							part.Bounds.Size = size;
						}
						list.RemoveAt(i);
						i--;
					}
					else
					{
						// Selected or locked styles that are not read-only are measured with a font
						// 0.7 times the size, matching the smaller font used when drawing.
						if (!item.Style().IsReadOnly() && (item.Style().IsSelected() || item.Style().IsLocked()))
						{
							float reduced = item.TextFont().Size * 0.7f;
							item.MeasureFont(new Font(item.TextFont().FontFamily, reduced, item.TextFont().Style, item.TextFont().Unit));
						}

						size = ExportHelper.MeasureTextSize(canvas, exactMeasure, text, item.MeasureFont());
					}
				}
				size.Width *= widthScale;
				size.Height *= heightScale;
				item.Bounds.Size = size;
			}
			else
			{
				SizeF blankSize = ExportHelper.MeasureTextSize(canvas, exactMeasure, StringPool.Lookup(-187874514), item.TextFont());
				blankSize.Width *= widthScale;
				blankSize.Height *= heightScale;
				item.Bounds.Size = blankSize;
			}
		}

		// Without line breaks, text whose total width fits within bounds is one line and keeps its
		// measured height below; 40 + 5 + 50 = 95 in a 100-wide rectangle fits.
		bool fitsOnOneLine = false;
		if (!hasLineBreaks)
		{
			float totalWidth = 0f;
			for (int i = 0; i < list.Count; i++)
			{
				ChildShape item = (ChildShape) list[i];
				totalWidth += item.Bounds.Size.Width;
			}
			if (totalWidth <= bounds.Width)
				fitsOnOneLine = true;
		}

		// Heights are rewritten from line spacing. When the rounded measured height equals the
		// height scaled by the family's line spacing over em height, a height is computed from the
		// piece's spacing or a default; otherwise only a positive spacing is applied.
		for (int i = 0; i < list.Count; i++)
		{
			ChildShape item = (ChildShape) list[i];
			SizeF size = item.Bounds.Size;
			float measured = size.Height;
			float spaced = measured * item.TextFont().FontFamily.GetLineSpacing(item.TextFont().Style) /
						   item.TextFont().FontFamily.GetEmHeight(item.TextFont().Style);
			if (ExportHelper.CeilingToInt(measured) == ExportHelper.CeilingToInt(spaced))
			{
				float height = measured;
				if (!fitsOnOneLine)
				{
					float overrideHeight = 0f;
					// A percent spacing above 100000 is applied directly with no font override;
					// other cases may be replaced by GetLineHeightOverride.
					if (item.LineSpacing().Value > 100000 && item.LineSpacing().Unit == FitMode.Percent)
					{
						height = ExportHelper.CeilingToInt(ChildShape.ComputeSpacing(item.LineSpacing(), measured));
					}
					else
					{
						ItemLayoutInfo spacing = new ItemLayoutInfo();
						if (item.LineSpacing().Value == 0)
						{
							// The cast covers only Size + 2, so a 10.5 size gives (int)12.5 * 100
							// = 1200 in points.
							spacing.Value = (int) (item.TextFont().Size + 2f) * 100;
							spacing.Unit = FitMode.Points;
						}
						else
						{
							spacing = item.LineSpacing();
						}
						height = ExportHelper.CeilingToInt(ChildShape.ComputeSpacing(spacing, measured));
						overrideHeight = GetLineHeightOverride(item.TextFont());
					}
					if (overrideHeight == 0f)
						size.Height = height;
					else
						size.Height = overrideHeight;
					item.Bounds.Size = size;
				}
				// The first piece moves bounds by half the height change so its text keeps its
				// place: measured 20 and new height 26 give bounds.Y += 3. On a single fitting
				// line height equals measured and nothing moves.
				if (i == 0)
				{
					if (format.LineAlignment() == StringAlignment.Near || format.LineAlignment() == StringAlignment.Center)
					{
						bounds.Y -= (measured - height) / 2f;
					}
				}
				// For bottom-aligned text the last piece shrinks bounds.Height by the same half
				// difference, so AlignVertically uses the adjusted bottom.
				if (i == list.Count - 1 && format.LineAlignment() == StringAlignment.Far)
				{
					bounds.Height -= (measured - height) / 2f;
				}
			}
			else if (item.LineSpacing().Value > 0)
			{
				// A percent spacing of exactly 100000 leaves this item's height as measured.
				if (item.LineSpacing().Unit == FitMode.Percent && item.LineSpacing().Value == 100000)
					continue;
				float height = ExportHelper.CeilingToInt(ChildShape.ComputeSpacing(item.LineSpacing(), measured));
				size.Height = height;
				item.Bounds.Size = size;
				if (i == 0)
				{
					if (format.LineAlignment() == StringAlignment.Near)
					{
						bounds.Y -= (measured - height) / 2f;
						// Only near-aligned text adds the font-specific correction from
						// GetBaselineOffset, which is zero outside the rectangle shapes and the
						// one named font.
						bounds.Y += GetBaselineOffset(item.TextFont().Name, item.FontSize(), height);
					}
					else if (format.LineAlignment() == StringAlignment.Center)
					{
						bounds.Y -= (measured - height) / 2f;
					}
				}
				if (i == list.Count - 1 && format.LineAlignment() == StringAlignment.Far)
				{
					bounds.Height -= (measured - height) / 2f;
				}
			}
		}
	}

	/// <summary>
	/// Splits each Text piece into words, whitespace runs and single characters from the wide
	/// ranges, all still of kind Text. A text of two letters, a space and two letters becomes the
	/// two letters, the space and the other two letters; a piece that needs no split is left in
	/// place.
	/// </summary>
	private void SplitWords(ArrayList list)
	{
		for (int i = 0; i < list.Count; i++)
		{
			ChildShape item = (ChildShape) list[i];
			if (item.Kind == ItemKind7.Text)
			{
				if (item.Text() != null && item.Text().Length > 0)
				{
					string word = string.Empty;
					bool split = false;
					bool afterSpace = false;
					for (int k = 0; k < item.Text().Length; k++)
					{
						char c = item.Text()[k];
						bool handled = false;
						if (char.IsWhiteSpace(c))
						{
							// A whitespace after letters closes the word and starts a new piece
							// with that whitespace; further whitespace joins it because afterSpace
							// is already set.
							if (word.Length > 0 && !afterSpace)
							{
								handled = true;
								ChildShape part = new ChildShape(word, item.TextFont(), item.TextColor(), item.Style(), ItemKind7.Text, item.Alignment());
								part.Source(item);
								list.Insert(i++, part);
								word = c.ToString();
							}
							afterSpace = true;
						}
						else
						{
							// Characters from 11904 to 40959, 63744 to 64255 and 65280 to 65519
							// always become pieces of their own.
							bool isWide = (c >= 11904 && c <= 40959) || (c >= 63744 && c <= 64255) || (c >= 65280 && c <= 65519);
							// | and & bind tighter than &&, so this reads word not empty and (wide
							// or just after whitespace): a letter after spaces closes the
							// whitespace piece.
							if (word.Length > 0 && isWide | afterSpace)
							{
								handled = true;
								ChildShape part = new ChildShape(word, item.TextFont(), item.TextColor(), item.Style(), ItemKind7.Text, item.Alignment());
								part.Source(item);
								list.Insert(i++, part);
								word = c.ToString();
							}
							if (isWide)
							{
								ChildShape single = new ChildShape(c.ToString(), item.TextFont(), item.TextColor(), item.Style(), ItemKind7.Text, item.Alignment());
								single.Source(item);
								list.Insert(i++, single);
								handled = true;
								word = string.Empty;
							}
							afterSpace = false;
						}
						if (handled)
						{
							split = true;
						}
						else
						{
							word += c.ToString();
						}
					}
					// The last word is added only when it is shorter than the whole text; if it
					// equals the whole text, no split happened and the original item remains.
					if (word.Length > 0 && word.Length < item.Text().Length)
					{
						ChildShape last = new ChildShape(word, item.TextFont(), item.TextColor(), item.Style(), ItemKind7.Text, item.Alignment());
						last.Source(item);
						list.Insert(i++, last);
						split = true;
					}
					if (split)
					{
						list.RemoveAt(i);
						i--;
					}
				}
			}
		}
	}

	/// <summary>
	/// Text pieces that TextLayoutBase.ExtractWords cuts into more than one word are replaced by
	/// one piece per word. Words matching the pooled pattern draw with another named font but keep
	/// the original font as MeasureFont, so their width is still measured with the original font.
	/// </summary>
	private void SplitByWordBreaker(ArrayList list)
	{
		for (int i = 0; i < list.Count; i++)
		{
			ChildShape item = (ChildShape) list[i];
			if (item.Kind == ItemKind7.Text)
			{
				ArrayList words = TextLayoutBase.ExtractWords(item.Text());
				if (words.Count > 1)
				{
					Regex symbolPattern = new Regex(StringPool.Lookup(-188070630));
					for (int k = 0; k < words.Count; k++)
					{
						string word = (string) words[k];
						Font font = item.TextFont();
						if (symbolPattern.IsMatch(word))
						{
							font = new Font(StringPool.Lookup(-187852745), font.Size, font.Style);
						}
						ChildShape part = new ChildShape(word, font, item.TextColor(), item.Style(), ItemKind7.Text, item.Alignment());
						part.MeasureFont(item.TextFont());
						part.Source(item);
						list.Insert(i, part);
						i++;
					}
					list.RemoveAt(i);
					i--;
				}
			}
		}
	}

	private void ApplyFontName(FontSpec font, string name)
	{
		int comma = name.IndexOf(',');
		if (comma == -1)
		{
			font.SetName(name);
			return;
		}
		font.SetName(name.Substring(0, comma));
		name = name.Substring(comma + 1);
		string[] styles = name.Split(new char[] {' '});
		for (int i = 0; i < styles.Length; i++)
		{
			StyleNameApplier.ApplyNamedStyle(font, styles[i]);
		}
	}

	/// <summary>
	/// Returns the longest prefix that fits width and the rest, measuring prefixes one character
	/// longer each time. Empty text gives two empty strings, one character or a text that fits
	/// gives the text and an empty rest, and widths 8, 16, 24, 33 for a six-character text in 30
	/// units give three characters and three characters.
	/// </summary>
	private string[] SplitToWidth(string text, float width, Font font)
	{
		if (text == null || text.Length < 1)
			return new string[] {string.Empty, string.Empty};
		string[] parts = new string[] {text, string.Empty};
		if (text.Length == 1)
			return new string[] {text, string.Empty};
		for (int length = 1; length <= text.Length; length++)
		{
			string prefix = text.Substring(0, length);
			if (ExportHelper.MeasureTextSize(canvas, exactMeasure, prefix, font).Width > width)
			{
				parts[0] = text.Substring(0, length - 1);
				parts[1] = text.Substring(length - 1);
				break;
			}
		}
		return parts;
	}

	/// <summary>
	/// Places every piece by moving a pen through bounds. Blanks and breaks start new lines,
	/// paragraphs add spacing and indents, tabs snap to stops, runs of word pieces are kept
	/// together where possible, and pieces wider than the space left are split with SplitToWidth.
	/// Right-to-left reordering runs at the end.
	/// </summary>
	private void FlowItems(ArrayList list)
	{
		// Only the first Text piece decides: if its first character is at least as wide as bounds,
		// all text is stacked one character per line instead of flowed. That piece must have at
		// least one character.
		for (int i = 0; i < list.Count; i++)
		{
			ChildShape item = (ChildShape) list[i];
			if (item.Kind == ItemKind7.Text)
			{
				string first = item.Text()[0].ToString();
				if (!(ExportHelper.MeasureTextSize(canvas, exactMeasure, first, item.TextFont()).Width >= bounds.Width))
					break;
				StackCharacters(list);
				return;
			}
		}

		// lineMax is the tallest piece placed on the current line, or float.MinValue when none has
		// been, in which case lineHeight is the advance; retries limits re-tries of the first wrap
		// path to list.Count over the whole flow.
		PointF position = bounds.Location;
		float lineMax = float.MinValue;
		int retries = 0;
		for (int i = 0; i < list.Count; i++)
		{
			ChildShape item = (ChildShape) list[i];
			ChildShape previous = null;
			if (i > 0)
				previous = (ChildShape) list[i - 1];
			if (previous != null)
			{
				// A new line starts after a blank or a piece marked EndsLine. Fixed-height pieces
				// advance by their own height when they have spacing, others by the previous
				// line's tallest piece or the previous piece's height.
				if (previous.Kind == ItemKind7.TextBlank || previous.EndsLine)
				{
					if (item.HasFixedHeight)
					{
						if (item.LineSpacing().Value > 0)
						{
							position.Y += item.Bounds.Height;
						}
					}
					else
					{
						position.Y = position.Y + (lineMax == float.MinValue ? previous.Bounds.Height : lineMax);
					}
					lineMax = float.MinValue;
				}
			}
			// Between paragraphs the previous paragraph's space-after and this one's space-before
			// are both added, each computed against lineHeight.
			if (previous != null && item.Paragraph() != previous.Paragraph() && previous.SpaceAfter().Value > 0)
			{
				float after = ChildShape.ComputeSpacing(previous.SpaceAfter(), lineHeight);
				position.Y += after;
			}

			if (item.SpaceBefore().Value > 0 && previous != null && item.Paragraph() != previous.Paragraph())
			{
				float before = ChildShape.ComputeSpacing(item.SpaceBefore(), lineHeight);
				position.Y += before;
			}

			// A blank spans the full width at the current Y and sends the pen back to the left
			// edge; the Y advance happens when the next piece is placed.
			if (item.Kind == ItemKind7.TextBlank)
			{
				item.Bounds = new RectangleF(bounds.X, position.Y, bounds.Width, item.Bounds.Height);
				position.X = bounds.Location.X;
				item.Bounds.Location = position;
			}
			else if (item.Kind == ItemKind7.Separator)
			{
				ChildShape next = null;
				if (i + 1 < list.Count)
					next = (ChildShape) list[i + 1];

				float startX = position.X;

				// Next stop index is floor((x - left) / tabWidth) + 1: tabWidth 48, left 0 and x
				// 50 give stop 96, so the tab covers 50 to 96. A stop at or past the right edge
				// moves the tab to a new line, where it takes one tab width.
				if (item.IsTab())
				{
					int tabIndex = (int) Math.Floor((position.X - bounds.X) / tabWidth) + 1;
					float tabStop = bounds.X + tabIndex * tabWidth;
					if (tabStop < bounds.Right)
					{
						item.Bounds.Location = position;
						item.Bounds.Size = new SizeF(tabStop - position.X, lineMax == float.MinValue ? lineHeight : lineMax);

						position.X = tabStop;
					}
					else
					{
						position.Y = position.Y + (lineMax == float.MinValue ? lineHeight : lineMax);
						position.X = bounds.X;
						item.Bounds.Location = position;
						item.Bounds.Size = new SizeF(tabWidth, lineMax == float.MinValue ? lineHeight : lineMax);

						position.X = bounds.X + tabWidth;
					}
				}
				else
				{
					// The first piece of a paragraph gets left plus first-line indent, but never
					// moves left of where it started; a piece at the left edge in mid-paragraph
					// gets the left indent only.
					if (StartsParagraph(list, i))
					{
						position.X += item.LeftIndent() + item.FirstLineIndent();
						if (position.X < startX)
							position.X = startX;
					}
					else if (position.X == bounds.X)
					{
						position.X += item.LeftIndent();
					}

					float remaining = bounds.Right - position.X;
					// A separator fits only when strictly narrower than the space left. Otherwise
					// it is cut to the remaining width and ends the line, without a Y advance when
					// a blank follows, since the blank advances itself.
					if (item.Bounds.Size.Width < remaining || !wrapText && HorizontalMode() == AnchorMode.Overflow)
					{
						item.Bounds.Location = position;
						position.X = position.X + item.Bounds.Size.Width;
					}
					else if (remaining != 0f)
					{
						item.Bounds.Width = remaining;
						item.Bounds.Location = position;

						position.X = bounds.X;
						if (next != null && next.Kind != ItemKind7.TextBlank)
						{
							position.Y = position.Y + (lineMax == float.MinValue ? lineHeight : lineMax);
							lineMax = float.MinValue;
						}
					}
					else
					{
						item.Bounds.Width = remaining;
						item.Bounds.Location = position;

						position.X = bounds.X;
						lineMax = float.MinValue;
					}
				}
			}
			else if (item.Kind == ItemKind7.Text)
			{
				ChildShape before = null;
				ChildShape next = null;
				if (i > 0)
					before = (ChildShape) list[i - 1];
				if (i + 1 < list.Count)
					next = (ChildShape) list[i + 1];

				float startX = position.X;

				// An attached piece takes one character from the following separator, or removes
				// the separator when it has a single character, so the next piece starts right
				// after it. It is then placed with a hanging-indent rule.
				if (item.IsAttached())
				{
					if (next != null && next.Kind == ItemKind7.Separator)
					{
						if (next.Text().Length > 1)
						{
							next.Text(next.Text().Substring(1, next.Text().Length - 1));
						}
						else
						{
							list.RemoveAt(i + 1);
							if (i + 1 < list.Count)
								next = (ChildShape) list[i + 1];
						}
					}
					if (item.LeftIndent() > 0f)
					{
						position.X += item.LeftIndent();
					}
					if (item.FirstLineIndent() > 0f)
					{
						position.X += item.FirstLineIndent();
					}
					else if (item.FirstLineIndent() < 0f)
					{
						if (-item.FirstLineIndent() < item.LeftIndent())
						{
							position.X += item.FirstLineIndent();
						}
						else
						{
							position.X -= item.LeftIndent();
						}
					}

					item.Bounds.Location = position;
					position.X = position.X + item.Bounds.Size.Width;

					// When the piece is narrower than the hanging indent, the next piece starts at
					// the indent position: a piece of width 10 at X with first-line -18 puts the
					// pen at X + 18.
					if (item.FirstLineIndent() < 0f && item.Bounds.Width < -item.FirstLineIndent())
					{
						position.X = item.Bounds.X - item.FirstLineIndent();
					}
				}
				else
				{
					if (StartsParagraph(list, i))
					{
						position.X += item.LeftIndent() + item.FirstLineIndent();
						if (position.X < startX)
						{
							position.X = startX;
						}
					}
					else if (position.X == bounds.X)
					{
						position.X += item.LeftIndent();
					}

					float remaining = bounds.Right - position.X;
					// When the previous piece is not a separator, this piece is placed alone:
					// fitting pieces stay on the line, an exact fit also ends the line, and wider
					// pieces are split.
					if (before == null || before.Kind != ItemKind7.Separator)
					{
						if (item.Bounds.Size.Width < remaining || !wrapText && HorizontalMode() == AnchorMode.Overflow)
						{
							if (lineMax < item.Bounds.Size.Height)
							{
								lineMax = item.Bounds.Size.Height;
							}
							item.Bounds.Location = position;
							position.X = position.X + item.Bounds.Size.Width;
						}
						else if (item.Bounds.Size.Width == remaining)
						{
							item.Bounds.Location = position;
							if (lineMax < item.Bounds.Size.Height)
							{
								lineMax = item.Bounds.Size.Height;
							}

							position.X = position.X + item.Bounds.Size.Width;
							position.Y = position.Y + (lineMax == float.MinValue ? lineHeight : lineMax);
							lineMax = float.MinValue;
						}
						else
						{
							string[] parts = SplitToWidth(item.Text(), remaining, item.TextFont());
							// When not even one character fits, one character is forced into the
							// head so the loop always makes progress.
							if (parts.Length == 2 && parts[0] == string.Empty && parts[1].Equals(item.Text()))
							{
								parts[0] = item.Text().Substring(0, 1);
								parts[1] = item.Text().Substring(1);
							}

							ChildShape head = new ChildShape(parts[0], item.TextFont(), item.TextColor(), item.Style(), ItemKind7.Text, item.Alignment());
							head.Source(item);
							SizeF headSize = ExportHelper.MeasureTextSize(canvas, exactMeasure, head.Text(), head.TextFont());

							// An empty head, or one character that overshoots the space by more
							// than 0.5 but fits an empty line, is not placed here: with wrapping
							// the line ends and the same item is tried again on the next line, at
							// most list.Count times in total.
							if (head.Text() == string.Empty || head.Text().Length == 1 && headSize.Width > remaining + 0.5 && headSize.Width <= bounds.Width)
							{
								if (WrapText())
								{
									position.X = bounds.X;
									position.Y = position.Y + (lineMax == float.MinValue ? lineHeight : lineMax);
									lineMax = float.MinValue;
									if (retries < list.Count)
									{
										retries++;
										i--;
									}
								}
								else
								{
									item.Bounds.Location = position;
								}
							}
							else
							{
								// The head is inserted before the item and placed; the item keeps
								// the rest of the text, remeasured, and being at i + 1 it is the
								// next one processed, on a new line when wrapping.
								head.Bounds = new RectangleF(position, headSize);
								list.Insert(i, head);

								item.Text(parts[1]);
								item.Bounds.Size = ExportHelper.MeasureTextSize(canvas, exactMeasure, item.Text(), item.TextFont());

								if (lineMax < head.Bounds.Size.Height)
								{
									lineMax = head.Bounds.Size.Height;
								}
								if (WrapText())
								{
									position.X = bounds.X;
									position.Y = position.Y + (lineMax == float.MinValue ? lineHeight : lineMax);
									lineMax = float.MinValue;
								}
								else
								{
									item.Bounds.Location = position;
								}
							}
						}
					}
					else if (item.Bounds.Size.Width <= remaining || !wrapText && HorizontalMode() == AnchorMode.Overflow)
					{
						float runWidth = item.Bounds.Size.Width;

						int end;
						for (end = i + 1; end < list.Count && next.Kind == ItemKind7.Text; end++)
						{
							next = (ChildShape) list[end];

							if (next.Kind != ItemKind7.Text || IsCjkStart(next.Text()))
								break;

							runWidth += next.Bounds.Size.Width;

							if (runWidth > remaining)
								break;
						}

						// A run that fits is placed piece by piece; i-- followed by continue makes
						// the outer loop resume at the first piece after the run.
						if (runWidth < remaining || !wrapText && HorizontalMode() == AnchorMode.Overflow)
						{
							for (; i < end; i++)
							{
								next = (ChildShape) list[i];
								next.Bounds.Location = position;
								if (lineMax < next.Bounds.Size.Height)
								{
									lineMax = next.Bounds.Size.Height;
								}
								position.X = position.X + next.Bounds.Size.Width;
							}
							i--;
							continue;
						}

						// An exact fit places the run and then advances by the height of its last
						// piece, not by lineMax.
						if (runWidth == remaining)
						{
							for (; i < end; i++)
							{
								next = (ChildShape) list[i];
								next.Bounds.Location = position;
								if (lineMax < next.Bounds.Size.Height)
								{
									lineMax = next.Bounds.Size.Height;
								}

								position.X = position.X + next.Bounds.Size.Width;
							}
							i--;
							position.Y = position.Y + next.Bounds.Size.Height;
							lineMax = float.MinValue;
						}
						else if (position.X - item.LeftIndent() == bounds.X)
						{
							for (; i < end; i++)
							{
								next = (ChildShape) list[i];
								remaining = remaining - next.Bounds.Size.Width;

								if (remaining < 0f)
								{
									if (position.X - item.LeftIndent() == bounds.X)
									{
										string[] parts = SplitToWidth(next.Text(), bounds.Width, next.TextFont());
										ChildShape head = new ChildShape(parts[0], next.TextFont(), next.TextColor(), next.Style(), ItemKind7.Text, item.Alignment());
										head.Source(item);
										SizeF nextSize = ExportHelper.MeasureTextSize(canvas, exactMeasure, head.Text(), next.TextFont());
										if (head.Text() == string.Empty || head.Text().Length == 1 && nextSize.Width > remaining + 0.5 && nextSize.Width <= bounds.Width)
										{
											if (WrapText())
											{
												position.X = bounds.X;
												position.Y = position.Y + (lineMax == float.MinValue ? lineHeight : lineMax);
												lineMax = float.MinValue;
												i--;
											}
										}
										else
										{
											head.Bounds = new RectangleF(position, nextSize);
											list.Insert(i, head);

											next.Text(parts[1]);
											next.Bounds.Size = ExportHelper.MeasureTextSize(canvas, exactMeasure, next.Text(), next.TextFont());
											if (lineMax < next.Bounds.Size.Height)
											{
												lineMax = next.Bounds.Size.Height;
											}
											position.X = bounds.X;
											position.Y = position.Y + (lineMax == float.MinValue ? lineHeight : lineMax);
											lineMax = float.MinValue;
										}
									}
									else
									{
										position.X = bounds.X;
										position.Y = position.Y + (lineMax == float.MinValue ? lineHeight : lineMax);
										lineMax = float.MinValue;

										break;
									}
								}

								next.Bounds.Location = position;

								if (lineMax < next.Bounds.Size.Height)
								{
									lineMax = next.Bounds.Size.Height;
								}

								position.X = position.X + next.Bounds.Size.Width;
							}
							i--;
						}
						else
						{
							position.X = bounds.X;
							position.Y = position.Y + (lineMax == float.MinValue ? lineHeight : lineMax);
							lineMax = float.MinValue;

							i--;
						}
					}
					else
					{
						// A piece wider than the space after a separator starts a new line at the
						// left indent and counts its own height for that line, then gets the same
						// fit, exact-fit or split handling as above.
						position.X = bounds.X + item.LeftIndent();
						position.Y = position.Y + (lineMax == float.MinValue ? lineHeight : lineMax);
						lineMax = item.Bounds.Size.Height;

						remaining = bounds.Right - position.X;

						if (item.Bounds.Size.Width < remaining || !wrapText && HorizontalMode() == AnchorMode.Overflow)
						{
							item.Bounds.Location = position;
							position.X = position.X + item.Bounds.Size.Width;
						}
						else if (item.Bounds.Size.Width == remaining)
						{
							item.Bounds.Location = position;
							position.X = bounds.X;
							position.Y = position.Y + (lineMax == float.MinValue ? lineHeight : lineMax);
							lineMax = float.MinValue;
						}
						else
						{
							string[] parts = SplitToWidth(item.Text(), remaining, item.TextFont());
							if (parts.Length == 2 && parts[0] == string.Empty && parts[1].Equals(item.Text()))
							{
								parts[0] = item.Text().Substring(0, 1);
								parts[1] = item.Text().Substring(1);
							}

							ChildShape head = new ChildShape(parts[0], item.TextFont(), item.TextColor(), item.Style(), ItemKind7.Text, item.Alignment());
							head.Source(item);
							SizeF headSize = ExportHelper.MeasureTextSize(canvas, exactMeasure, head.Text(), head.TextFont());
							if (head.Text().Length == 1 && headSize.Width > remaining + 0.5 && headSize.Width <= bounds.Width)
							{
								position.X = bounds.X;
								position.Y = position.Y + (lineMax == float.MinValue ? lineHeight : lineMax);
								lineMax = float.MinValue;

								i--;
							}
							else
							{
								head.Bounds = new RectangleF(position, headSize);
								list.Insert(i, head);

								item.Text(parts[1]);
								item.Bounds.Size = ExportHelper.MeasureTextSize(canvas, exactMeasure, item.Text(), item.TextFont());

								if (lineMax < head.Bounds.Size.Height)
								{
									lineMax = head.Bounds.Size.Height;
								}

								position.X = bounds.X;
								position.Y = position.Y + (lineMax == float.MinValue ? lineHeight : lineMax);
								lineMax = float.MinValue;
							}
						}
					}
				}
			}
		}
		// Runs after all pieces are placed, because it regroups them by their final Y values.
		ApplyRightToLeft(list);
	}

	/// <summary>
	/// Replaces the list with one Text piece per character, stacked downward from the top-left of
	/// bounds in their natural sizes. Characters equal to the pooled string are dropped and blanks
	/// take zero size with a lineHeight advance; separators are stacked as Text too.
	/// </summary>
	private void StackCharacters(ArrayList list)
	{
		ArrayList stacked = new ArrayList();

		PointF position = bounds.Location;

		for (int i = 0; i < list.Count; i++)
		{
			ChildShape item = (ChildShape) list[i];
			if (item.Kind == ItemKind7.TextBlank)
			{
				item.Bounds = new RectangleF(position.X, position.Y, 0f, 0f);
				stacked.Add(item);

				position.Y += lineHeight;
			}
			else
			{
				for (int k = 0; k < item.Text().Length; k++)
				{
					string character = item.Text()[k].ToString();

					if (character != StringPool.Lookup(-187746057))
					{
						ChildShape part = new ChildShape(character, item.TextFont(), item.TextColor(), item.Style(), ItemKind7.Text, item.Alignment());
						part.Source(item);

						SizeF size = ExportHelper.MeasureTextSize(canvas, exactMeasure, part.Text(), part.TextFont());
						part.Bounds = new RectangleF(position, size);

						stacked.Add(part);

						position.Y += size.Height;
					}
				}
			}
		}

		// The same ArrayList instance is refilled so that the items field and callers holding it
		// see the stacked pieces.
		list.Clear();

		for (int i = 0; i < stacked.Count; i++)
		{
			list.Add(stacked[i]);
		}
	}

	/// <summary>
	/// A piece starts a paragraph when it is first in the list or when the nearest earlier piece
	/// that is not a blank belongs to a different paragraph; if only blanks come before it, the
	/// first list entry is compared.
	/// </summary>
	private bool StartsParagraph(ArrayList list, int index)
	{
		ChildShape item = (ChildShape) list[index];
		if (index == 0)
		{
			return true;
		}

		ChildShape previous = null;
		for (int i = index - 1; i >= 0; i--)
		{
			previous = (ChildShape) list[i];

			if (previous.Kind != ItemKind7.TextBlank)
			{
				break;
			}
		}
		if (previous != null && previous.Paragraph() != item.Paragraph())
		{
			return true;
		}

		return false;
	}

	/// <summary>
	/// Measures every line by scanning from the end, ignoring separators at the right end of each
	/// line, and moves all non-blank pieces right by half the free space of the widest line; width
	/// 200 and widest 120 give 40. Every line gets the same offset, so their left edges stay
	/// aligned.
	/// </summary>
	private void CenterWidestLine(ArrayList list, bool center)
	{
		float lineWidth = 0f;
		float widest = 0f;
		float lastY = float.MaxValue;

		for (int i = list.Count - 1; i > -1; i--)
		{
			ChildShape item = (ChildShape) list[i];
			if (item.Kind != ItemKind7.TextBlank)
			{
				if (0f != lineWidth || item.Kind != ItemKind7.Separator)
				{
					if (item.Bounds.Y < lastY)
					{
						if (lineWidth > widest)
						{
							widest = lineWidth;
						}
						lineWidth = 0f;
						if (item.Kind == ItemKind7.Separator)
						{
							lastY = item.Bounds.Y;
							continue;
						}
					}

					lineWidth += item.Bounds.Size.Width;
					lastY = item.Bounds.Y;
				}
			}
		}

		if (lineWidth > widest)
			widest = lineWidth;
		float offset = (bounds.Width - widest) / 2f;
		for (int i = 0; i < list.Count; i++)
		{
			ChildShape item = (ChildShape) list[i];
			if (item.Kind != ItemKind7.TextBlank)
			{
				item.Bounds.X += offset;
			}
		}
	}

	/// <summary>
	/// Groups pieces into lines where Y increases, skipping blanks and Left-aligned pieces, and
	/// asks ShiftLine to move each line by half its free width or by all of it. Trailing separators
	/// do not count toward the width: a 150-wide line in 200 gets 25 when centred and 50 when
	/// right-aligned.
	/// </summary>
	private void AlignLines(ArrayList list, bool center)
	{
		float lineWidth = 0f;
		int lineStart = 0;
		int scanStart = 0;
		float lastY = float.MaxValue;
		for (int i = 0; i < list.Count; i++)
		{
			ChildShape item = (ChildShape) list[i];
			if (item.Alignment() != AutoFitMode.Left && item.Kind != ItemKind7.TextBlank)
			{
				if (item.Bounds.Y > lastY)
				{
					for (int k = i - 1; k > lineStart; k--)
					{
						ChildShape trailing = (ChildShape) list[k];
						if (trailing.Kind == ItemKind7.Text)
						{
							break;
						}
						if (trailing.Kind == ItemKind7.Separator)
						{
							lineWidth -= trailing.Bounds.Size.Width;
						}
					}
					float offset;
					if (center)
					{
						offset = (bounds.Width - lineWidth) / 2f;
					}
					else
					{
						offset = bounds.Width - lineWidth;
					}
					scanStart = Math.Max(lineStart, scanStart);
					ShiftLine(list, lineStart, i, offset, scanStart);
					lineWidth = 0f;
					lineStart = i;
				}
				lineWidth += item.Bounds.Size.Width;
				lastY = item.Bounds.Y;
			}
		}
		// The last line is handled after the loop; here separators that carry a document keep
		// their width in the total.
		for (int k = list.Count - 1; k > lineStart; k--)
		{
			ChildShape trailing = (ChildShape) list[k];
			if (trailing.Kind == ItemKind7.Text)
			{
				break;
			}
			if (trailing.Kind == ItemKind7.Separator && !trailing.HasDocument())
			{
				lineWidth -= trailing.Bounds.Size.Width;
			}
		}
		float lastOffset;
		if (center)
		{
			lastOffset = (bounds.Width - lineWidth) / 2f;
		}
		else
		{
			lastOffset = bounds.Width - lineWidth;
		}
		scanStart = Math.Max(lineStart, scanStart);
		ShiftLine(list, lineStart, list.Count, lastOffset, scanStart);
	}

	/// <summary>
	/// Adds offset to pieces that are not Left-aligned, or to all pieces in right-to-left mode. A
	/// Right-aligned piece with text or a document, when bounds is narrower than 10000, is instead
	/// pinned to the right edge and earlier Right-aligned pieces move left by its width: A (10)
	/// then B (20) end at R - 30 and R - 20 for A and R - 20 to R for B.
	/// </summary>
	private void ShiftLine(ArrayList list, int start, int end, float offset, int scanStart)
	{
		for (int i = start; i < end; i++)
		{
			ChildShape item = (ChildShape) list[i];
			if (rightToLeft || item.Alignment() != AutoFitMode.Left)
			{
				if (!rightToLeft && item.Alignment() == AutoFitMode.Right && bounds.Width < 10000f)
				{
					if (!string.IsNullOrEmpty(item.Text()) || item.HasDocument())
					{
						item.Bounds.X = bounds.Right - item.Bounds.Width;
						for (int k = scanStart; k < i; k++)
						{
							ChildShape earlier = (ChildShape) list[k];
							if (earlier.Kind == ItemKind7.TextBlank)
							{
								// A blank ends the backward push; scanStart is a local copy, so
								// the caller's value does not change.
								scanStart = k + 1;
								break;
							}
							if (earlier.Alignment() == AutoFitMode.Right)
							{
								earlier.Bounds.X -= item.Bounds.Width;
							}
						}
					}
				}
				else
				{
					item.Bounds.X += offset;
				}
			}
		}
	}

	private void JustifyLines(ArrayList list)
	{
		float lineWidth = 0f;
		int count = 0;
		int lineStart = 0;
		bool active = true;
		float lastY = float.MaxValue;

		for (int i = 0; i < list.Count; i++)
		{
			ChildShape item = (ChildShape) list[i];
			if (item.Kind != ItemKind7.TextBlank)
			{
				// Blanks clear active, so the line that closes a paragraph is never justified, and
				// the last line of the list is never closed here, so it stays as flowed too.
				if (item.Bounds.Y > lastY & active)
				{
					float gap = 0f;
					float lastX = 0f;

					for (int k = i - 1; k > lineStart; k--)
					{
						ChildShape trailing = (ChildShape) list[k];
						if (trailing.Kind == ItemKind7.Text)
						{
							gap = bounds.Right - trailing.Bounds.Right;
							trailing.Bounds.X = bounds.Right - trailing.Bounds.Width;
							lineWidth -= trailing.Bounds.Size.Width;
							count--;
							lastX = trailing.Bounds.X;
							break;
						}
						if (trailing.Kind == ItemKind7.Separator)
						{
							lineWidth -= trailing.Bounds.Size.Width;
							count--;
							list.RemoveAt(k);
							// Removing a piece shifts the current one down, so i is decreased to
							// keep pointing at the first piece of the new line.
							i--;
						}
					}

					float firstX = ((ChildShape) list[lineStart]).Bounds.X;
					float extra = (lastX - firstX - lineWidth) / count;

					// Nothing moves when the last word already touches the right edge within 0.1,
					// when no pieces are left to stretch, or when there is no free space.
					if (gap > 0.1f && count > 0 && extra > 0f)
					{
						ChildShape first = (ChildShape) list[lineStart];
						if (count == 1)
						{
							first.Bounds.X += extra;
						}
						else
						{
							first.Bounds.Width += extra;
							float x = first.Bounds.Right;

							for (int k = lineStart + 1; k < i - 1; k++)
							{
								ChildShape part = (ChildShape) list[k];
								part.Bounds.X = x;
								part.Bounds.Width += extra;
								x = part.Bounds.Right;
							}
						}
					}

					count = 0;
					lineWidth = 0f;
					lineStart = i;
				}
				if (lineWidth == 0f)
				{
					active = true;
				}
				// Attached pieces are stepped over at the start of the line, so they are neither
				// stretched nor used as the anchor for the first X.
				if (item.IsAttached())
				{
					lineStart++;
				}
				else
				{
					count++;
					lineWidth += item.Bounds.Size.Width;
				}
				lastY = item.Bounds.Y;
			}
			else if (lineWidth < bounds.Width)
			{
				active = false;
				lineWidth = 0f;
				count = 0;
				lineStart = i + 1;
			}
		}
	}

	/// <summary>
	/// Spreads every line, the last included, across the full width by adding equal extra space
	/// after each separator between words; separators before the first and after the last word get
	/// none. A (40), space (10), B (50) in 200 give extra 100, so B starts at 150 and ends at 200.
	/// </summary>
	private void DistributeLines(ArrayList list)
	{
		float lineWidth = 0f;
		int gaps = 0;
		int lineStart = 0;
		float lastY = float.MaxValue;
		for (int i = 0; i < list.Count; i++)
		{
			ChildShape item = (ChildShape) list[i];
			if (item.Kind != ItemKind7.TextBlank)
			{
				if (item.Bounds.Y > lastY)
				{
					for (int k = i - 1; k > lineStart; k--)
					{
						ChildShape trailing = (ChildShape) list[k];
						if (trailing.Kind == ItemKind7.Text)
						{
							break;
						}
						if (trailing.Kind == ItemKind7.Separator)
						{
							lineWidth -= trailing.Bounds.Size.Width;
							gaps--;
						}
					}
					for (int k = lineStart; k < i; k++)
					{
						ChildShape leading = (ChildShape) list[k];
						if (leading.Kind == ItemKind7.Text)
						{
							break;
						}
						if (leading.Kind == ItemKind7.Separator)
						{
							lineWidth -= leading.Bounds.Size.Width;
							gaps--;
						}
					}
					// Text pieces are placed from the left edge; separators before the first word
					// only advance X, and inner separators advance by their width plus the extra.
					float extra = (bounds.Width - lineWidth) / gaps;
					bool started = false;
					float x = bounds.X;
					for (int k = lineStart; k < i; k++)
					{
						ChildShape part = (ChildShape) list[k];
						if (part.Kind == ItemKind7.Separator && !started)
						{
							x += part.Bounds.Size.Width;
						}
						else if (part.Kind == ItemKind7.Text)
						{
							if (!started)
							{
								started = true;
							}
							part.Bounds.X = x;
							x += part.Bounds.Size.Width;
						}
						else if (part.Kind == ItemKind7.Separator)
						{
							x += part.Bounds.Size.Width + extra;
						}
					}
					gaps = 0;
					lineWidth = 0f;
					lineStart = i;
				}
				if (item.Kind == ItemKind7.Separator)
				{
					gaps++;
				}
				lineWidth += item.Bounds.Size.Width;
				lastY = item.Bounds.Y;
			}
		}
		for (int k = list.Count - 1; k > lineStart; k--)
		{
			ChildShape trailing = (ChildShape) list[k];
			if (trailing.Kind == ItemKind7.Text)
			{
				break;
			}
			if (trailing.Kind == ItemKind7.Separator)
			{
				lineWidth -= trailing.Bounds.Size.Width;
				gaps--;
			}
		}
		for (int k = lineStart; k < list.Count; k++)
		{
			ChildShape leading = (ChildShape) list[k];
			if (leading.Kind == ItemKind7.Text)
			{
				break;
			}
			if (leading.Kind == ItemKind7.Separator)
			{
				lineWidth -= leading.Bounds.Size.Width;
				gaps--;
			}
		}
		float lastExtra = (bounds.Width - lineWidth) / gaps;
		bool lastStarted = false;
		float lastX = bounds.X;
		for (int k = lineStart; k < list.Count; k++)
		{
			ChildShape part = (ChildShape) list[k];
			if (part.Kind == ItemKind7.Separator && !lastStarted)
			{
				lastX += part.Bounds.Size.Width;
			}
			else if (part.Kind == ItemKind7.Text)
			{
				if (!lastStarted)
				{
					lastStarted = true;
				}
				part.Bounds.X = lastX;
				lastX += part.Bounds.Size.Width;
			}
			else if (part.Kind == ItemKind7.Separator)
			{
				lastX += part.Bounds.Size.Width + lastExtra;
			}
		}
	}

	/// <summary>
	/// For each line with pieces of different heights, moves the shorter pieces down so their
	/// baselines match the tallest piece's, using FontCatalog2 metrics. Point sizes become pixels
	/// by / 72 * 96. Tall size 32, descent 7, gap 4, other ascent 14 and gap 2 give a drop of 32 -
	/// 7 - 2 - 14 - 1 = 8 units before heightScale.
	/// </summary>
	private void AlignBaselines(ArrayList list)
	{
		float tolerance = 0.5f;
		float minHeight = float.MaxValue;
		float maxHeight = float.MinValue;
		float lastY = float.MaxValue;
		int lineStart = 0;
		ChildShape tallest = null;
		for (int i = 0; i < list.Count; i++)
		{
			ChildShape item = (ChildShape) list[i];
			if (IsTextItem(item))
			{
				if (item.Bounds.Y > lastY)
				{
					// Equal heights on a line need no correction; lines are detected by Y
					// increasing between Text or Separator pieces.
					if (minHeight != maxHeight)
					{
						Font tallFont = tallest.TextFont();
						TextMeasurer4 tallMetrics = FontCatalog2.Instance().FindFont(tallFont.Name, tallFont.Style, false);
						float tallLineHeight = tallMetrics.LineHeight();
						float tallSize = tallMetrics.ApplyTracking(tallFont.Size) / 72f * 96f;
						float tallDescent = (float) tallMetrics.Descender() / (float) tallMetrics.Tracking() * tallSize;
						float tallGap = (tallMetrics.Tracking() - tallLineHeight) / tallMetrics.Tracking() * tallSize;
						for (int k = lineStart; k < i; k++)
						{
							ChildShape other = (ChildShape) list[k];
							// Pieces within 0.5 of the tallest height are treated as already
							// aligned.
							if (IsTextItem(other) && other.Bounds.Height + tolerance < maxHeight)
							{
								Font otherFont = other.TextFont();
								TextMeasurer4 otherMetrics = FontCatalog2.Instance().FindFont(otherFont.Name, otherFont.Style, false);
								float otherLineHeight = otherMetrics.LineHeight();
								float otherSize = otherMetrics.ApplyTracking(otherFont.Size) / 72f * 96f;
								float otherAscent = (float) otherMetrics.Ascender() / (float) otherMetrics.Tracking() * otherSize;
								float otherGap = (otherMetrics.Tracking() - otherLineHeight) / otherMetrics.Tracking() * otherSize;
								// Text matching either pooled pattern is lowered by an extra
								// 1.33333 units.
								if (Regex.IsMatch(other.Text(), StringPool.Lookup(-188070438)) || Regex.IsMatch(other.Text(), StringPool.Lookup(-188070480)))
								{
									other.Bounds.Y += (tallSize - tallDescent - tallGap / 2f - otherAscent - otherGap / 2f + 1.33333f) * heightScale;
								}
								else
								{
									other.Bounds.Y += (tallSize - tallDescent - tallGap / 2f - otherAscent - otherGap / 2f) * heightScale;
								}
							}
						}
					}
					lineStart = i;
					minHeight = float.MaxValue;
					maxHeight = float.MinValue;
				}
				lastY = item.Bounds.Y;
				if (item.Bounds.Size.Height < minHeight)
				{
					minHeight = item.Bounds.Size.Height;
				}
				if (item.Bounds.Size.Height > maxHeight)
				{
					maxHeight = item.Bounds.Size.Height;
					tallest = item;
				}
			}
		}
		// The last line is handled after the loop; the extra checks make sure at least one piece
		// was seen.
		if (minHeight != maxHeight && minHeight != float.MaxValue && maxHeight != float.MinValue && tallest != null)
		{
			if (!tallest.HasDocument())
			{
				Font tallFont = tallest.TextFont();
				TextMeasurer4 tallMetrics = FontCatalog2.Instance().FindFont(tallFont.Name, tallFont.Style, false);
				float tallLineHeight = tallMetrics.LineHeight();
				float tallSize = tallMetrics.ApplyTracking(tallFont.Size) / 72f * 96f;
				float tallDescent = (float) tallMetrics.Descender() / (float) tallMetrics.Tracking() * tallSize;
				float tallGap = (tallMetrics.Tracking() - tallLineHeight) / tallMetrics.Tracking() * tallSize;
				for (int k = lineStart; k < list.Count; k++)
				{
					ChildShape other = (ChildShape) list[k];
					if (IsTextItem(other) && other.Bounds.Height + tolerance < maxHeight)
					{
						Font otherFont = other.TextFont();
						TextMeasurer4 otherMetrics = FontCatalog2.Instance().FindFont(otherFont.Name, otherFont.Style, false);
						float otherLineHeight = otherMetrics.LineHeight();
						float otherSize = otherMetrics.ApplyTracking(otherFont.Size) / 72f * 96f;
						float otherAscent = (float) otherMetrics.Ascender() / (float) otherMetrics.Tracking() * otherSize;
						float otherGap = (otherMetrics.Tracking() - otherLineHeight) / otherMetrics.Tracking() * otherSize;
						if (Regex.IsMatch(other.Text(), StringPool.Lookup(-188070438)) || Regex.IsMatch(other.Text(), StringPool.Lookup(-188070480)))
						{
							other.Bounds.Y += (tallSize - tallDescent - tallGap / 2f - otherAscent - otherGap / 2f + 1.33333f) * heightScale;
						}
						else
						{
							other.Bounds.Y += (tallSize - tallDescent - tallGap / 2f - otherAscent - otherGap / 2f) * heightScale;
						}
					}
				}
			}
			else
			{
				// When the tallest piece holds a document, the other pieces are set at a fixed
				// fraction of its height below its top: height 60 gives 10 with exactMeasure and
				// 15 without.
				for (int k = lineStart; k < list.Count; k++)
				{
					ChildShape other = (ChildShape) list[k];
					if (!other.HasDocument())
					{
						if (exactMeasure)
						{
							other.Bounds.Y = tallest.Bounds.Y + maxHeight / 6f;
						}
						else
						{
							other.Bounds.Y = tallest.Bounds.Y + maxHeight / 4f;
						}
					}
				}
			}
		}
	}

	/// <summary>
	/// Blank markers are the only kind excluded, so baseline matching treats separators like words.
	/// </summary>
	private bool IsTextItem(ChildShape item)
	{
		bool result = false;
		if (item.Kind == ItemKind7.Text)
		{
			result = true;
		}
		else if (item.Kind == ItemKind7.Separator)
		{
			result = true;
		}

		return result;
	}

	/// <summary>
	/// Adds up the height of all lines by scanning backward, taking each line's tallest piece and a
	/// height for every blank. It then moves every piece down by the free height for bottom
	/// placement or half of it for centring; height 100 and content 60 give 40 or 20.
	/// </summary>
	private void AlignVertically(ArrayList list, bool center)
	{
		float total = 0f;
		float lineMax = float.MinValue;
		float lastY = float.MinValue;
		for (int i = list.Count - 1; i >= 0; i--)
		{
			ChildShape item = (ChildShape) list[i];
			ChildShape next = null;
			if (i < list.Count - 1)
			{
				next = (ChildShape) list[i + 1];
			}
			if (item.Kind == ItemKind7.TextBlank)
			{
				if (i < list.Count - 1)
				{
					// A blank just before a Text line stands for that line, so the line's tallest
					// height is added here and lineMax is reset to avoid counting it twice; other
					// blanks add their fixed height or lineHeight.
					if (next.Kind == ItemKind7.Text)
					{
						total += lineMax;
					}
					else if (item.HasFixedHeight)
					{
						total += item.Bounds.Height;
					}
					else
					{
						total += lineHeight;
					}
				}
				// A blank in the first slot adds its height a second time.
				if (i == 0)
				{
					if (item.HasFixedHeight)
					{
						total += item.Bounds.Height;
					}
					else
					{
						total += lineHeight;
					}
				}
				lineMax = float.MinValue;
				lastY = float.MinValue;
			}
			else if (item.Kind == ItemKind7.Text || item.Kind == ItemKind7.Separator && item.HasDocument())
			{
				if (item.Bounds.Y < lastY)
				{
					total += lineMax;
					lineMax = float.MinValue;
				}
				lastY = item.Bounds.Y;
				if (item.Bounds.Size.Height > lineMax)
				{
					lineMax = item.Bounds.Size.Height;
				}
			}
		}
		if (lineMax != float.MinValue)
		{
			total += lineMax;
		}
		float offset;
		if (center)
		{
			// When clipped centred text is too tall, blanks at the end are dropped from the total
			// until it fits or a Text piece is reached, so trailing empty lines do not push the
			// text up.
			if (VerticalMode() == AnchorMode.Clip && total >= bounds.Height)
			{
				for (int i = list.Count - 1; i >= 0; i--)
				{
					ChildShape item = (ChildShape) list[i];
					if (item.Kind == ItemKind7.TextBlank)
					{
						if (item.HasFixedHeight)
						{
							total -= item.Bounds.Height;
						}
						else
						{
							total -= lineHeight;
						}
					}
					else
					{
						if (item.Kind == ItemKind7.Text)
						{
							break;
						}
						if (item.Kind == ItemKind7.Separator)
						{
							continue;
						}
					}
					if (total <= bounds.Height)
					{
						break;
					}
				}
			}
			offset = (bounds.Height - total) / 2f;
		}
		else
		{
			offset = bounds.Height - total;
		}
		// In Clip mode the text is never moved above the top edge; a total of 130 in 100 would
		// give -15 and becomes 0.
		if (offset < 0f && VerticalMode() == AnchorMode.Clip)
		{
			offset = 0f;
		}

		for (int i = list.Count - 1; i >= 0; i--)
		{
			ChildShape item = (ChildShape) list[i];
			item.Bounds.Y += offset;
		}
	}

	/// <summary>
	/// Splits the flowed pieces into runs, one per line and one between blank markers, and hands
	/// each run to ReverseRun.
	/// </summary>
	private void ApplyRightToLeft(ArrayList list)
	{
		int start = 0;
		float lastY = float.MaxValue;
		for (int i = 0; i < list.Count; i++)
		{
			ChildShape item = (ChildShape) list[i];
			if (item.Kind != ItemKind7.TextBlank)
			{
				if (item.Bounds.Y > lastY)
				{
					if (i - 1 >= start)
					{
						ReverseRun(list, start, i - 1);
					}
					start = i;
				}
				lastY = item.Bounds.Y;
			}
			else
			{
				if (i - 1 >= start)
				{
					ReverseRun(list, start, i - 1);
				}
				start = i + 1;
				lastY = item.Bounds.Y;
			}
		}
		ReverseRun(list, start, list.Count - 1);
	}

	/// <summary>
	/// In right-to-left mode places the run from the left edge in reverse order, starting from its
	/// last Text piece: A (30), separator (5), B (40) put B at 0, the separator at 40 and A at 45.
	/// Pieces after the last Text piece keep their positions; alignment moves the whole line later.
	/// </summary>
	private void ReverseRun(ArrayList list, int start, int end)
	{
		if (rightToLeft)
		{
			float x = bounds.Left;
			int last = end;
			for (; last >= start && last >= 0; last--)
			{
				if (((ChildShape) list[last]).Kind == ItemKind7.Text)
					break;
			}
			for (int i = last; i >= start && i >= 0; i--)
			{
				ChildShape item = (ChildShape) list[i];
				item.Bounds.X = x;
				x += item.Bounds.Width;
			}
		}
	}

	/// <summary>
	/// Height comes from the canvas's current FontMetrics2 and is rounded up to a whole number.
	/// </summary>
	private int GetFontHeight(Font font)
	{
		FontMetrics2 metrics = canvas.State();
		return BrushTransforms.CeilToInt(metrics.GetHeight(font));
	}

	/// <summary>
	/// FlowItems uses this to end a run of word pieces, so a piece starting with such a character
	/// can start a line on its own.
	/// </summary>
	private bool IsCjkStart(string text)
	{
		if (text == string.Empty)
		{
			return false;
		}
		// True only for a first character from 19968 up to, but not including, 40869.
		if (text[0] < 19968)
		{
			return false;
		}
		if (text[0] < 40869)
		{
			return true;
		}
		return false;
	}

	/// <summary>
	/// Gives a fixed line height for three pooled font names in rectangle shapes, or 0 to keep the
	/// computed one. Sizes 10 to 30 read the table, larger sizes add 1.666666 per point to the last
	/// entry (34 adds 6.666664) and smaller ones subtract 2 per point from the first (8 subtracts
	/// 4); the size is truncated first.
	/// </summary>
	private float GetLineHeightOverride(Font font)
	{
		float height = 0f;
		ShapeKind2 kind = shapeKind;
		if (kind == ShapeKind2.Rectangle || kind == ShapeKind2.RoundRectangle)
		{
			if (font.Name == StringPool.Lookup(-187825944)
				|| font.Name == StringPool.Lookup(-188070514)
				|| font.Name == StringPool.Lookup(-188070503))
			{
				int size = (int) font.Size;
				if (size > 30)
				{
					height = fontSizeOffsets[fontSizeOffsets.Length - 1] + 1.666666f * (size - 30);
				}
				else if (size > 9 && size < 31)
				{
					height = fontSizeOffsets[size - 10];
				}
				else
				{
					height = fontSizeOffsets[0] - (10 - size) * 2;
				}
			}
		}
		return height;
	}

	/// <summary>
	/// Returns an extra downward shift for one pooled font name in rectangle shapes, chosen by
	/// truncated size and spacing height; only heights 32 and 12 give non-zero values.
	/// </summary>
	private float GetBaselineOffset(string fontName, float fontSize, float spacing)
	{
		float offset = 0f;
		ShapeKind2 kind = shapeKind;
		if (kind == ShapeKind2.Rectangle || kind == ShapeKind2.RoundRectangle)
		{
			int size = (int) fontSize;
			int height = (int) spacing;
			if (fontName == StringPool.Lookup(-187699756))
			{
				switch (height)
				{
					// Height 32 gives 6 below size 9, 5 for 9 and 10, 2 for 11 and 0 from 12 up.
					case 32:
					{
						if (size < 9)
						{
							offset = 6f;
						}
						else if (size < 11)
						{
							offset = 5f;
						}
						else if (size < 12)
						{
							offset = 2f;
						}
						break;
					}
					case 12:
					{
						float[] offsets = new float[]
						{
							2f,
							0f,
							3f,
							-1.5f,
							-2f,
							-2f,
							-4f,
							-3.5f,
							-5f,
							-5.5f,
							-5.5f,
							-7f,
							-7.5f,
							-7.5f,
							-8f,
							-8f,
							-8f
						};
						// The table covers sizes 6 to 22, so size 10 reads index 4 and gets -2;
						// larger sizes get -8 and smaller ones 2.
						if (size > 22)
						{
							offset = -8f;
						}
						else if (size < 6)
						{
							offset = 2f;
						}
						else
						{
							offset = offsets[size - 6];
						}
						break;
					}
				}
			}
		}
		return offset;
	}
}
