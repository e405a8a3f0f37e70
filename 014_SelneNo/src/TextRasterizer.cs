/*
 * Turns a text layer into an ARGB raster image and writes the result back into the layer's bounds
 * and pixels. Render stores the fit flag, PrepareLayout reads the layer's style sheet, and
 * BuildLines turns each text run into TextLabel parts. Each part is wrapped and given its own
 * rendered pixel buffer before it is stored in lineCache. RenderImage then measures and optionally
 * rewraps those lines, composites them line by line with alignment, and applies the layer
 * transform when present. The fields lineCache, frameSize, fitToFrame, hasShadow and layoutHelper
 * carry state between these steps, so PrepareLayout must run before RenderImage.
 */
using System;
using System.Collections.Generic;
using SelneNo;
using SelneNo.Extensions;

/// <summary>
/// Creates an image of text content in specified size
/// </summary>
[Tag]
internal sealed class TextRasterizer
{
    #region Private Fields

    /// <summary>
    /// Source layer. Its bounds, transform, text data and resource processor are read throughout,
    /// and UpdateLayerBounds rewrites its position and pixels.
    /// </summary>
    private readonly TextLayer layer;
    /// <summary>
    /// The layer's container cast to PsdImage. The constructor dereferences it, so the container
    /// must be a PsdImage.
    /// </summary>
    private readonly PsdImage image;
    /// <summary>
    /// Laid-out lines (StringLayout entries) filled by BuildLines, reshaped by WrapLines and
    /// ComputeLayoutSize, and read by RenderImage.
    /// </summary>
    private readonly TextLineCache lineCache;
    private readonly List<TextLabel> labels = new List<TextLabel>();
    /// <summary>
    /// Starts as the layer bounds size. PrepareLayout replaces it with the style sheet frame bounds
    /// at the transform's scale, and it sets the wrap width and can set the output width.
    /// </summary>
    private SizeF frameSize;
    /// <summary>
    /// Defaults to true and is overwritten from the first character format when a LayerEventHandler
    /// exists. While true, WrapLines does nothing and RenderImage stops at the first line wider
    /// than the frame.
    /// </summary>
    private bool hasShadow = true;
    /// <summary>
    /// Set by Render and forced to true in PrepareLayout when IsTextChanged reports a difference.
    /// WrapLines and RenderImage both read it.
    /// </summary>
    private bool fitToFrame;
    /// <summary>
    /// When true, RenderImage keeps the measured width instead of switching to the frame width.
    /// </summary>
    private bool useFallbackDecoder;
    /// <summary>
    /// Only the second constructor sets this. While it is null, WriteRawChannels writes nothing.
    /// </summary>
    private RawDataSettings rawDataSettings;
    /// <summary>
    /// Holds the four style-sheet values stored by PrepareLayout, which CreateFont reads back when
    /// it sizes and shifts superscript and subscript runs.
    /// </summary>
    private TextLayoutHelper2 layoutHelper = new TextLayoutHelper2();

    #endregion

    #region Private Constructors

    internal TextRasterizer(TextLayer layer)
    {
        this.layer = layer;
        // Must be set before GetTextBounds below, because that method sizes the text area from
        // frameSize.
        frameSize = layer.GetBounds().Size;
        image = layer.Container as PsdImage;
        // Only true when the layer-and-mask info source is a TextFormatSource and that source
        // reports the flag as set.
        useFallbackDecoder = image.GetLayerAndMaskInfo().blmm() != null && image.GetLayerAndMaskInfo().blmm() as TextFormatSource != null && ((TextFormatSource)image.GetLayerAndMaskInfo()
            .blmm()).GetUseFallbackDecoder();
        // The cache width is the text bounds width, which is the frame width when a handler exists
        // and the layer width otherwise.
        int width = GetTextBounds().Width;
        lineCache = new TextLineCache(width);
    }

    internal TextRasterizer(TextLayer layer, RawDataSettings rawDataSettings)
        : this(layer)
    {
        this.rawDataSettings = rawDataSettings;
        frameSize = layer.GetBounds().Size;
    }

    #endregion

    #region Internal Fields

    internal static readonly int TransparentArgb = Color.Transparent.ToArgb();

    #endregion

    #region Private Fields

    /// <summary>
    /// Fill used to clear each glyph canvas in RenderGlyph before the glyph is drawn.
    /// </summary>
    private static readonly Color TransparentColor = Color.Transparent;

    #endregion

    #region Internal Properties

    /// <summary>
    /// Returns the live cache, so callers see the wrapping and trimming that Render applied. It is
    /// only filled after Render has run.
    /// </summary>
    internal TextLineCache GetLayout()
    {
        return lineCache;
    }

    #endregion

    #region Internal Methods

    /// <summary>
    /// fitToFrame is stored before PrepareLayout because PrepareLayout may force it to true, and
    /// WrapLines reads it later inside RenderImage.
    /// </summary>
    internal RasterImage Render(bool fitToFrame)
    {
        this.fitToFrame = fitToFrame;
        PrepareLayout();
        return RenderImage();
    }

    #endregion

    #region Private Methods

    /// <summary>
    /// Collapses runs of consecutive paragraphs whose character formats compare equal with ==,
    /// summing their lengths so formats[i] and lengths[i] stay parallel. Example: lengths [3,4,5]
    /// with formats A,A,B. At index 1, A equals A, so lengths become [7,5] and merged is 1. At
    /// index 2, B replaces A. After the loop B is appended, giving formats [A,B] and lengths [7,5].
    /// </summary>
    private void MergeParagraphFormats(TextSettingsReader reader, out List<TextFormat> formats, out List<int> lengths)
    {
        lengths = reader.GetParagraphIndexes();
        int count = lengths.Count;
        TextFormat current = reader.ReadCharacterFormat(0);
        if (count == 1)
        {
            formats = new List<TextFormat>{current};
            return;
        }

        formats = new List<TextFormat>();
        TextFormat next = null;
        int index = 1;
        int merged = 0;
        bool isMerged = false;
        do
        {
            next = reader.ReadCharacterFormat(index);
            if (!isMerged)
            {
                formats.Add(current);
            }

            if (next == current)
            {
                // Subtracting merged maps the original paragraph index onto its position in the
                // already shortened list.
                lengths[index - 1 - merged] += lengths[index - merged];
                lengths.RemoveAt(index - merged);
                merged++;
                isMerged = true;
            }
            else
            {
                isMerged = false;
                current = next;
            }
            index++;
        }
        while (index < count);

        // The last format read is only appended when it did not merge into the previous one. A
        // merged format is already represented by the entry added earlier.
        if (!isMerged)
        {
            formats.Add(next);
        }
    }

    /// <summary>
    /// Without a LayerEventHandler the constructor's frame size and shadow default stay in place
    /// and no lines are built, so lineCache stays empty.
    /// </summary>
    private void PrepareLayout()
    {
        LayerEventHandler handler = layer.GetResourceProcessor() as LayerEventHandler;
        if (handler != null)
        {
            hasShadow = handler.GetStyleSheet().ReadCharacterFormat(0).GetHasShadow();
            float scale = TextLayoutHelper2.GetScaleFromMatrix(layer.GetTransform());
            frameSize = handler.GetStyleSheet().GetFrameBounds(scale).Size;
        }

        if (handler == null)
        {
            return;
        }

        TextSettingsReader settings = handler.GetStyleSheet();
        // These values are only stored here. CreateFont reads them back through layoutHelper's
        // getters for superscript and subscript runs.
        layoutHelper.SetBoldWidth((float)settings.GetLeftMargin());
        layoutHelper.SetBoldHeight((float)settings.GetRightMargin());
        layoutHelper.SetSpacingX((float)settings.GetTopMargin());
        layoutHelper.SetSmallCapsScale((float)settings.GetLineSpacing());
        settings.GetName();
        // A text mismatch forces rewrapping to the frame, because the stored line breaks may no
        // longer match the text.
        if (IsTextChanged(handler, out var _))
        {
            fitToFrame = true;
        }

        BuildLines();
    }

    /// <summary>
    /// Normalizes the style sheet text and layer.Text in the same way: it replaces the second trim
    /// char with the first and strips two fixed strings, then compares the results. If they are
    /// equal, it still reports a change when the style sheet text length differs from the summed
    /// paragraph lengths. Merging keeps that sum, so only the total matters. Example: text of
    /// length 5 with lengths summing to 6 counts as changed. isComplete is true when nothing
    /// changed or the paragraph total covers layer.Text.
    /// </summary>
    private bool IsTextChanged(LayerEventHandler handler, out bool isComplete)
    {
        TextSettingsReader settings = handler.GetStyleSheet();
        string text = settings.GetName();
        bool changed = text.Replace(TextLayoutHelper2.GetTrimChars()[1], TextLayoutHelper2.GetTrimChars()[0]).Replace(StringDecoder.DecodeString(312691213), string.Empty)
            .Replace(StringDecoder.DecodeString(312671224), string.Empty) != layer.Text.Replace(TextLayoutHelper2.GetTrimChars()[1], TextLayoutHelper2.GetTrimChars()[0]).Replace(StringDecoder.DecodeString(312691213), string.Empty)
            .Replace(StringDecoder.DecodeString(312671224), string.Empty);
        int totalLength = 0;
        MergeParagraphFormats(settings, out var _, out var lengths);
        foreach (int length in lengths)
        {
            totalLength += length;
        }

        if (!changed)
        {
            changed = text.Length != totalLength;
        }

        isComplete = !changed || totalLength >= layer.Text.Length;
        return changed;
    }

    /// <summary>
    /// Scales the font through the layer helper. If the result does not have a non-default name and
    /// the image offers a replacement family, that family is applied. An empty replacement name
    /// leaves the font unchanged.
    /// </summary>
    private Font ScaleFont(Font baseFont, float scale)
    {
        Font font = TextLayer.CreateScaledFont(baseFont, baseFont.Size, scale, new CurveFactory(image.cwer));
        string replacementName = GetReplacementFontName();
        if (!TextLayer.HasNonDefaultName(font, new CurveFactory(image.cwer)) && !string.IsNullOrEmpty(replacementName))
        {
            font = TextLayer.WithFamilyName(font, replacementName);
        }

        return font;
    }

    /// <summary>
    /// Skips leading runs that are blank once trim chars are removed. A run then starts a new line
    /// when the previous run ended with the first trim char. Blank runs become empty lines styled
    /// like the previous run. Text runs may wrap, and lineIndex advances by their extra line count
    /// so the next run continues on the last wrapped line.
    /// </summary>
    private void BuildLines()
    {
        ITextRun[] items = layer.GetTextData().Items;
        if (items.Length == 0)
        {
            return;
        }

        // The cast is not checked because BuildLines is only reached from PrepareLayout after a
        // LayerEventHandler was found.
        RunLengthIndex runIndex = new RunLengthIndex((layer.GetResourceProcessor() as LayerEventHandler).GetStyleSheet());
        int first;
        for (first = 0; first < items.Length && string.IsNullOrEmpty(items[first].Text.Replace(TextLayoutHelper2.GetTrimChars()[1], TextLayoutHelper2.GetTrimChars()[0])
                        .Trim(TextLayoutHelper2.GetTrimChars()));
             first++)
        {
        }

        int lineIndex = 0;
        ITextRun previous = null;
        for (int j = first; j < items.Length; j++)
        {
            ITextRun current = items[j];
            string text = current.Text.Replace(TextLayoutHelper2.GetTrimChars()[1], TextLayoutHelper2.GetTrimChars()[0]);
            if (previous != null && previous.Text.Replace(TextLayoutHelper2.GetTrimChars()[1], TextLayoutHelper2.GetTrimChars()[0]).EndsWith(TextLayoutHelper2.GetTrimChars()[0].ToString()))
            {
                lineIndex++;
            }

            // previous is never null here. The loop above makes items[first] non-blank under this
            // same test, so the first iteration goes to the text branch.
            if (string.IsNullOrEmpty(text.Trim(TextLayoutHelper2.GetTrimChars())))
            {
                AddEmptyLine(previous, lineIndex);
            }
            else if (!string.IsNullOrEmpty(text.TrimEnd(TextLayoutHelper2.GetTrimChars())))
            {
                int lineCount = AddTextRun(current, lineIndex, runIndex);
                // A run spanning 3 lines adds 2, so the following run starts on its last line.
                lineIndex += lineCount - 1;
            }

            previous = current;
        }
    }

    /// <summary>
    /// Looks up font info by the run's font name, or builds one with that name as the family. It
    /// creates a pixel-unit font, scales it, and computes the baseline shift as BaselineShift ×
    /// scale (2 × 1.5 gives 3.0). Superscript raises the shift and subscript lowers it, each
    /// resizing by a factor stored in layoutHelper.
    /// </summary>
    private Font CreateFont(ITextRun run, float scale, out double baselineShift)
    {
        FontInfo fontInfo = FontCacheManager.FindAdobeFont(run.Style.FontName);
        if (fontInfo == null)
        {
            fontInfo = new FontInfo();
            fontInfo.FamilyName = run.Style.FontName;
        }
        FontStyle fontStyle = fontInfo.Style;
        fontInfo.Style = fontStyle | (run.Style.FauxBold ? FontStyle.Bold : fontInfo.Style);
        FontStyle fontStyle2 = fontInfo.Style;
        fontInfo.Style = fontStyle2 | (run.Style.FauxItalic ? FontStyle.Italic : fontInfo.Style);
        FontStyle fontStyle3 = fontInfo.Style;
        fontInfo.Style = fontStyle3 | (run.Style.Underline ? FontStyle.Underline : fontInfo.Style);
        FontStyle fontStyle4 = fontInfo.Style;
        fontInfo.Style = fontStyle4 | (run.Style.Strikethrough ? FontStyle.Strikeout : fontInfo.Style);
        // The family name is preferred, and the PostScript name is used only when the family is
        // null.
        Font font = new Font(fontInfo.FamilyName ?? fontInfo.PostScriptName, (float)run.Style.FontSize, fontInfo.Style, GraphicsUnit.Pixel);
        Font scaledFont = ScaleFont(font, scale);
        baselineShift = run.Style.BaselineShift * (double)scale;
        if (run.Style.FontBaseline == BaselineMode.Superscript)
        {
            baselineShift += (double)scaledFont.Size * layoutHelper.GetBoldHeight();
            scaledFont = new Font(scaledFont.Name, scaledFont.Size * layoutHelper.GetBoldWidth(), scaledFont.Style, scaledFont.Unit);
        }
        else if (run.Style.FontBaseline == BaselineMode.Subscript)
        {
            baselineShift -= (double)scaledFont.Size * layoutHelper.GetSpacingY();
            scaledFont = new Font(scaledFont.Name, scaledFont.Size * layoutHelper.GetSpacingX(), scaledFont.Style, scaledFont.Unit);
        }

        LayerEventHandler handler = (LayerEventHandler)layer.GetResourceProcessor();
        // When the text differs from the style sheet and the handler reports an updated font size,
        // the resource processor's font size replaces the computed size. The run's style sizing is
        // dropped in that case.
        if (IsTextChanged(handler, out var _) && handler.IsFontSizeUpdated)
        {
            scaledFont = new Font(scaledFont.Name, layer.GetResourceProcessor().Font.Size, scaledFont.Style, scaledFont.Unit);
        }

        return scaledFont;
    }

    /// <summary>
    /// Returns an empty string when there is no image, which ScaleFont treats as having no
    /// replacement.
    /// </summary>
    private string GetReplacementFontName()
    {
        if (image != null)
        {
            return image.GetDefaultReplacementFont();
        }

        return string.Empty;
    }

    /// <summary>
    /// Builds a placeholder label so that an empty line still has height. Its pixel buffer is one
    /// column wide and as tall as the font, all zero pixels, with the ascent as its buffer size.
    /// Kerning and tracking are font size × value / 1000, rounded. For example, size 20 and kerning
    /// 50 gives 1.
    /// </summary>
    private void AddEmptyLine(ITextRun run, int lineIndex)
    {
        float fontPixelHeightResolution = TextLayoutHelper2.GetScaleFromMatrix(layer.GetTransform());
        Font font = CreateFont(run, fontPixelHeightResolution, out var autoLeading);
        int kerning = Convert.ToInt32((double)font.Size * run.Style.Kerning / 1000.0);
        double tracking = Convert.ToInt32((double)font.Size * run.Style.Tracking / 1000.0);
        int lineSpacing = (int)(run.Style.Leading * fontPixelHeightResolution);
        float paragraphLeading = (float)run.Paragraph.AutoLeading;
        StringAlignment textAlign = TextLayoutHelper2.ToAlignment(run.Paragraph.Justification);
        TextLabel label = new TextLabel(StringDecoder.DecodeString(312691213), lineIndex, font, run.Style.FillColor, kerning, tracking,
            run.Style.AutoLeading ? LeadingMode.Auto : LeadingMode.Manual, lineSpacing, paragraphLeading, autoLeading, textAlign);
        label.SetBufferSize(Convert.ToInt32(FontExtensions.GetAscentHeight(font)));
        Size size = new Size(1, Convert.ToInt32(FontExtensions.GetFontHeight(font)));
        label.SetDashPattern(new int[size.Width * size.Height]);
        label.SetMaxRows(size.Width);
        label.SetRowCount(size.Height);
        // Added with the second argument true, unlike the text labels, which AddLabel and
        // WrapLines add with false.
        lineCache.AddRun(label, true);
    }

    /// <summary>
    /// Trims trailing trim chars, then SplitByCase splits the text by the run's caps setting into
    /// font and text parts. Each part is placed on the line where the previous part ended:
    /// lineCount rises by the number of lines AddLabel used, minus one. Example: a first part
    /// wrapping into 3 lines puts the second part at lineIndex + 2. The method returns the total
    /// lines spanned.
    /// </summary>
    private int AddTextRun(ITextRun run, int lineIndex, RunLengthIndex runIndex)
    {
        string text = run.Text.Replace(TextLayoutHelper2.GetTrimChars()[1], TextLayoutHelper2.GetTrimChars()[0]).TrimEnd(TextLayoutHelper2.GetTrimChars());
        int lineCount = 1;
        float fontPixelHeightResolution = TextLayoutHelper2.GetScaleFromMatrix(layer.GetTransform());
        int lineSpacing = (int)(run.Style.Leading * fontPixelHeightResolution);
        float paragraphLeading = (float)run.Paragraph.AutoLeading;
        Font font = CreateFont(run, fontPixelHeightResolution, out var autoLeading);
        Pair<Font, string>[] parts = layoutHelper.SplitByCase(run.Style.FontCaps, font, text);
        foreach (Pair<Font, string> part in parts)
        {
            int kerning = Convert.ToInt32((double)part.First().Size * run.Style.Kerning / 1000.0);
            double tracking = Math.Round((double)part.First().Size * run.Style.Tracking / 1000.0);
            StringAlignment textAlign = TextLayoutHelper2.ToAlignment(run.Paragraph.Justification);
            text = part.Second();
            TextLabel label = new TextLabel(text, lineIndex + lineCount - 1, part.First(), run.Style.FillColor, kerning, tracking,
                run.Style.AutoLeading ? LeadingMode.Auto : LeadingMode.Manual, lineSpacing, paragraphLeading, autoLeading, textAlign);
            lineCount += AddLabel(label, runIndex) - 1;
        }

        return lineCount;
    }

    /// <summary>
    /// Finds where on the current line the label can start, splits it into wrapped parts, and
    /// stores each part in the cache. It returns the number of parts, which callers use as the
    /// number of lines occupied.
    /// </summary>
    private int AddLabel(TextLabel label, RunLengthIndex runIndex)
    {
        Rectangle area = GetAvailableArea(label);
        List<TextLabel> list = SplitLabel(label, runIndex, area);
        for (int i = 0; i < list.Count; i++)
        {
            TextLabel part = list[i];
            lineCache.AddRun(part, false);
        }

        return list.Count;
    }

    /// <summary>
    /// Without a handler, this is the layer rectangle. Otherwise the size is the rounded frame
    /// size, and left is the smallest column start implied by each paragraph's alignment. Example:
    /// layer left 10, width 100, frame 60 gives 10 for near, 50 for far and 30 for center. With
    /// zero columns, left stays int.MaxValue, and the shown callers read only Width and Size.
    /// </summary>
    private Rectangle GetTextBounds()
    {
        int left = int.MaxValue;
        LayerEventHandler handler = layer.GetResourceProcessor() as LayerEventHandler;
        if (handler == null)
        {
            return new Rectangle(layer.GetLeft(), layer.GetTop(), layer.Width, layer.Height);
        }

        TextSettingsReader settings = handler.GetStyleSheet();
        int columnCount = settings.GetColumnCount();
        for (int i = 0; i < columnCount; i++)
        {
            StringAlignment stringAlignment = TextLayoutHelper2.ToAlignment(settings.ReadParagraphFormat(i).Justification);
            if (stringAlignment == StringAlignment.Near)
            {
                left = Math.Min(left, layer.GetLeft());
                continue;
            }

            if (stringAlignment == StringAlignment.Far)
            {
                left = Math.Min(left, (int)Math.Round((double)(layer.GetLeft() + (layer.Width - frameSize.Width))));
                continue;
            }

            if (stringAlignment == StringAlignment.Center)
            {
                left = Math.Min(left, (int)Math.Round((double)(layer.GetLeft() + (layer.Width - frameSize.Width) / 2f)));
            }
        }

        return new Rectangle(left, layer.GetTop(), (int)Math.Round((double)frameSize.Width),
            (int)Math.Round((double)frameSize.Height));
    }

    /// <summary>
    /// When the label belongs to the cache's last line or an earlier one, its area starts after
    /// that line's margin plus the last token's line spacing, using the line's usable length.
    /// Example: margin 120 with spacing 2 starts at 122. Otherwise it starts at 0 with the full
    /// text width. SplitLabel only uses Left.
    /// </summary>
    private Rectangle GetAvailableArea(TextLabel label)
    {
        int entryCount = lineCache.GetEntryCount();
        int width = GetTextBounds().Width;
        Rectangle rectangle;
        if (entryCount > 0)
        {
            StringLayout line = lineCache.GetEntry(entryCount - 1);
            List<TextLabel> list = line.GetTokens();
            TextLabel last = list[list.Count - 1];
            rectangle = ((entryCount - 1 >= label.GetIndex())
                ? new Rectangle((int)(line.GetMargin() + last.GetLineSpacing()), 0, line.GetUsableLength(), 1)
                : new Rectangle(0, 0, width, 1));
        }
        else
        {
            rectangle = new Rectangle(0, 0, width, 1);
        }

        return rectangle;
    }

    /// <summary>
    /// Lays out one LineLayout per character using the given rasterizer. It tracks the largest top,
    /// the tallest glyph and the pen extent, where each glyph advances by the larger of its rounded
    /// and total widths. Example: advances 5, 6, 4 give a width of 15. OffsetX becomes the first
    /// glyph's spacing and OffsetY the final pen position. The returned rectangle is the text's
    /// combined box.
    /// </summary>
    private Pair<List<LineLayout>, Rectangle> MeasureGlyphs(TextLabel label, float italicScale, int italicAdjustment, GlyphRasterizer rasterizer)
    {
        string text = label.GetText();
        List<LineLayout> list = new List<LineLayout>();
        LineLayout previous = null;
        int top = 0;
        int height = 0;
        int length = text.Length;
        double position = 0.0;
        double maxExtent = 0.0;
        double minExtent = 0.0;
        for (int j = 0; j < length; j++)
        {
            LineLayout glyph = CreateGlyphLayout(j, label, rasterizer);
            Rectangle rectangle = glyph.GetBounds();
            if (rectangle.Top != -1)
            {
                int currentTop = top;
                rectangle = glyph.GetBounds();
                top = Math.Max(currentTop, rectangle.Top);
            }

            int currentHeight = height;
            rectangle = glyph.GetBounds();
            if (currentHeight < rectangle.Height)
            {
                rectangle = glyph.GetBounds();
                height = rectangle.Height;
            }

            // For italic scale above 1, each later glyph is pulled left by the previous glyph's
            // width × (scale − 1). Example: width 10 at scale 1.2 reduces spacing by 2.
            if (previous != null && (italicScale > 1f))
            {
                LineLayout adjusted = glyph;
                double spacing = glyph.GetSpacing();
                rectangle = previous.GetBounds();
                adjusted.SetSpacing(spacing - (int)(rectangle.Width * (italicScale - 1f)));
            }
            else if (previous == null && italicAdjustment != 0)
            {
                if (italicScale > 1f)
                {
                    rectangle = glyph.GetBounds();
                    int shift = -(int)(rectangle.Width * (italicScale - 1f));
                    // Clamps the first glyph's adjustment to the more negative value. Example:
                    // width 10 at scale 1.2 gives −2, which replaces an adjustment of −1. The
                    // parameter is a local copy, so only this call sees the change.
                    if (shift < italicAdjustment)
                    {
                        italicAdjustment = shift;
                    }
                }
                glyph.SetSpacing(glyph.GetSpacing() + (double)italicAdjustment);
            }

            if (j == 0)
            {
                label.SetOffsetX(glyph.GetSpacing());
                position = Math.Max((double)glyph.GetRoundedWidth(), glyph.GetTotalWidth());
                maxExtent = Math.Max((double)glyph.GetRoundedWidth(), glyph.GetTotalWidth());
                minExtent = 0.0;
            }
            else
            {
                position += Math.Max((double)glyph.GetRoundedWidth(), glyph.GetTotalWidth());
                if (maxExtent < position)
                {
                    maxExtent = position;
                }

                double start = position - Math.Max((double)glyph.GetRoundedWidth(), glyph.GetTotalWidth());
                if (start < minExtent)
                {
                    minExtent = start;
                }
            }

            list.Add(glyph);
            previous = glyph;
        }

        int width = (int)Math.Round(maxExtent - minExtent);
        label.SetOffsetY(position);
        return new Pair<List<LineLayout>, Rectangle>(list,
            new Rectangle((int)minExtent, top, width, height));
    }

    /// <summary>
    /// Makes two passes. The first measures with CreateEmptyGlyph's zero buffers to get widths, and
    /// TextLayout wraps non-blank text within the text bounds starting at area.Left. Blank text
    /// stays one line. Each wrapped line becomes a new label on line label.GetIndex() + j. The
    /// second pass rasterizes it with RenderGlyph and composites the glyphs into one buffer one
    /// pixel wider than the measured width.
    /// </summary>
    private List<TextLabel> SplitLabel(TextLabel label, RunLengthIndex runIndex, Rectangle area)
    {
        float italicScale = TextLayoutHelper2.GetItalicScale(label);
        int italicAdjustment = lineCache.GetItalicAdjustment(label);
        Pair<List<LineLayout>, Rectangle> measured = MeasureGlyphs(label, italicScale, italicAdjustment, CreateEmptyGlyph);
        List<List<LineLayout>> list;
        if (!string.IsNullOrEmpty(label.GetText().Trim()))
        {
            TextLayout textLayout = new TextLayout(measured.First(), runIndex, 0);
            Rectangle rectangle = GetTextBounds();
            list = textLayout.WrapLines(rectangle.Size, area.Left);
        }
        else
        {
            list = new List<List<LineLayout>>();
            list.Add(measured.First());
        }

        int offset = 0;
        int ascent = Convert.ToInt32(FontExtensions.GetAscentHeight(label.GetFont()));
        List<TextLabel> result = new List<TextLabel>();
        for (int j = 0; j < list.Count; j++)
        {
            string text = label.GetText().Substring(offset, list[j].Count);
            // Continuation lines that start at column 0 lose their leading whitespace unless they
            // are all whitespace. offset still advances by the full glyph count, so the skipped
            // spaces are consumed. Example: " abc" with count 4 becomes "abc" and offset grows by
            // 4.
            if (j > 0 && text != text.TrimStart() && area.Left == 0 && text.TrimStart().Length > 0)
            {
                int skipped = text.Length - text.TrimStart().Length;
                text = label.GetText().Substring(offset + skipped, list[j].Count - skipped);
            }

            string partText = text;
            TextLabel part = new TextLabel(label, label.GetIndex() + j, partText);
            offset += list[j].Count;
            result.Add(part);
            // Empty parts are kept in the result so the line count stays right, but they get no
            // pixel buffer or size.
            if (string.IsNullOrEmpty(partText))
            {
                continue;
            }

            measured = MeasureGlyphs(part, italicScale, italicAdjustment, RenderGlyph);
            part.SetRuns(measured.First());
            Rectangle partArea = new Rectangle(0, 0, measured.Second().Width + 1, measured.Second().Height);
            int[] pixels = new int[partArea.Height * partArea.Width];
            double left = measured.Second().Left;
            double weight = 0.0;
            for (int k = 0; k < measured.First().Count; k++)
            {
                LineLayout glyph = measured.First()[k];
                if (glyph.GetIndentWidth() > 0.0)
                {
                    left += glyph.GetIndentWidth();
                }

                if (k > 0)
                {
                    // Each later glyph adds its spacing and its bounds X before it is drawn. After
                    // drawing, the advance is added and the bounds X removed, so X shifts only the
                    // glyph's own placement.
                    left = left + (glyph.GetSpacing() + glyph.GetBounds().X);
                }

                Rectangle glyphArea = new Rectangle((int)left, glyph.GetBounds().Top, glyph.GetBounds().Width,
                    Math.Min(partArea.Height, glyph.GetBounds().Height));
                PixelCompositor.BlendPixels(pixels, partArea, glyph.GetLineBreaks(), glyphArea, BlendModeKind.Normal, 255);
                // Weight records the furthest right edge reached by any glyph. RenderLine uses it
                // to clip the part's drawn width.
                weight = Math.Max(left + Math.Max((int)glyph.GetSize().Width, glyph.GetBounds().Width), weight);
                left += glyph.GetSize().Width;
                left -= glyph.GetBounds().X;
            }

            part.SetBufferSize(ascent);
            part.SetDashPattern(pixels);
            part.SetMaxRows(partArea.Width);
            part.SetRowCount(partArea.Height);
            part.SetWeight(weight);
        }

        return result;
    }

    /// <summary>
    /// Scans rows top-down and returns the first row holding a nonzero pixel, or area.Height when
    /// every pixel is zero.
    /// </summary>
    private static int FindFirstNonEmptyRow(int[] pixels, Rectangle area)
    {
        for (int i = 0; i < area.Height; i++)
        {
            for (int j = 0; j < area.Width; j++)
            {
                if (pixels[j + i * area.Width] != 0)
                {
                    return i;
                }
            }
        }

        return area.Height;
    }

    /// <summary>
    /// Scans columns left to right and returns the first column with a nonzero pixel, or area.Width
    /// when all are zero. In RenderLine this makes an empty line trim to zero width.
    /// </summary>
    private static int FindFirstNonEmptyColumn(int[] pixels, Rectangle area)
    {
        for (int i = 0; i < area.Width; i++)
        {
            for (int j = 0; j < area.Height; j++)
            {
                if (pixels[i + j * area.Width] != 0)
                {
                    return i;
                }
            }
        }

        return area.Width;
    }

    /// <summary>
    /// Measures one character of the label, using a fixed substitute string to measure one
    /// particular character, and rasterizes it through the supplied delegate. Spacing is the
    /// label's wrap width plus its line spacing for every character after the first. The fraction
    /// keeps the sub-pixel part of the width, so 7.4 gives 0.4.
    /// </summary>
    private LineLayout CreateGlyphLayout(int index, TextLabel label, GlyphRasterizer rasterizer)
    {
        string text = label.GetText()[index].ToString();
        Font font = label.GetFont();
        SizeF sizeF = (text == StringDecoder.DecodeString(312691227))
            ? SelneNo.Graphics.cwdg(font, StringDecoder.DecodeString(312875573))
            : SelneNo.Graphics.cwdg(font, text);
        Pair<int[], Rectangle> glyph = rasterizer(text, font, label.GetColor(), sizeF);
        double lineSpacing = label.GetLineSpacing();
        int wrapWidth = label.GetWrapWidth();
        bool notFirst = index > 0;
        double spacing = (double)wrapWidth + (notFirst ? lineSpacing : 0.0);
        float fraction = sizeF.Width - (int)sizeF.Width;
        return new LineLayout(text, glyph.First(), glyph.Second(), spacing, (spacing >= 0.0) ? 0.0 : spacing, label.GetBaseline(), sizeF, fraction);
    }

    /// <summary>
    /// A measured size below one pixel in either direction returns an empty buffer. Otherwise the
    /// glyph is drawn on a transparent canvas two pixels wider than its rounded box, offset by
    /// −left + 1 so its ink starts at column 1. The returned rectangle is moved back to X = left so
    /// callers keep the glyph's true horizontal offset. The canvas is disposed even when drawing
    /// throws.
    /// </summary>
    private Pair<int[], Rectangle> RenderGlyph(string text, Font font, Color color, SizeF size)
    {
        Pair<int[], Rectangle> result;
        if ((int)size.Width <= 0 || (int)size.Height <= 0)
        {
            result = new Pair<int[], Rectangle>(new int[0], new Rectangle(0, 0, (int)size.Width, (int)size.Height));
        }
        else
        {
            RectangleF rectangleF = SelneNo.Graphics.cwdf(font, text, new CurveFactory(image.cwer));
            int left = RoundCoordinate(rectangleF.X);
            CachedRasterImage2 canvas = new CachedRasterImage2(image, RoundCoordinate((float)rectangleF.Width) + 2, (int)rectangleF.Bottom + 1);
            Rectangle rectangle;
            try
            {
                SelneNo.Graphics graphics = new SelneNo.Graphics(canvas);
                graphics.Clear(TransparentColor);
                graphics.cwdh(text, font, new SelneNo.Brushes.SolidBrush(color), -left + 1, 0f);
                if (text == StringDecoder.DecodeString(312691584))
                {
                    rectangle = new Rectangle(left, 0, (int)size.Width, (int)size.Height);
                }
                else
                {
                    // Example: left 2 gives shift 2, so the read starts at X −1 with width
                    // canvas.Width + 1. Left −1 gives shift 0, so the read starts at X 1 with
                    // width canvas.Width − 1.
                    int shift = (left < 0) ? 0 : left;
                    rectangle = new Rectangle(-shift + 1, 0, canvas.Width + shift - 1, canvas.Bounds.Bottom);
                }

                int[] item = canvas.LoadArgb32Pixels(rectangle);
                rectangle = new Rectangle(left, 0, rectangle.Width, rectangle.Bottom);
                result = new Pair<int[], Rectangle>(item, rectangle);
            }
            finally
            {
                ((IDisposable)canvas).Dispose();
            }
        }

        return result;
    }

    /// <summary>
    /// Returns a zero-filled buffer sized from the measured size, truncated to whole pixels.
    /// SplitLabel uses it for the width-only first measuring pass, so no glyph is actually drawn.
    /// </summary>
    private Pair<int[], Rectangle> CreateEmptyGlyph(string text, Font font, Color color, SizeF size)
    {
        return new Pair<int[], Rectangle>(new int[(int)(size.Width * size.Height)],
            new Rectangle(0, 0, (int)size.Width, (int)size.Height));
    }

    /// <summary>
    /// Trims trailing empty lines and rewraps if required, then walks each line. Each line's end,
    /// offset and start grow to fit token descents and baseline shifts. The last empty token is
    /// dropped, trailing spaces are removed from the width, and the line's height (marker) and gap
    /// to the previous line are set. The returned size is the widest line margin by the largest
    /// accumulated vertical position.
    /// </summary>
    private void ComputeLayoutSize(out Size size, out double topOffset, out double labelsHeight)
    {
        topOffset = 0.0;
        labelsHeight = 0.0;
        int count = labels.Count;
        for (int k = 0; k < count; k++)
        {
            TextLabel label = labels[k];
            if (k == 0)
            {
                labelsHeight += label.GetRowCount();
                continue;
            }

            TextLabel previousLabel = labels[k - 1];
            double gap = previousLabel.GetEffectiveFontSize() - (previousLabel.GetRowCount() - previousLabel.GetBufferSize()) - label.GetBufferSize();
            labelsHeight += gap + label.GetRowCount();
        }

        RemoveTrailingEmptyLines();
        WrapLines(0);
        int maxWidth = 0;
        int entryCount = lineCache.GetEntryCount();
        double position = 0.0;
        double maxPosition = 0.0;
        for (int l = 0; l < entryCount; l++)
        {
            StringLayout line = lineCache.GetEntry(l);
            List<TextLabel> list = line.GetTokens();
            if (maxWidth < line.GetMargin())
            {
                maxWidth = line.GetMargin();
            }

            for (int m = 0; m < list.Count; m++)
            {
                TextLabel token = list[m];
                int descent = token.GetRowCount() - token.GetBufferSize();
                // Extends the line bottom when a token's descent exceeds the room below the
                // baseline. Example: descent 8, end 26 and last index 20 give extra 2, so end
                // becomes 28.
                int extra = descent - (line.GetEnd() - line.GetLastIndex());
                if (extra > 0)
                {
                    line.SetEnd(line.GetEnd() + extra);
                }

                if (token.GetBaseline() > 0.0)
                {
                    // This works out to bufferSize + baseline − lastIndex, the amount a raised
                    // token pokes above the line. Example: 20 + 6 − 22 = 4, so the offset is
                    // raised to at least 4.
                    int raise = (int)Math.Round(-((double)line.GetLastIndex() - token.GetBaseline() + descent -
                                                 token.GetRowCount()));
                    if (raise > 0 && line.GetOffset() < raise)
                    {
                        line.SetOffset(raise);
                    }
                }
                else if (token.GetBaseline() < 0.0)
                {
                    // Example: last index 20, descent 5, baseline −4 and end 25 give 20 + 5 + 4 −
                    // 25 + 1 = 5, so start grows to at least 5.
                    int lower = (int)Math.Round((double)line.GetLastIndex() + (double)descent - token.GetBaseline() -
                                               (double)line.GetEnd() + 1.0);
                    if (lower > 0 && line.GetStart() < lower)
                    {
                        line.SetStart(lower);
                    }
                }
            }

            if (list[list.Count - 1].GetText().Length == 0)
            {
                list.RemoveAt(list.Count - 1);
            }

            int trailingSpaces = list[list.Count - 1].GetText().Length -
                        list[list.Count - 1].GetText().TrimEnd().Length;
            if (trailingSpaces > 0)
            {
                TextLabel lastToken = list[list.Count - 1];
                List<LineLayout> runs = lastToken.GetRuns();
                if (runs != null)
                {
                    // Each trailing space removes the last glyph run's width from both the line
                    // margin and the token's weight, so the trailing spaces add no width. If every
                    // run is removed, the token's X offset is also taken off the widest-line
                    // width.
                    for (int n = 0; n < trailingSpaces; n++)
                    {
                        int index = runs.Count - 1;
                        int runWidth = (int)runs[index].GetTotalWidth();
                        line.SetMargin(line.GetMargin() - runWidth);
                        lastToken.SetWeight(lastToken.GetWeight() - runWidth);
                        runs.RemoveAt(index);
                        if (maxWidth < line.GetMargin())
                        {
                            maxWidth = line.GetMargin();
                        }
                    }

                    if (runs.Count == 0)
                    {
                        maxWidth -= Convert.ToInt32(lastToken.GetOffsetX());
                    }
                }
            }

            // The marker becomes the full line height: the bottom plus the room added above and
            // below for shifted tokens. The last index moves down by the top offset so it still
            // points at the baseline.
            line.SetMarker(line.GetEnd() + line.GetOffset() + line.GetStart());
            line.SetLastIndex(line.GetLastIndex() + line.GetOffset());
            if (l > 0)
            {
                StringLayout previousLine = lineCache.GetEntry(l - 1);
                // The gap is the padding minus the previous line's part below its baseline and
                // this line's part above its baseline. Example: padding 30, previous marker 28,
                // previous last index 22 and last index 20 give 30 − 6 − 20 = 4.
                line.SetSpacing(line.GetPadding() - (previousLine.GetMarker() - previousLine.GetLastIndex()) - line.GetLastIndex());
                if (position + line.GetSpacing() < 0.0)
                {
                    topOffset += -(previousLine.GetMarker() + line.GetSpacing());
                }

                position += line.GetMarker() + line.GetSpacing();
                if (maxPosition < position)
                {
                    maxPosition = position;
                }

                continue;
            }

            if (l == 0)
            {
                topOffset = line.GetOffset();
                maxPosition = line.GetMarker();
                position = maxPosition;
            }
        }

        size = new Size(maxWidth, (int)Math.Round(maxPosition));
    }

    /// <summary>
    /// Walks lines from the bottom and removes each one whose tokens are all empty or whitespace,
    /// stopping at the first line with text. An all-blank cache ends up empty.
    /// </summary>
    private void RemoveTrailingEmptyLines()
    {
        bool hasText = false;
        for (int lineIndex = lineCache.GetEntryCount() - 1; lineIndex >= 0; lineIndex--)
        {
            List<TextLabel> list = lineCache.GetEntry(lineIndex).GetTokens();
            for (int tokenIndex = list.Count - 1; tokenIndex >= 0; tokenIndex--)
            {
                if (!string.IsNullOrEmpty(list[tokenIndex].GetText().Trim()))
                {
                    hasText = true;
                    break;
                }
            }

            if (hasText)
            {
                break;
            }

            lineCache.RemoveEntry(lineIndex);
        }
    }

    /// <summary>
    /// Only runs when fitting to a non-empty frame without a shadow. For a line wider than the
    /// frame, it drops tokens from the end, counting each token's pixel width plus any negative X
    /// offset, until the rest fits. The dropped tokens go to the front of the next line, or to a
    /// new line after the last one. Both lines are rebuilt, then wrapping restarts from this line.
    /// </summary>
    private void WrapLines(int startLine)
    {
        bool shouldWrap = fitToFrame && !frameSize.IsEmpty && !hasShadow;
        int width = (int)Math.Round((double)frameSize.Width);
        int lineCount = lineCache.GetEntryCount();
        if (!shouldWrap)
        {
            return;
        }

        for (int j = startLine; j < lineCount; j++)
        {
            StringLayout line = lineCache.GetEntry(j);
            int lineWidth = line.GetMargin();
            List<TextLabel> list = line.GetTokens();
            if (lineWidth <= width)
            {
                continue;
            }

            int count = list.Count;
            double removedWidth = 0.0;
            int index = count - 1;
            while (index >= 0)
            {
                TextLabel token = list[index];
                removedWidth += token.GetMaxRows();
                if (token.GetOffsetX() < 0.0)
                {
                    removedWidth -= token.GetOffsetX();
                }

                if ((double)lineWidth - removedWidth > (double)width)
                {
                    index--;
                    continue;
                }

                // If even the first token would have to move, the line is left as it is, so a
                // single oversized token is never pushed down endlessly.
                if (index <= 0)
                {
                    break;
                }

                if (j < lineCount - 1)
                {
                    line = lineCache.GetEntry(j + 1);
                    while (index < count)
                    {
                        // Each pass takes the last token and inserts it at the front of the next
                        // line, so the moved tokens keep their order. Each token's line index
                        // rises by one.
                        TextLabel moved = list[list.Count - 1];
                        moved.SetIndex(moved.GetIndex() + 1);
                        line.GetTokens().Insert(0, moved);
                        list.Remove(moved);
                        index++;
                    }

                    line = lineCache.GetEntry(j);
                    // The line is reset and its remaining tokens are re-added so the cache
                    // recomputes the line's metrics. The next line is then rebuilt the same way.
                    line.Reset();
                    foreach (TextLabel item in list)
                    {
                        lineCache.AddRun(item, false);
                    }

                    line = lineCache.GetEntry(j + 1);
                    list = line.GetTokens();
                    line.Reset();
                    foreach (TextLabel item in list)
                    {
                        lineCache.AddRun(item, false);
                    }
                }
                else
                {
                    int splitIndex = index;
                    while (index < count)
                    {
                        // Removing at the same index each time moves the tokens in their original
                        // order. AddRun places them on the following line because their indices
                        // were raised by one.
                        TextLabel moved = list[splitIndex];
                        moved.SetIndex(moved.GetIndex() + 1);
                        list.Remove(moved);
                        lineCache.AddRun(moved, false);
                        index++;
                    }

                    line.Reset();
                    foreach (TextLabel item in list)
                    {
                        lineCache.AddRun(item, false);
                    }
                }

                // lineCount was captured before the loop. Restarting from this line picks up any
                // line just appended and cascades the wrap through later lines.
                WrapLines(j);
                break;
            }
        }
    }

    private RasterImage RenderImage()
    {
        ComputeLayoutSize(out var size, out var _, out var _);
        int width = Math.Max(size.Width, layer.Width);
        int height = size.Height;
        double position = 0.0;
        bool frameIsEmpty = frameSize.IsEmpty;
        if (!frameIsEmpty && (fitToFrame && !useFallbackDecoder))
        {
            width = (int)Math.Round((double)frameSize.Width);
        }

        if (width == 0 || height == 0)
        {
            return new CachedRasterImage2(image, width, height);
        }

        Rectangle rectangle = new Rectangle(0, 0, width, height);
        int[] pixels = new int[width * height];
        int entryCount = lineCache.GetEntryCount();
        RectangleF bounds = layer.GetBounds();
        bool boundsIsEmpty = bounds.IsEmpty;
        bounds = layer.GetBounds();
        float maxLineWidth = bounds.Width;
        int widestLine = 0;
        for (int i = 0; i < entryCount; i++)
        {
            StringLayout line = lineCache.GetEntry(i);
            int lineWidth = line.GetMargin();
            position += line.GetSpacing();
            // With a shadow, lines are not rewrapped, so drawing stops at the first line that does
            // not fit the frame.
            if (!frameIsEmpty && hasShadow && lineWidth > frameSize.Width)
            {
                break;
            }

            int left = 0;
            Pair<int[], Rectangle> linePixels = RenderLine(line);
            // When the layer bounds are not empty, lines wider than the layer are skipped but
            // still take up vertical space. Otherwise the widest line is recorded, and its
            // alignment later drives UpdateLayerBounds.
            if (lineWidth > maxLineWidth)
            {
                if (!boundsIsEmpty)
                {
                    position += line.GetMarker();
                    continue;
                }

                widestLine = i;
                maxLineWidth = lineWidth;
            }

            switch(line.GetAlignment())
            {
                case StringAlignment.Center:
                    left = width - lineWidth;
                    left /= 2;
                    break;
                case StringAlignment.Far:
                    left = width - lineWidth;
                    break;
            }

            int top = (int)Math.Round(position);
            Rectangle lineArea = new Rectangle(left, top, linePixels.Second().Width, linePixels.Second().Height);
            Rectangle region = Rectangle.Intersect(rectangle, lineArea);
            Blend(ref pixels, rectangle, linePixels.First(), lineArea, region);
            position += line.GetMarker();
        }

        RasterImage result = null;
        AffineMatrix2 transform = new AffineMatrix2();
        transform.SetCoefficients(layer.GetTransform());
        if (!transform.HasTransform())
        {
            result = new CachedRasterImage2(image, width, height);
            result.SaveArgb32Pixels(result.Bounds, pixels);
            UpdateLayerBounds(width, height, widestLine, pixels);
            return result;
        }

        // With a transform, the pixels go through a transformed loader, and the output bounds size
        // both the result image and the layer's new bounds. A partly built result is disposed
        // before the exception is rethrown.
        Argb32PixelLoader medium = new Argb32PixelLoader(new Rectangle(0, 0, width, height));
        medium.SaveArgb32Pixels(medium.Bounds, pixels);
        try
        {
            TransformedPixelLoader transformedLoader = new TransformedPixelLoader(layer.GetTransform(), width, height);
            PartialPixelLoader2 source = new PartialPixelLoader2(medium, transformedLoader);
            TileProcessor.Process(medium.Bounds, source, null);
            result = new CachedRasterImage2(image, transformedLoader.GetOutputBounds().Width, transformedLoader.GetOutputBounds().Height);
            UpdateLayerBounds(transformedLoader.GetOutputBounds().Width, transformedLoader.GetOutputBounds().Height, widestLine, transformedLoader.GetPixels());
            result.SaveArgb32Pixels(transformedLoader.GetOutputBounds(), transformedLoader.GetPixels());
        }
        catch (Exception)
        {
            result?.Dispose();
            throw;
        }

        return result;
    }

    /// <summary>
    /// Only acts with raw data settings in CMYK or CMYKA format. It gives each layer channel a
    /// fresh byte array with one byte per pixel, then writes each pixel's CMYK bytes across the
    /// channels. The alpha form is used when the layer has 5 channels.
    /// </summary>
    private void WriteRawChannels(int[] pixels)
    {
        if (rawDataSettings != null)
        {
            PixelDataFormat pixelDataFormat = rawDataSettings.PixelDataFormat;
            byte[] array = new byte[pixels.Length * 4];
            Buffer.BlockCopy(pixels, 0, array, 0, array.Length);
            bool hasAlpha = layer.GetChannelCount() == 5;
            if (pixelDataFormat == PixelDataFormat.Cmyk || pixelDataFormat == PixelDataFormat.Cmyka)
            {
                for (int i = 0; i < layer.GetChannelCount(); i++)
                {
                    layer.GetChannels()[i].bqun(new byte[pixels.Length]);
                }

                for (int j = 0; j < pixels.Length; j++)
                {
                    byte[] channelValues = hasAlpha ? ColorConverter.IntToAcmykBytes(pixels[j]) : ColorConverter.IntToCmykBytes(pixels[j]);
                    for (int k = 0; k < layer.GetChannelCount(); k++)
                    {
                        layer.GetChannels()[k].bqum()[j] = channelValues[k];
                    }
                }
            }
        }
    }

    /// <summary>
    /// Moves the layer's left edge by the aligned line's share of the width change. Example: layer
    /// width 100 and new width 140 move a far-aligned layer 40 to the left, or 20 when centered. It
    /// then sets the right and bottom edges. When the bounds did not change, nothing is written.
    /// </summary>
    private void UpdateLayerBounds(int width, int height, int lineIndex, int[] pixels)
    {
        StringAlignment stringAlignment = lineCache.GetEntry(lineIndex).GetAlignment();
        if (stringAlignment == StringAlignment.Center)
        {
            TextLayer centered = layer;
            centered.SetLeft(centered.GetLeft() + (layer.Width - width) / 2);
        }
        else if (stringAlignment == StringAlignment.Far)
        {
            TextLayer aligned = layer;
            aligned.SetLeft(aligned.GetLeft() + (layer.Width - width));
        }

        Rectangle rectangle = layer.Bounds;
        layer.SetRight(layer.GetLeft() + width);
        layer.SetBottom(layer.GetTop() + height);
        if (!(layer.Bounds != rectangle))
        {
            return;
        }

        // Unless raw data is in use and available, the layer gets a new ARGB source of the new
        // size and the rendered pixels are saved into it. Raw channels are written in either case.
        if (!layer.UseRawData || !layer.IsRawDataAvailable)
        {
            Rectangle area = new Rectangle(0, 0, width, height);
            layer.__nf0771defe08937e987712e51(new ArgbRasterSource(width, height, layer.cwen()),
                default(Size?));
            layer.SaveArgb32Pixels(area, pixels);
        }

        WriteRawChannels(pixels);
    }

    /// <summary>
    /// Draws the line's tokens left to right on a canvas the size of the line's margin by its
    /// marker. Each token sits at X = max(0, pen + OffsetX) and Y = last index − ascent − baseline
    /// shift; for example, 22 − 18 − 3 gives 1. Its drawn width is clipped to the smaller of its
    /// weight and its pixel width.
    /// </summary>
    private static Pair<int[], Rectangle> RenderLine(StringLayout line)
    {
        Rectangle rectangle = new Rectangle(0, 0, line.GetMargin(), line.GetMarker());
        int[] array = new int[line.GetMargin() * line.GetMarker()];
        List<TextLabel> list = line.GetTokens();
        double position = 0.0;
        int baseline = line.GetLastIndex();
        foreach (TextLabel item in list)
        {
            Rectangle tokenArea = new Rectangle(
                Convert.ToInt32(Math.Max(0.0, position + item.GetOffsetX())), (int)Math.Round(baseline - item.GetBufferSize() - item.GetBaseline()),
                item.GetMaxRows(), item.GetRowCount());
            Rectangle region = Rectangle.Intersect(new Rectangle(tokenArea.X, tokenArea.Y,
                (int)Math.Round(Math.Min(item.GetWeight(), (double)item.GetMaxRows())), tokenArea.Height), rectangle);
            if (tokenArea.cyto)
            {
                Blend(ref array, rectangle, item.GetDashPattern(), tokenArea, region);
                // The pen only advances past tokens that were drawn, to the right edge of their
                // clipped region.
                position = region.Right;
            }
        }

        // Only empty rows at the top and empty columns at the left are trimmed; the right and
        // bottom edges keep their padding.
        int top = FindFirstNonEmptyRow(array, rectangle);
        int left = FindFirstNonEmptyColumn(array, rectangle);
        Rectangle trimmed = new Rectangle(left, top, rectangle.Width - left, rectangle.Height - top);
        array = PixelCompositor.CopyRegion(array, rectangle, trimmed);
        rectangle.Width -= left;
        rectangle.Height -= top;
        return new Pair<int[], Rectangle>(array, rectangle);
    }

    /// <summary>
    /// The region is in target coordinates and must lie inside both areas. Each target pixel is
    /// blended with the matching source pixel at full strength.
    /// </summary>
    private static void Blend(ref int[] target, Rectangle targetArea, int[] source, Rectangle sourceArea, Rectangle region)
    {
        for (int i = region.Left; i < region.Right; i++)
        {
            for (int j = region.Top; j < region.Bottom; j++)
            {
                int targetIndex = i + j * targetArea.Width;
                // Source pixels are read relative to the source area's top-left corner, so a region
                // clipped at the left or top still reads the matching pixels.
                int sourceIndex = i - sourceArea.X + (j - sourceArea.Y) * sourceArea.Width;
                target[targetIndex] = LayerRenderer.BlendArgbPixels(target[targetIndex], source[sourceIndex], 1f);
            }
        }
    }

    /// <summary>
    /// Values between −0.17 and 0.83 become 0. Larger positive values round half up, so 0.9 gives 1
    /// and 1.4 gives 1. Negative values truncate toward zero and then subtract one, so −0.5 gives
    /// −1 and −1.0 gives −2.
    /// </summary>
    private static int RoundCoordinate(double value)
    {
        return (value < 0.83 && value > -0.17) ? 0 : ((value >= 0.0) ? ((int)(value + 0.5)) : ((int)value - 1));
    }

    #endregion

    #region Nested Types

    /// <summary>
    /// Lets MeasureGlyphs use either the zero-buffer measuring pass or real glyph rendering. It
    /// takes the text, font, color and measured size, and returns the pixels with their rectangle.
    /// </summary>
    private delegate Pair<int[], Rectangle> GlyphRasterizer(string p0, Font p1, Color p2, SizeF p3);

    #endregion
}
