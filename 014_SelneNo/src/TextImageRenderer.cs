/*
 * Rasterizes a text layer's paragraphs into an ARGB image and writes the result back into the
 * layer. Render calls PrepareLayout, which reads style ratios and builds glyph runs into runCache:
 * BuildRuns, then AddParagraph or AddEmptyLine, then AddRuns and SplitRun. It then calls
 * RenderImage, which measures and wraps the cached lines and composes each line bitmap. Finally it
 * aligns those lines in one buffer and updates the layer's bounds and channels. Every stage reads
 * and mutates the shared runCache entries, and boxSize, fitToBox and styleVisible decide wrapping
 * and clipping. The order of calls is fixed: runs must exist in the cache before MeasureLines
 * derives line heights and widths.
 */
using SelneNo;
using SelneNo.Brushes;
using SelneNo.Extensions;
using SelneNo.FontParsing.OpenType.Serialization;
using System;
using System.Collections.Generic;

[Label]
internal sealed class TextImageRenderer
{
	private readonly TextLayer textLayer;

	private readonly PsdImage2 psdImage;

	/// <summary>
	/// Per-line layout entries. Runs are appended during PrepareLayout and reshaped by MeasureLines
	/// and WrapLines before RenderImage composes them.
	/// </summary>
	private readonly TextRunCache runCache;

	internal static readonly int TransparentArgb = Color.Transparent.ToArgb();

	private static readonly Color transparentColor = Color.Transparent;

	private readonly List<TextRenderParams> runs = new List<TextRenderParams>();

	/// <summary>
	/// Width and height of the text box. It starts as the layer's bounds and is replaced by the
	/// warp-settings bounds at the current zoom when a PSD editor is present.
	/// </summary>
	private SizeF boxSize;

	/// <summary>
	/// Taken from the first style layer's visibility. When true, RenderImage stops at the first
	/// line wider than the box and WrapLines does nothing.
	/// </summary>
	private bool styleVisible = true;

	/// <summary>
	/// Set by Render and forced true by PrepareLayout when the stored text no longer matches the
	/// layer text.
	/// </summary>
	private bool fitToBox;

	/// <summary>
	/// True only when the container's load options are ExtendedLoadOptions reporting IsReadLayers.
	/// It keeps RenderImage from narrowing the image to the box width.
	/// </summary>
	private bool readLayers;

	private TextLayoutHelper layoutHelper = new TextLayoutHelper();

	/// <summary>
	/// Stays null unless the second constructor is used, in which case WriteCmykChannels returns
	/// early.
	/// </summary>
	private RawDataSettings rawDataSettings;

	internal TextImageRenderer(TextLayer rt)
	{
		textLayer = rt;
		boxSize = rt.GetBounds5().Size;
		psdImage = rt.Container as PsdImage2;
		readLayers = psdImage.GetLayerCollection().bgfj() != null && psdImage.GetLayerCollection().bgfj() is ExtendedLoadOptions && ((ExtendedLoadOptions)psdImage.GetLayerCollection().bgfj()).IsReadLayers();
		// GetLayoutBounds reads boxSize and textLayer, so both must be assigned before this call.
		// The cache is sized from the resulting layout width.
		Rectangle layoutBounds = GetLayoutBounds();
		int width = layoutBounds.Width;
		runCache = new TextRunCache(width);
	}

	internal TextImageRenderer(TextLayer rt, RawDataSettings rawSettings)
		: this(rt)
	{
		// This constructor only adds raw-data settings on top of the first one; WriteCmykChannels
		// later needs them to fill CMYK channels.
		rawDataSettings = rawSettings;
		boxSize = rt.GetBounds5().Size;
	}

	internal TextRunCache GetLines()
	{
		return runCache;
	}

	internal RasterImage Render(bool fit)
	{
		// fitToBox is assigned before PrepareLayout because PrepareLayout may override it to true
		// when the text has changed.
		fitToBox = fit;
		PrepareLayout();
		return RenderImage();
	}

	/// <summary>
	/// Collapses consecutive layers with equal styles (compared with ==) and sums their lengths in
	/// place. For example, lengths [3,4,5] with styles A,A,B become styles [A,B] and lengths [7,5].
	/// The merged counter keeps list indices aligned after each RemoveAt.
	/// </summary>
	private void MergeLayers(PageInfoReader reader, out List<TextStyleSettings> styles, out List<int> lengths)
	{
		lengths = reader.GetLayerIndices();
		int count = lengths.Count;
		TextStyleSettings current = reader.ReadLayer(0);
		if (count == 1)
		{
			styles = new List<TextStyleSettings>(1) { current };
			return;
		}
		styles = new List<TextStyleSettings>();
		TextStyleSettings next = null;
		int index = 1;
		int merged = 0;
		bool same = false;
		while (true)
		{
			next = reader.ReadLayer(index);
			// A style is added only when the previous step did not merge. This stops a run of
			// equal styles from being added once per member.
			if (!same)
			{
				styles.Add(current);
			}
			if (next == current)
			{
				// Folds the length of the current index into the surviving previous entry. Both
				// indices are shifted down by the number of entries already removed.
				lengths[index - 1 - merged] += lengths[index - merged];
				lengths.RemoveAt(index - merged);
				merged++;
				same = true;
			}
			else
			{
				same = false;
				current = next;
			}
			index++;
			if (index >= count)
			{
				break;
			}
		}
		// After the loop, next equals current. It has not been added yet unless the final step
		// merged it into an earlier entry.
		if (!same)
		{
			styles.Add(next);
		}
	}

	private void PrepareLayout()
	{
		PsdTextLayerEditor editor = textLayer.GetTextBackend() as PsdTextLayerEditor;
		if (editor != null)
		{
			// The first layer's visibility and the zoom-scaled warp bounds replace the
			// constructor's values before any runs are built.
			styleVisible = editor.GetWarpSettings().ReadLayer(0).IsVisible();
			float zoom = TextLayoutHelper.ComputeScale(textLayer.GetTransformMatrix());
			boxSize = editor.GetWarpSettings().GetBounds(zoom).Size;
		}
		if (editor == null)
		{
			return;
		}
		PageInfoReader reader = editor.GetWarpSettings();
		// The reader's four values are handed to layoutHelper as the ratios that CreateFont later
		// uses to resize and shift superscript and subscript fonts.
		layoutHelper.SetAscentRatio((float)reader.GetWidth());
		layoutHelper.SetDescentRatio((float)reader.GetHeight());
		layoutHelper.SetLineHeightRatio((float)reader.GetLeft());
		layoutHelper.SetCapsScale((float)reader.GetScale());
		reader.GetName();
		// Changed text forces fitToBox, so RenderImage and WrapLines treat the layout as fitted to
		// the box whatever Render was given.
		if (IsTextChanged(editor, out bool _))
		{
			fitToBox = true;
		}
		BuildRuns();
	}

	/// <summary>
	/// Reports a change when the stored text and the layer text differ after both are normalized.
	/// Normalizing swaps the second trim char for the first and strips CR and LF. When the texts
	/// match, it also compares the stored length with the sum of the merged style lengths. For
	/// example, stored "ab\r" against layer "ab" compares equal after normalizing; merged lengths
	/// summing to 3 then match the length of 3, so nothing has changed.
	/// </summary>
	private bool IsTextChanged(PsdTextLayerEditor editor, out bool filled)
	{
		PageInfoReader reader = editor.GetWarpSettings();
		string text = reader.GetName();
		bool flag = text.Replace(TextLayoutHelper.GetTrimChars()[1], TextLayoutHelper.GetTrimChars()[0]).Replace("\r", string.Empty).Replace("\n", string.Empty) != textLayer.GetText().Replace(TextLayoutHelper.GetTrimChars()[1], TextLayoutHelper.GetTrimChars()[0]).Replace("\r", string.Empty)
			.Replace("\n", string.Empty);
		int num = 0;
		MergeLayers(reader, out List<TextStyleSettings> _, out List<int> lengths);
		foreach (int item in lengths)
		{
			num += item;
		}
		if (!flag)
		{
			flag = text.Length != num;
		}
		// filled is true when nothing changed or when the styled lengths cover at least the whole
		// current text.
		filled = !flag || num >= textLayer.GetText().Length;
		return flag;
	}

	private Font ResolveFont(Font font, float scale)
	{
		Font result = TextLayer.CreateScaledFont(font, font.Size, scale, new DocumentContext(psdImage.docb));
		string name = GetFallbackFontName();
		// The scaled font is renamed to the document's fallback font only when it is unavailable
		// and a non-empty fallback name exists.
		if (!TextLayer.IsFontAvailable(result, new DocumentContext(psdImage.docb)) && !string.IsNullOrEmpty(name))
		{
			result = TextLayer.WithFontName(result, name);
		}
		return result;
	}

	private void BuildRuns()
	{
		IDocumentMetadata[] array = textLayer.GetRenderer().pzl();
		// No paragraphs leaves runCache empty, and RenderImage then measures an empty layout.
		if (array.Length == 0)
		{
			return;
		}
		FrameMap frameMap = new FrameMap((textLayer.GetTextBackend() as PsdTextLayerEditor).GetWarpSettings());
		int num = 0;
		// Counts the leading paragraphs that are blank after normalizing and trimming, so the
		// layout starts at the first paragraph with content.
		for (int i = 0; i < array.Length; i++)
		{
			if (!string.IsNullOrEmpty(array[i].GetTitle().Replace(TextLayoutHelper.GetTrimChars()[1], TextLayoutHelper.GetTrimChars()[0]).Trim(TextLayoutHelper.GetTrimChars())))
			{
				break;
			}
			num++;
		}
		int lineIndex = 0;
		IDocumentMetadata previous = null;
		for (int j = num; j < array.Length; j++)
		{
			IDocumentMetadata current = array[j];
			string value = current.GetTitle().Replace(TextLayoutHelper.GetTrimChars()[1], TextLayoutHelper.GetTrimChars()[0]);
			// A previous paragraph ending with the line-break trim char starts a new line.
			// Otherwise the next paragraph continues on the same line index.
			if (previous != null && previous.GetTitle().Replace(TextLayoutHelper.GetTrimChars()[1], TextLayoutHelper.GetTrimChars()[0]).EndsWith(TextLayoutHelper.GetTrimChars()[0].ToString()))
			{
				lineIndex++;
			}
			if (string.IsNullOrEmpty(value.Trim(TextLayoutHelper.GetTrimChars())))
			{
				// Because leading blank paragraphs were skipped, previous is non-null whenever a
				// blank paragraph is reached. The empty line therefore takes its font and spacing
				// from the preceding paragraph.
				AddEmptyLine(previous, lineIndex);
			}
			else if (!string.IsNullOrEmpty(value.TrimEnd(TextLayoutHelper.GetTrimChars())))
			{
				int added = AddParagraph(current, lineIndex, frameMap);
				// AddParagraph returns how many lines it spanned. Advancing by added - 1 leaves
				// lineIndex on the paragraph's last line, and the end-of-paragraph check above
				// moves past it.
				lineIndex += added - 1;
			}
			previous = current;
		}
	}

	private Font CreateFont(IDocumentMetadata paragraph, float zoom, out double baselineShift)
	{
		// Starts from the cached font info for the paragraph's font name. If there is none, it
		// uses a fresh info that carries only that name.
		OpenTypeFontInfo openTypeFontInfo = FontCache2.GetFontInfo(paragraph.GetPageSettings().wly());
		if (openTypeFontInfo == null)
		{
			openTypeFontInfo = new OpenTypeFontInfo();
			openTypeFontInfo.dqvh = paragraph.GetPageSettings().wly();
		}
		OpenTypeFontInfo openTypeFontInfo2 = openTypeFontInfo;
		// Each style flag is ORed in, and a false flag contributes FontStyle.Regular, which adds
		// no bits.
		openTypeFontInfo2.dqvj |= (paragraph.GetPageSettings().ayue() ? FontStyle.Bold : FontStyle.Regular);
		openTypeFontInfo2.dqvj |= (paragraph.GetPageSettings().ayug() ? FontStyle.Italic : FontStyle.Regular);
		openTypeFontInfo2.dqvj |= (paragraph.GetPageSettings().ayui() ? FontStyle.Underline : FontStyle.Regular);
		openTypeFontInfo2.dqvj |= (paragraph.GetPageSettings().ayuk() ? FontStyle.Strikeout : FontStyle.Regular);
		Font font = new Font(openTypeFontInfo2.dqvh ?? openTypeFontInfo2.dqvg, (float)paragraph.GetPageSettings().aytl(), openTypeFontInfo2.dqvj, GraphicsUnit.Pixel);
		Font font2 = ResolveFont(font, zoom);
		// Baseline shift is scaled by zoom, the same factor ResolveFont applies to the font size.
		baselineShift = paragraph.GetPageSettings().ayuo() * zoom;
		if (paragraph.GetPageSettings().ayum() == AlignmentKind.Superscript)
		{
			// Superscript raises the baseline by the descent ratio of the scaled size and shrinks
			// the font by the ascent ratio. Subscript lowers it by the space ratio and shrinks by
			// the line-height ratio.
			baselineShift += (double)(font2.Size * layoutHelper.GetDescentRatio());
			font2 = new Font(font2.Name, font2.Size * layoutHelper.GetAscentRatio(), font2.Style, font2.Unit);
		}
		else if (paragraph.GetPageSettings().ayum() == AlignmentKind.Subscript)
		{
			baselineShift -= (double)(font2.Size * layoutHelper.GetSpaceRatio());
			font2 = new Font(font2.Name, font2.Size * layoutHelper.GetLineHeightRatio(), font2.Style, font2.Unit);
		}
		PsdTextLayerEditor editor = (PsdTextLayerEditor)textLayer.GetTextBackend();
		// When the text was edited and its size was changed in the editor, the backend font's size
		// overrides every size computed above.
		if (IsTextChanged(editor, out bool _) && editor.IsSizeChanged())
		{
			font2 = new Font(font2.Name, textLayer.GetTextBackend().GetFont().Size, font2.Style, font2.Unit);
		}
		return font2;
	}

	private string GetFallbackFontName()
	{
		if (psdImage != null)
		{
			return psdImage.GetFontName();
		}
		return string.Empty;
	}

	private void AddEmptyLine(IDocumentMetadata paragraph, int lineIndex)
	{
		float zoom = TextLayoutHelper.ComputeScale(textLayer.GetTransformMatrix());
		Font font = CreateFont(paragraph, zoom, out var baselineShift);
		// Tracking and italic are per-mille of the font size. For example, a size of 24 with a
		// value of 100 gives 2.4, which Convert.ToInt32 rounds to 2. Leading is truncated after
		// zoom.
		int tracking = Convert.ToInt32((double)font.Size * ((double)paragraph.GetPageSettings().aytu() / 1000.0));
		double italic = Convert.ToInt32((double)font.Size * ((double)paragraph.GetPageSettings().ayts() / 1000.0));
		int leading = (int)((double)paragraph.GetPageSettings().aytq() * (double)zoom);
		float indent = (float)paragraph.GetLayout().ayto();
		StringAlignment alignment = TextLayoutHelper.ToStringAlignment(paragraph.GetLayout().bpdo());
		// An empty line becomes a single "\r" run so that it still occupies a line index and
		// carries a height.
		TextRenderParams value = new TextRenderParams("\r", lineIndex, font, paragraph.GetPageSettings().ayty(), tracking, italic, paragraph.GetPageSettings().ayto() ? ClipState.Clipped : ClipState.Unclipped, leading, indent, baselineShift, alignment);
		// A blank bitmap one pixel wide and one font height tall is attached as the run's pixels.
		// Ascent, width and height are stored the same way SplitRun stores them for real text.
		value.SetTabStops(Convert.ToInt32(FontExtensions.GetAscentRatio(font)));
		Size size = new Size(1, Convert.ToInt32(FontExtensions.GetFontHeight(font)));
		value.SetTabArray(new int[size.Width * size.Height]);
		value.SetSpacing(size.Width);
		value.SetPadding(size.Height);
		runCache.AddRun(value, true);
	}

	private int AddParagraph(IDocumentMetadata paragraph, int lineIndex, FrameMap frameMap)
	{
		// Trailing trim chars are removed, so the terminating break is not laid out as a glyph.
		string text = paragraph.GetTitle().Replace(TextLayoutHelper.GetTrimChars()[1], TextLayoutHelper.GetTrimChars()[0]).TrimEnd(TextLayoutHelper.GetTrimChars());
		float zoom = TextLayoutHelper.ComputeScale(textLayer.GetTransformMatrix());
		int leading = (int)((double)paragraph.GetPageSettings().aytq() * (double)zoom);
		float indent = (float)paragraph.GetLayout().ayto();
		Font font = CreateFont(paragraph, zoom, out var baselineShift);
		// The paragraph is split into parts that each carry their own font, based on its case
		// setting.
		Pair2<Font, string>[] array = layoutHelper.SplitByCase(paragraph.GetPageSettings().ayuq(), font, text);
		int count = 1;
		foreach (Pair2<Font, string> part in array)
		{
			int tracking = Convert.ToInt32((double)part.GetFirst().Size * ((double)paragraph.GetPageSettings().aytu() / 1000.0));
			double italic = Math.Round((double)part.GetFirst().Size * ((double)paragraph.GetPageSettings().ayts() / 1000.0));
			StringAlignment alignment = TextLayoutHelper.ToStringAlignment(paragraph.GetLayout().bpdo());
			text = part.GetSecond();
			TextRenderParams run = new TextRenderParams(text, lineIndex + count - 1, part.GetFirst(), paragraph.GetPageSettings().ayty(), tracking, italic, paragraph.GetPageSettings().ayto() ? ClipState.Clipped : ClipState.Unclipped, leading, indent, baselineShift, alignment);
			// Each part starts on the last line the previous part reached. For example, if the
			// first part wraps into 3 lines, count becomes 3 and the next part starts at lineIndex
			// + 2. The returned count is the total number of lines spanned.
			count += AddRuns(run, frameMap) - 1;
		}
		return count;
	}

	private int AddRuns(TextRenderParams run, FrameMap frameMap)
	{
		Rectangle area = GetAvailableArea(run);
		List<TextRenderParams> list = SplitRun(run, frameMap, area);
		for (int i = 0; i < list.Count; i++)
		{
			TextRenderParams item = list[i];
			// Each split line is added as its own run, and the count of these runs is what
			// AddParagraph accumulates.
			runCache.AddRun(item, false);
		}
		return list.Count;
	}

	/// <summary>
	/// Returns the box with the leftmost X that any paragraph alignment would give. For example,
	/// with left 100, layer width 200 and box width 150, Far gives 150 and Center gives 125.
	/// Callers in this class read only the width or the size.
	/// </summary>
	private Rectangle GetLayoutBounds()
	{
		int num = int.MaxValue;
		PsdTextLayerEditor editor = textLayer.GetTextBackend() as PsdTextLayerEditor;
		if (editor == null)
		{
			return new Rectangle(textLayer.GetLeft(), textLayer.GetTop(), textLayer.Width, textLayer.Height);
		}
		PageInfoReader reader = editor.GetWarpSettings();
		int count = reader.GetItemCount();
		for (int i = 0; i < count; i++)
		{
			StringAlignment alignment = TextLayoutHelper.ToStringAlignment(reader.ReadPage(i).bpdo());
			switch (alignment)
			{
			case StringAlignment.Near:
				num = Math.Min(num, textLayer.GetLeft());
				break;
			case StringAlignment.Far:
				num = Math.Min(num, (int)Math.Round((float)textLayer.GetLeft() + (float)(textLayer.Width - boxSize.Width)));
				break;
			case StringAlignment.Center:
				num = Math.Min(num, (int)Math.Round((float)textLayer.GetLeft() + (float)(textLayer.Width - boxSize.Width) / 2f));
				break;
			}
		}
		return new Rectangle(num, textLayer.GetTop(), (int)Math.Round(boxSize.Width), (int)Math.Round(boxSize.Height));
	}

	private Rectangle GetAvailableArea(TextRenderParams run)
	{
		int num = runCache.EntryCount();
		Rectangle layoutBounds = GetLayoutBounds();
		int width = layoutBounds.Width;
		if (num > 0)
		{
			TextLayoutState state = runCache.GetEntry(num - 1);
			List<TextRenderParams> list = state.GetRuns();
			TextRenderParams last = list[list.Count - 1];
			// When the run's line index does not lie past the last cached line, the run continues
			// on that line. Its area then starts after the used length plus the last run's
			// GetAngle value and is as wide as the remaining length. Otherwise it gets the full
			// layout width.
			return (num - 1 >= run.GetMaxLength()) ? new Rectangle((int)(state.GetUsedLength() + last.GetAngle()), 0, state.GetRemainingLength(), 1) : new Rectangle(0, 0, width, 1);
		}
		return new Rectangle(0, 0, width, 1);
	}

	/// <summary>
	/// Measures every glyph with the given rasterizer and accumulates advances as the larger of
	/// rounded and exact width. It returns the glyph metrics and a bounding box whose width spans
	/// from the smallest start to the farthest advance. It also stores the first glyph's offset and
	/// the final position on the run.
	/// </summary>
	private Pair2<List<TextRunMetrics>, Rectangle> MeasureGlyphs(TextRenderParams run, float italicScale, int firstOffset, GlyphRasterizer rasterizer)
	{
		string text = run.GetText();
		List<TextRunMetrics> list = new List<TextRunMetrics>();
		TextRunMetrics previous = null;
		int top = 0;
		int height = 0;
		double position = 0.0;
		double maxPosition = 0.0;
		double offsetX = 0.0;
		for (int i = 0; i < text.Length; i++)
		{
			TextRunMetrics metrics = MeasureGlyph(i, run, rasterizer);
			// A top of -1 is excluded from the maximum top.
			if (metrics.GetBounds().Top != -1)
			{
				top = Math.Max(metrics.GetBounds().Top, top);
			}
			if (metrics.GetBounds().Height > height)
			{
				height = metrics.GetBounds().Height;
			}
			if (previous != null && italicScale > 1f)
			{
				// With italic, each glyph after the first is pulled left by the previous glyph's
				// width times (scale - 1). For example, width 10 at scale 1.2 gives -2.
				metrics.SetOffsetY(metrics.GetOffsetY() - (int)((float)previous.GetBounds().Width * (italicScale - 1f)));
			}
			else if (previous == null && firstOffset != 0)
			{
				if (italicScale > 1f)
				{
					// For the first glyph, a nonzero offset from the cache is lowered to the
					// glyph's own italic pull-back when that pull-back is more negative.
					int shift = -(int)((float)metrics.GetBounds().Width * (italicScale - 1f));
					if (shift < firstOffset)
					{
						firstOffset = shift;
					}
				}
				metrics.SetOffsetY(metrics.GetOffsetY() + (double)firstOffset);
			}
			if (i == 0)
			{
				run.SetLeftMargin(metrics.GetOffsetY());
				position = Math.Max((double)metrics.GetRoundedWidth(), metrics.GetWidth());
				maxPosition = Math.Max((double)metrics.GetRoundedWidth(), metrics.GetWidth());
				offsetX = 0.0;
			}
			else
			{
				position += Math.Max((double)metrics.GetRoundedWidth(), metrics.GetWidth());
				if (maxPosition < position)
				{
					maxPosition = position;
				}
				double start = position - Math.Max((double)metrics.GetRoundedWidth(), metrics.GetWidth());
				if (start < offsetX)
				{
					offsetX = start;
				}
			}
			list.Add(metrics);
			previous = metrics;
		}
		int width = (int)Math.Round(maxPosition - offsetX);
		run.SetRightMargin(position);
		Rectangle bounds = new Rectangle((int)offsetX, top, width, height);
		return new Pair2<List<TextRunMetrics>, Rectangle>(list, bounds);
	}

	/// <summary>
	/// Measures first with blank glyphs to get widths for line breaking. It then splits the run
	/// into lines and re-measures each non-empty line with real rasterized glyphs, compositing them
	/// into one bitmap per line.
	/// </summary>
	private List<TextRenderParams> SplitRun(TextRenderParams run, FrameMap frameMap, Rectangle area)
	{
		float italicScale = TextLayoutHelper.GetItalicScale(run);
		int italicAdjustment = runCache.GetItalicAdjustment(run);
		Pair2<List<TextRunMetrics>, Rectangle> measured = MeasureGlyphs(run, italicScale, italicAdjustment, new GlyphRasterizer(CreateEmptyGlyph));
		List<List<TextRunMetrics>> lines;
		if (!string.IsNullOrEmpty(run.GetText().Trim()))
		{
			TextLineLayout layout = new TextLineLayout(measured.GetFirst(), frameMap, 0);
			// Only text with non-whitespace content is broken across lines. Whitespace-only runs
			// stay as a single line.
			lines = layout.SplitIntoLines(GetLayoutBounds().Size, area.Left);
		}
		else
		{
			lines = new List<List<TextRunMetrics>>();
			lines.Add(measured.GetFirst());
		}
		int ascent = Convert.ToInt32(FontExtensions.GetAscentRatio(run.GetFont()));
		int offset = 0;
		List<TextRenderParams> result = new List<TextRenderParams>();
		for (int i = 0; i < lines.Count; i++)
		{
			string text = run.GetText().Substring(offset, lines[i].Count);
			// On wrapped lines that start at the left edge, leading whitespace is dropped from the
			// text. offset still advances by the full glyph count, so later substrings stay
			// aligned.
			if (i > 0 && text.TrimStart(new char[0]) != text && area.Left == 0 && text.TrimStart(new char[0]).Length > 0)
			{
				int skipped = text.Length - text.TrimStart(new char[0]).Length;
				text = run.GetText().Substring(offset + skipped, lines[i].Count - skipped);
			}
			// Each resulting line gets the run's line index plus its position among the split
			// lines.
			TextRenderParams item = new TextRenderParams(run, run.GetMaxLength() + i, text);
			offset += lines[i].Count;
			result.Add(item);
		}
		foreach (TextRenderParams line in result)
		{
			if (!string.IsNullOrEmpty(line.GetText()))
			{
				measured = MeasureGlyphs(line, italicScale, italicAdjustment, new GlyphRasterizer(delegate(string glyph, Font glyphFont, Color glyphColor, SizeF glyphSize)
				{
					// Zero-size glyphs, such as some control characters, produce no pixels but
					// keep their size rectangle.
					if ((int)glyphSize.Width <= 0 || (int)glyphSize.Height <= 0)
					{
						return new Pair2<int[], Rectangle>(new int[0], new Rectangle(0, 0, (int)glyphSize.Width, (int)glyphSize.Height));
					}
					RectangleF glyphBounds = Graphics.dnzy(glyphFont, glyph, new DocumentContext(psdImage.docb));
					int glyphLeft = RoundOffset(glyphBounds.X);
					// The bitmap gets one pixel of margin on each side of the rounded glyph width.
					// The glyph is drawn shifted by -glyphLeft + 1 so that its left edge lands at
					// column 1.
					using (CachedRasterImage bitmap = new CachedRasterImage(psdImage, RoundOffset(glyphBounds.Width) + 2, (int)glyphBounds.Bottom + 1))
					{
						Graphics graphics = new Graphics(bitmap);
						graphics.Clear(transparentColor);
						graphics.doaa(glyph, glyphFont, new SolidBrush(glyphColor), (float)(-glyphLeft + 1), 0f);
						Rectangle glyphRect;
						if (glyph == "]")
						{
							glyphRect = new Rectangle(glyphLeft, 0, (int)glyphSize.Width, (int)glyphSize.Height);
						}
						else
						{
							int shift = ((glyphLeft < 0) ? 0 : glyphLeft);
							glyphRect = new Rectangle(-shift + 1, 0, bitmap.Width + shift - 1, bitmap.Bounds.Bottom);
						}
						int[] glyphPixels = bitmap.LoadArgb32Pixels(glyphRect);
						// The returned rectangle carries glyphLeft as X, and the compositor below
						// applies that offset when placing the glyph.
						glyphRect = new Rectangle(glyphLeft, 0, glyphRect.Width, glyphRect.Bottom);
						return new Pair2<int[], Rectangle>(glyphPixels, glyphRect);
					}
				}));
				line.SetRuns(measured.GetFirst());
				// The line bitmap is one pixel wider than the measured bounds to leave room for
				// rounding of fractional positions.
				int width = measured.GetSecond().Width + 1;
				Rectangle lineBounds = new Rectangle(0, 0, width, measured.GetSecond().Height);
				int[] linePixels = new int[lineBounds.Height * lineBounds.Width];
				double x = measured.GetSecond().Left;
				double extent = 0.0;
				for (int j = 0; j < measured.GetFirst().Count; j++)
				{
					TextRunMetrics metrics = measured.GetFirst()[j];
					if (metrics.GetExtraWidth() > 0.0)
					{
						x += metrics.GetExtraWidth();
					}
					if (j > 0)
					{
						// After the first glyph, the glyph's offset and its bitmap X are added
						// before drawing. After drawing, the bitmap X is subtracted again, so the
						// cursor advances by the glyph's size width.
						x += metrics.GetOffsetY() + (double)metrics.GetBounds().X;
					}
					Rectangle target = new Rectangle((int)x, metrics.GetBounds().Top, metrics.GetBounds().Width, Math.Min(lineBounds.Height, metrics.GetBounds().Height));
					PixelBlender2.BlendWithMask(linePixels, lineBounds, metrics.GetIndexes(), target, BlendMode.Normal, 255);
					// extent keeps the rightmost pixel or advance reached so far. It becomes the
					// line's visible width, which ComposeLine uses to clip.
					extent = Math.Max(x + (double)Math.Max((int)metrics.GetSize().Width, metrics.GetBounds().Width), extent);
					x += (double)metrics.GetSize().Width;
					x -= (double)metrics.GetBounds().X;
				}
				// Ascent, pixels, width and height are stored through these setters. MeasureLines
				// and ComposeLine later read them back as GetTabStops, GetTabArray, GetSpacing and
				// GetPadding.
				line.SetTabStops(ascent);
				line.SetTabArray(linePixels);
				line.SetSpacing(lineBounds.Width);
				line.SetPadding(lineBounds.Height);
				line.SetBaseline(extent);
			}
		}
		return result;
	}

	/// <summary>
	/// Scans rows top-down for the first non-zero pixel and returns the height when every pixel is
	/// zero.
	/// </summary>
	private static int GetFirstNonEmptyRow(int[] pixels, Rectangle bounds)
	{
		for (int i = 0; i < bounds.Height; i++)
		{
			for (int j = 0; j < bounds.Width; j++)
			{
				if (pixels[j + i * bounds.Width] != 0)
				{
					return i;
				}
			}
		}
		return bounds.Height;
	}

	/// <summary>
	/// Scans columns left-to-right and returns the width when every pixel is zero.
	/// </summary>
	private static int GetFirstNonEmptyColumn(int[] pixels, Rectangle bounds)
	{
		for (int i = 0; i < bounds.Width; i++)
		{
			for (int j = 0; j < bounds.Height; j++)
			{
				if (pixels[i + j * bounds.Width] != 0)
				{
					return i;
				}
			}
		}
		return bounds.Width;
	}

	private TextRunMetrics MeasureGlyph(int index, TextRenderParams run, GlyphRasterizer rasterizer)
	{
		string text = run.GetText()[index].ToString();
		Font font = run.GetFont();
		// A newline is measured as "Aq", so it gets the height of a string with both ascender and
		// descender rather than an empty size.
		SizeF size = ((!(text == "\n")) ? Graphics.dnzz(font, text) : Graphics.dnzz(font, "Aq"));
		Pair2<int[], Rectangle> glyph = rasterizer(text, font, run.GetColor(), size);
		double angle = run.GetAngle();
		int flags = run.GetFlags();
		bool notFirst = index > 0;
		// The run's flags apply to every glyph, and the GetAngle value is added only from the
		// second glyph on.
		double offset = (double)flags + (notFirst ? angle : 0.0);
		// Keeps the fractional part of the measured width. For example, a width of 7.4 gives 0.4.
		float fraction = size.Width - (float)(int)size.Width;
		return new TextRunMetrics(text, glyph.GetFirst(), glyph.GetSecond(), offset, (offset < 0.0) ? offset : 0.0, run.GetOffsetX(), size, fraction);
	}

	/// <summary>
	/// Zero-filled rasterizer used for the measuring pass, where only glyph sizes matter.
	/// </summary>
	private Pair2<int[], Rectangle> CreateEmptyGlyph(string text, Font font, Color color, SizeF size)
	{
		Rectangle bounds = new Rectangle(0, 0, (int)size.Width, (int)size.Height);
		int[] pixels = new int[(int)(size.Width * size.Height)];
		return new Pair2<int[], Rectangle>(pixels, bounds);
	}

	private void MeasureLines(out Size textSize, out double leftOffset, out double totalHeight)
	{
		leftOffset = (totalHeight = 0.0);
		int count = runs.Count;
		for (int i = 0; i < count; i++)
		{
			TextRenderParams current = runs[i];
			if (i == 0)
			{
				totalHeight += current.GetPadding();
				continue;
			}
			TextRenderParams previous = runs[i - 1];
			double gap = previous.GetEffectiveSize() - (previous.GetPadding() - previous.GetTabStops()) - current.GetTabStops();
			totalHeight += gap + current.GetPadding();
		}
		// Trailing empty lines are removed and overflowing lines are wrapped before per-line sizes
		// are computed from the cache.
		RemoveTrailingEmptyLines();
		WrapLines(0);
		int maxWidth = 0;
		int lineCount = runCache.EntryCount();
		double y = 0.0;
		double maxY = 0.0;
		for (int j = 0; j < lineCount; j++)
		{
			TextLayoutState state = runCache.GetEntry(j);
			List<TextRenderParams> lineRuns = state.GetRuns();
			if (maxWidth < state.GetUsedLength())
			{
				maxWidth = state.GetUsedLength();
			}
			for (int k = 0; k < lineRuns.Count; k++)
			{
				TextRenderParams run = lineRuns[k];
				// Descent is the run's bitmap height minus its ascent. For example, with height 30
				// and ascent 24, a line whose current gap is 4 grows by 2 so that it reserves the
				// deepest descent.
				int descent = run.GetPadding() - run.GetTabStops();
				int extra = descent - (state.GetFirstLineIndent() - state.GetFirstOffset());
				if (extra > 0)
				{
					state.SetFirstLineIndent(state.GetFirstLineIndent() + extra);
				}
				// A positive vertical offset (a raised baseline) widens the line's left indent. A
				// negative offset widens its right indent. Both feed the line height below.
				if (run.GetOffsetX() > 0.0)
				{
					int indent = (int)Math.Round(-(state.GetFirstOffset() - run.GetOffsetX() + (double)descent - (double)run.GetPadding()));
					if (indent > 0 && state.GetLeftIndent() < indent)
					{
						state.SetLeftIndent(indent);
					}
				}
				else if (run.GetOffsetX() < 0.0)
				{
					int indent = (int)Math.Round(state.GetFirstOffset() + (double)descent - run.GetOffsetX() - (double)state.GetFirstLineIndent() + 1.0);
					if (indent > 0 && state.GetRightIndent() < indent)
					{
						state.SetRightIndent(indent);
					}
				}
			}
			if (lineRuns[lineRuns.Count - 1].GetText().Length == 0)
			{
				lineRuns.RemoveAt(lineRuns.Count - 1);
			}
			// Trailing whitespace glyphs of the last run are removed. Their widths are subtracted
			// from the line's used length and from the run's visible extent.
			int trailing = lineRuns[lineRuns.Count - 1].GetText().Length - lineRuns[lineRuns.Count - 1].GetText().TrimEnd(new char[0]).Length;
			if (trailing > 0)
			{
				TextRenderParams last = lineRuns[lineRuns.Count - 1];
				List<TextRunMetrics> glyphs = last.GetRuns();
				if (glyphs != null)
				{
					for (int l = 0; l < trailing; l++)
					{
						int index = glyphs.Count - 1;
						int glyphWidth = (int)glyphs[index].GetWidth();
						state.SetUsedLength(state.GetUsedLength() - glyphWidth);
						last.SetBaseline(last.GetBaseline() - (double)glyphWidth);
						glyphs.RemoveAt(index);
						if (maxWidth < state.GetUsedLength())
						{
							maxWidth = state.GetUsedLength();
						}
					}
					if (glyphs.Count == 0)
					{
						maxWidth -= Convert.ToInt32(last.GetLeftMargin());
					}
				}
			}
			// Line height is the base height plus the growth for raised and lowered baselines, and
			// the first offset moves down by the raised part.
			state.SetHangingIndent(state.GetFirstLineIndent() + state.GetLeftIndent() + state.GetRightIndent());
			state.SetFirstOffset(state.GetFirstOffset() + state.GetLeftIndent());
			if (j > 0)
			{
				TextLayoutState previousState = runCache.GetEntry(j - 1);
				// Each line's spacing is derived from its GetTabCount value minus the previous
				// line's descent and its own first offset. A negative running y adds to
				// leftOffset.
				state.SetSpacing(state.GetTabCount() - (previousState.GetHangingIndent() - previousState.GetFirstOffset()) - state.GetFirstOffset());
				if (y + (double)state.GetSpacing() < 0.0)
				{
					leftOffset += -((double)previousState.GetHangingIndent() + (double)state.GetSpacing());
				}
				y += (double)state.GetHangingIndent() + (double)state.GetSpacing();
				if (maxY < y)
				{
					maxY = y;
				}
			}
			else if (j == 0)
			{
				leftOffset = (double)state.GetLeftIndent();
				maxY = (double)state.GetHangingIndent();
				y = maxY;
			}
		}
		textSize = new Size(maxWidth, (int)Math.Round(maxY));
	}

	/// <summary>
	/// Removes cache entries from the end while all of their runs are blank or whitespace, stopping
	/// at the first line with content.
	/// </summary>
	private void RemoveTrailingEmptyLines()
	{
		int count = runCache.EntryCount();
		bool found = false;
		for (int i = count - 1; i >= 0; i--)
		{
			List<TextRenderParams> list = runCache.GetEntry(i).GetRuns();
			for (int j = list.Count - 1; j >= 0; j--)
			{
				if (!string.IsNullOrEmpty(list[j].GetText().Trim()))
				{
					found = true;
					break;
				}
			}
			if (found)
			{
				break;
			}
			runCache.RemoveEntry(i);
			count--;
		}
	}

	private void WrapLines(int startLine)
	{
		// Wrapping applies only when fitting to a non-empty box while the first style layer is not
		// visible.
		bool wrap = fitToBox && !boxSize.IsEmpty && !styleVisible;
		if (wrap)
		{
			int boxWidth = (int)Math.Round(boxSize.Width);
			int lineCount = runCache.EntryCount();
			for (int i = startLine; i < lineCount; i++)
			{
				TextLayoutState state = runCache.GetEntry(i);
				int used = state.GetUsedLength();
				List<TextRenderParams> list = state.GetRuns();
				if (used <= boxWidth)
				{
					continue;
				}
				int count = list.Count;
				double removed = 0.0;
				// Walks runs from the end and sums their bitmap widths, plus any negative left
				// margin, until the rest of the line fits. For example, a box of 100, used width
				// 130 and runs 40, 50, 40 stop at k=2 and move the last run.
				for (int k = count - 1; k >= 0; k--)
				{
					TextRenderParams run = list[k];
					removed += run.GetSpacing();
					if (run.GetLeftMargin() < 0.0)
					{
						removed -= run.GetLeftMargin();
					}
					if ((double)used - removed > (double)boxWidth)
					{
						continue;
					}
					// If only the first run would remain, nothing is moved and the line is left
					// wider than the box.
					if (k <= 0)
					{
						break;
					}
					if (i < lineCount - 1)
					{
						state = runCache.GetEntry(i + 1);
						for (; k < count; k++)
						{
							// Taking the last run and inserting it at index 0 of the next line
							// keeps the moved runs in their original order. Each moved run's line
							// index is raised by one.
							run = list[list.Count - 1];
							int maxLength = run.GetMaxLength();
							run.SetMaxLength(maxLength + 1);
							state.GetRuns().Insert(0, run);
							list.Remove(run);
						}
						state = runCache.GetEntry(i);
						// Both touched lines are reset and their runs re-added, so the cache
						// recomputes their used lengths.
						state.Reset();
						foreach (TextRenderParams item in list)
						{
							runCache.AddRun(item, false);
						}
						state = runCache.GetEntry(i + 1);
						list = state.GetRuns();
						state.Reset();
						foreach (TextRenderParams item2 in list)
						{
							runCache.AddRun(item2, false);
						}
					}
					else
					{
						int first = k;
						for (; k < count; k++)
						{
							// On the last line, runs are removed from index first onward and
							// re-added with the next line index.
							run = list[first];
							int maxLength = run.GetMaxLength();
							run.SetMaxLength(maxLength + 1);
							list.Remove(run);
							runCache.AddRun(run, false);
						}
						state.Reset();
						foreach (TextRenderParams item3 in list)
						{
							runCache.AddRun(item3, false);
						}
					}
					// Re-checks from this line on, because the receiving line may now overflow.
					// The recursive call re-reads EntryCount and so also sees lines added above.
					WrapLines(i);
					break;
				}
			}
		}
	}

	private RasterImage RenderImage()
	{
		MeasureLines(out var textSize, out var leftOffset, out var _);
		int width = Math.Max(textSize.Width, textLayer.Width);
		int height = textSize.Height;
		double y = 0.0;
		bool isEmpty = boxSize.IsEmpty;
		// When fitting to a non-empty box without read-layers options, the image width is the box
		// width instead of the wider of text and layer.
		if (!isEmpty && fitToBox && !readLayers)
		{
			width = (int)Math.Round(boxSize.Width);
		}
		if (width == 0 || height == 0)
		{
			return new CachedRasterImage(psdImage, width, height);
		}
		Rectangle imageBounds = new Rectangle(0, 0, width, height);
		int[] array = new int[width * height];
		int lineCount = runCache.EntryCount();
		SizeF layerSize = textLayer.GetBounds5();
		bool layerSizeEmpty = layerSize.IsEmpty;
		layerSize = textLayer.GetBounds5();
		float maxWidth = layerSize.Width;
		int widestLine = 0;
		for (int i = 0; i < lineCount; i++)
		{
			TextLayoutState state = runCache.GetEntry(i);
			int lineWidth = state.GetUsedLength();
			y += (double)state.GetSpacing();
			// With a visible style, the first line wider than the box ends drawing, and all
			// following lines are dropped.
			if (!isEmpty && styleVisible && lineWidth > boxSize.Width)
			{
				break;
			}
			int x = 0;
			Pair2<int[], Rectangle> line = ComposeLine(state);
			// A line wider than the layer is skipped when the layer has a size. Otherwise it
			// becomes the reference line for UpdateLayerBounds and raises the width limit.
			if (lineWidth > maxWidth)
			{
				if (!layerSizeEmpty)
				{
					y += (double)state.GetHangingIndent();
					continue;
				}
				widestLine = i;
				maxWidth = lineWidth;
			}
			StringAlignment alignment = state.GetAlignment();
			switch (alignment)
			{
			case StringAlignment.Center:
				// For example, an image width of 200 and a line width of 120 give x = 40 for
				// Center and x = 80 for Far. Near stays at 0.
				x = width - lineWidth;
				x /= 2;
				break;
			case StringAlignment.Far:
				x = width - lineWidth;
				break;
			}
			int top = (int)Math.Round(y);
			Rectangle lineBounds = new Rectangle(x, top, line.GetSecond().Width, line.GetSecond().Height);
			Rectangle visible = Rectangle.Intersect(imageBounds, lineBounds);
			BlendInto(ref array, imageBounds, line.GetFirst(), lineBounds, visible);
			y += (double)state.GetHangingIndent();
		}
		CachedRasterImage result = null;
		AffineMatrix4 matrix = new AffineMatrix4();
		matrix.SetMatrix(textLayer.GetTransformMatrix());
		// When the matrix is not identity, the composed pixels are stored as they are. Otherwise
		// they pass through TransformedArgbLoader with the layer's matrix, and the output takes
		// the loader's bounds.
		if (!matrix.IsIdentity())
		{
			result = new CachedRasterImage(psdImage, width, height);
			result.SaveArgb32Pixels(result.Bounds, array);
			UpdateLayerBounds(width, height, widestLine, array);
			return result;
		}
		ArgbPixelBuffer buffer = new ArgbPixelBuffer(new Rectangle(0, 0, width, height));
		buffer.SaveArgb32Pixels(buffer.Bounds, array);
		try
		{
			TransformedArgbLoader loader = new TransformedArgbLoader(textLayer.GetTransformMatrix(), width, height);
			PartialLoaderAdapter adapter = new PartialLoaderAdapter(buffer, loader);
			RectangleTiler.ProcessRegion(buffer.Bounds, adapter, null);
			PsdImage2 image = psdImage;
			Rectangle transformed = loader.Bounds();
			int transformedWidth = transformed.Width;
			transformed = loader.Bounds();
			result = new CachedRasterImage(image, transformedWidth, transformed.Height);
			transformed = loader.Bounds();
			int boundsWidth = transformed.Width;
			transformed = loader.Bounds();
			UpdateLayerBounds(boundsWidth, transformed.Height, widestLine, loader.Pixels());
			result.SaveArgb32Pixels(loader.Bounds(), loader.Pixels());
		}
		catch (Exception)
		{
			// A partly built result is disposed before the exception propagates.
			if (result != null)
			{
				result.Dispose();
			}
			throw;
		}
		return result;
	}

	private void WriteCmykChannels(int[] pixels)
	{
		if (rawDataSettings == null)
		{
			return;
		}
		PixelDataFormat pixelDataFormat = rawDataSettings.PixelDataFormat;
		byte[] array = new byte[pixels.Length * 4];
		Buffer.BlockCopy(pixels, 0, array, 0, array.Length);
		bool hasAlpha = textLayer.GetChannelCount() == 5;
		// Channels are rewritten only for CMYK or CMYKA formats. A five-channel layer is converted
		// with alpha.
		if (pixelDataFormat != PixelDataFormat.Cmyk && pixelDataFormat != PixelDataFormat.Cmyka)
		{
			return;
		}
		for (int i = 0; i < textLayer.GetChannelCount(); i++)
		{
			// Each channel's buffer is replaced with one byte per pixel before the per-pixel
			// conversion fills component k into channel k.
			textLayer.GetChannels()[i].abjt(new byte[pixels.Length]);
		}
		for (int j = 0; j < pixels.Length; j++)
		{
			byte[] components;
			if (hasAlpha)
			{
				components = ColorConverter.ArgbToAlphaCmyk(pixels[j]);
			}
			else
			{
				components = ColorConverter.ArgbToCmyk(pixels[j]);
			}
			for (int k = 0; k < textLayer.GetChannelCount(); k++)
			{
				textLayer.GetChannels()[k].abjs()[j] = components[k];
			}
		}
	}

	private void UpdateLayerBounds(int width, int height, int firstNonEmptyStringIndex, int[] pix)
	{
		// The left edge moves by half of the width change for Center and by all of it for Far,
		// taken from the alignment of the line picked in RenderImage. For example, a layer 200
		// wide becoming 160 under Center moves left by +20.
		StringAlignment alignment = runCache.GetEntry(firstNonEmptyStringIndex).GetAlignment();
		switch (alignment)
		{
		case StringAlignment.Center:
		{
			TextLayer layer = textLayer;
			layer.SetLeft(layer.GetLeft() + (textLayer.Width - width) / 2);
			break;
		}
		case StringAlignment.Far:
		{
			TextLayer layer = textLayer;
			layer.SetLeft(layer.GetLeft() + (textLayer.Width - width));
			break;
		}
		}
		Rectangle oldBounds = textLayer.Bounds;
		textLayer.SetRight(textLayer.GetLeft() + width);
		textLayer.SetBottom(textLayer.GetTop() + height);
		// Pixels and channels are rewritten only when the bounds actually changed. Layer image
		// data is reallocated and saved unless raw data is in use and available.
		if (!(textLayer.Bounds == oldBounds))
		{
			if (!textLayer.UseRawData || !textLayer.IsRawDataAvailable)
			{
				Rectangle area = new Rectangle(0, 0, width, height);
				textLayer.dmqx(new ImageDataDescriptor(width, height, textLayer.GetColorPalette(), textLayer.dobu()), default(Size?));
				textLayer.SaveArgb32Pixels(area, pix);
			}
			WriteCmykChannels(pix);
		}
	}

	private static Pair2<int[], Rectangle> ComposeLine(TextLayoutState state)
	{
		// The line bitmap is the line's used length wide and its computed height tall.
		Rectangle bounds = new Rectangle(0, 0, state.GetUsedLength(), state.GetHangingIndent());
		int[] array = new int[bounds.Height * bounds.Width];
		List<TextRenderParams> list = state.GetRuns();
		double x = 0.0;
		int firstOffset = state.GetFirstOffset();
		foreach (TextRenderParams item in list)
		{
			// Each run starts at the cursor plus its left margin, clamped to 0. Its top is the
			// baseline minus its ascent and vertical offset.
			Rectangle runBounds = new Rectangle(Convert.ToInt32(Math.Max(0.0, x + item.GetLeftMargin())), (int)Math.Round((double)firstOffset - item.GetTabStops() - item.GetOffsetX()), item.GetSpacing(), item.GetPadding());
			// The visible width is limited to the run's pixel extent, and the cursor then moves to
			// the right edge of what was drawn.
			Rectangle visible = Rectangle.Intersect(new Rectangle(runBounds.X, runBounds.Y, (int)Math.Round(Math.Min(item.GetBaseline(), (double)item.GetSpacing())), runBounds.Height), bounds);
			if (runBounds.dqvu)
			{
				BlendInto(ref array, bounds, item.GetTabArray(), runBounds, visible);
				x = visible.Right;
			}
		}
		// Empty leading rows and columns are cropped. An all-empty line crops to zero size,
		// because both scans return the full extent.
		int top = GetFirstNonEmptyRow(array, bounds);
		int left = GetFirstNonEmptyColumn(array, bounds);
		Rectangle crop = new Rectangle(left, top, bounds.Width - left, bounds.Height - top);
		array = PixelBlender2.CopySubRegion(array, bounds, crop);
		bounds.Width -= left;
		bounds.Height -= top;
		return new Pair2<int[], Rectangle>(array, bounds);
	}

	/// <summary>
	/// Blends source pixels into dest over infoRectangle, which must already be clipped to
	/// destRectangle. The source index is taken relative to srcBounds' origin, so the matching
	/// source pixels are read even when the clip trimmed its left or top edge.
	/// </summary>
	private static void BlendInto(ref int[] dest, Rectangle destRectangle, int[] srcPix, Rectangle srcBounds, Rectangle infoRectangle)
	{
		for (int i = infoRectangle.Left; i < infoRectangle.Right; i++)
		{
			for (int j = infoRectangle.Top; j < infoRectangle.Bottom; j++)
			{
				// The destination index ignores destRectangle's origin. Both callers pass
				// rectangles at (0,0), so infoRectangle coordinates index the destination array
				// directly.
				int index = i + j * destRectangle.Width;
				int index2 = i - srcBounds.X + (j - srcBounds.Y) * srcBounds.Width;
				dest[index] = ImageLoaders.BlendArgb32(dest[index], srcPix[index2], 1f);
			}
		}
	}

	/// <summary>
	/// Values between -0.17 and 0.83 map to 0. Negative values truncate and then subtract 1: -0.5
	/// gives -1 and -1.0 gives -2. Other values round half up: 0.9 gives 1 and 1.4 gives 1.
	/// </summary>
	private static int RoundOffset(double value)
	{
		if (value < 0.83 && value > -0.17)
		{
			return 0;
		}
		if (value < 0.0)
		{
			return (int)value - 1;
		}
		return (int)(value + 0.5);
	}

	/// <summary>
	/// Returns a glyph's pixels and placement rectangle. SplitRun passes CreateEmptyGlyph for
	/// measuring and a drawing lambda for the final bitmaps.
	/// </summary>
	private delegate Pair2<int[], Rectangle> GlyphRasterizer(string text, Font font, Color color, SizeF size);
}
