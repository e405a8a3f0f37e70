/*
 * Turns a text layer's portions into one rasterized pixel image. The constructor records the
 * layer's bounds size, owner image and dirty flag, and sizes the line cache from CalculateRect.
 * Render then runs two steps in order. CalculateSize reads layout ratios from the document info
 * and fills the cache: each portion becomes labels, each label's characters are rasterized glyph
 * by glyph and split into rows by TableLayout. RenderRequiredLetters computes line metrics, wraps
 * lines, composes and aligns each line onto a canvas, applies the layer transform, and writes the
 * new bounds and channels back to the layer.
 */
using System;
using System.Collections.Generic;
using ZenviNor;
using SizeF = ZenviNor.SizeF;

/// <summary>
/// Contains methods for rendering text from text objects.
/// </summary>
[StringValue]
internal sealed partial class TextBlockRenderer
{
    /// <summary>
    /// ARGB integer of Color.Transparent, exposed at internal scope.
    /// </summary>
    internal static readonly int transparentArgb = Color.Transparent.ToArgb();

    /// <summary>
    /// Fill colour used to clear each per-glyph canvas in RenderGlyph before the character is
    /// drawn.
    /// </summary>
    private static readonly Color defaultBrushColor = Color.Transparent;

    /// <summary>
    /// Line cache that receives every label through Add11; entries are read back by index in
    /// layout, wrapping and rendering.
    /// </summary>
    private readonly TextRunCache lines;
    private readonly List<TextLabel> letters;
    /// <summary>
    /// Starts as the layer's bounds size and is replaced in CalculateSize by the document-info
    /// bounds at the transform's scale; CalculateRect, WrapLines and RenderRequiredLetters measure
    /// against it.
    /// </summary>
    private SizeF textSize;
    /// <summary>
    /// Taken from the first style's wrap flag. When true, WrapLines does nothing and
    /// RenderRequiredLetters stops at the first line wider than textSize.
    /// </summary>
    private bool isPara;
    private bool fitToFrame;
    /// <summary>
    /// Layer-collection dirty flag captured at construction; while set, it keeps
    /// RenderRequiredLetters from narrowing the canvas to textSize.
    /// </summary>
    private bool hasChanges;
    /// <summary>
    /// Holds the height, width, spacing and scale ratios that CreateFont applies to superscript and
    /// subscript text.
    /// </summary>
    private TextLayoutMetrics metrics;
    /// <summary>
    /// Set only by the two-argument constructor; UpdateChannels returns early while it is null.
    /// </summary>
    private RenderOptions6 renderOptions;

    /// <summary>
    /// Initializes a new instance of the <see cref="TextBlockRenderer"/> class.
    /// </summary>
    /// <param name="text">Text object to render text from.</param>
    internal TextBlockRenderer(DrawableObject text)
    {
        // Stays empty in this class's own code; CalculateLayout reads it only to accumulate
        // totalHeight.
        this.letters = new List<TextLabel>();

        this.isPara = true;
        this.metrics = new TextLayoutMetrics();
        this.textObject = text;
        this.textSize = text.GetBounds().Size;
        // The owner must be a PsdImage2, because the next line dereferences the result of this
        // cast.
        this.image = text.GetOwner() as PsdImage2;
        object state = this.image.GetLayerCollection().GetState();
        this.hasChanges = state is FlagSet flags && flags.GetDirty();

        // Must come after textSize is set, because CalculateRect derives the width from it.
        this.lines = new TextRunCache(this.CalculateRect().Width);
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="TextBlockRenderer"/> class.
    /// </summary>
    /// <param name="text">Text object to render text from.</param>
    /// <param name="options">Export options of the rendering.</param>
    internal TextBlockRenderer(DrawableObject text, RenderOptions6 options)
        : this(text)
    {
        // Runs after the chained constructor, so every field it set is already in place.
        this.renderOptions = options;
        this.textSize = text.GetBounds().Size;
    }

    internal TextRunCache GetLines()
    {
        return this.lines;
    }

    /// <summary>
    /// Renders the text object to a raster image.
    /// </summary>
    /// <param name="fitToFrame">Wrap text, so it fits into text boundaries</param>
    internal RasterCanvas Render(bool fitToFrame)
    {
        // Stored before CalculateSize runs, because CalculateSize may force it to true when the
        // text has changed.
        this.fitToFrame = fitToFrame;
        this.CalculateSize();
        return this.RenderRequiredLetters();
    }

    /// <summary>
    /// Merges adjacent style runs with equal styles and adds their lengths together, editing
    /// runLengths in place. The expression index - removed maps an original run index to its
    /// position after earlier removals. Example: styles A,A,B with lengths 3,2,4. At index 1, A is
    /// added and the lengths merge to [5,4], so merged becomes true. At index 2, B differs, so
    /// merged is reset and current becomes B. After the loop, B is added. The result is styles
    /// [A,B] with lengths [5,4]. Styles are compared with ==.
    /// </summary>
    private void MergeStyleRuns(SettingsReader reader, out List<TextStyle3> styles, out List<int> runLengths)
    {
        runLengths = reader.GetFirstIndexList();
        int count = runLengths.Count;
        TextStyle3 current = reader.ReadStyle(0);
        if (count == 1)
        {
            styles = new List<TextStyle3> { current };
            return;
        }

        styles = new List<TextStyle3>();
        TextStyle3 next = null;
        int index = 1;
        int removed = 0;
        bool merged = false;
        do
        {
            next = reader.ReadStyle(index);
            // A style is added only when it did not just merge with the style before it, so each
            // merged group contributes one entry.
            if (!merged)
                styles.Add(current);

            if (next == current)
            {
                runLengths[index - 1 - removed] += runLengths[index - removed];
                runLengths.RemoveAt(index - removed);
                removed++;
                merged = true;
            }
            else
            {
                merged = false;
                current = next;
            }

            index++;
        }
        while (index < count);

        // The last style read is added only if it did not merge into the group before it.
        if (!merged)
            styles.Add(next);
    }

    private void CalculateSize()
    {
        // When the backend is not a PsdRasterImage, no properties are collected and the line cache
        // stays empty.
        PsdRasterImage raster = this.textObject.GetBackend() as PsdRasterImage;
        if (raster == null)
            return;

        this.isPara = raster.GetDocumentInfo().ReadStyle(0).GetWrap();
        // The scale comes from the layer transform, so the document bounds and all later font
        // sizes are in rendered pixels.
        float scale = TextLayoutMetrics.ComputeScale(this.textObject.GetTransform());
        RectangleF bounds = raster.GetDocumentInfo().GetBounds(scale);
        this.textSize = bounds.Size;

        SettingsReader info = raster.GetDocumentInfo();
        this.metrics.SetTextHeightRatio((float)info.GetFirstValue());
        this.metrics.SetTextWidthRatio((float)info.GetSecondValue());
        this.metrics.SetSpacingRatio((float)info.GetThirdValue());
        this.metrics.SetScaleFactor((float)info.GetFifthValue());
        info.GetName();
        // A text change forces fitToFrame, so later steps snap and wrap to the frame even if the
        // caller passed false.
        if (this.IsTextChanged(raster, out bool isComplete))
            this.fitToFrame = true;

        this.CollectTextProperties();
    }

    /// <summary>
    /// Makes both texts use one line-break character (breaks[1] becomes breaks[0]) and deletes two
    /// resource sequences, so texts that differ only in those ways compare equal. The breaks array
    /// needs at least two entries.
    /// </summary>
    private static string NormalizeText(string text, char[] breaks)
    {
        return text.Replace(breaks[1], breaks[0])
            .Replace(ResourceStrings2.GetString(-923330462), string.Empty)
            .Replace(ResourceStrings2.GetString(-923292694), string.Empty);
    }

    /// <summary>
    /// Reports the text as changed when the normalized document-info name differs from the layer's
    /// name. If the two match, it also reports a change when the raw name length differs from the
    /// summed style-run lengths; merging runs does not alter that sum. Example: name "Hello" with
    /// runs [3,2] sums to 5 and is unchanged. isComplete is true when nothing changed or when the
    /// runs cover at least the layer name's length.
    /// </summary>
    private bool IsTextChanged(PsdRasterImage raster, out bool isComplete)
    {
        SettingsReader info = raster.GetDocumentInfo();
        string name = info.GetName();
        char[] breaks = TextLayoutMetrics.GetLineBreakChars();
        bool changed = NormalizeText(name, breaks) != NormalizeText(this.textObject.GetName(), breaks);
        int total = 0;
        this.MergeStyleRuns(info, out List<TextStyle3> styles, out List<int> runLengths);
        foreach (int length in runLengths)
            total += length;

        if (!changed)
            changed = name.Length != total;

        isComplete = !changed || total >= this.textObject.GetName().Length;
        return changed;
    }

    /// <summary>
    /// Scales the font by the transform scale. A non-default font that results is then renamed
    /// after the owner image's file name, when that name is non-empty.
    /// </summary>
    private FontSpec ScaleFont(FontSpec font, float scale)
    {
        FontSpec scaled = DrawableObject.ScaleStyle(font, font.GetSize(), scale, new ValueFactory2(this.image.GetCache));
        string fileName = this.GetImageFileName();
        if (!DrawableObject.IsDefaultFont(scaled, new ValueFactory2(this.image.GetCache)) && !string.IsNullOrEmpty(fileName))
            scaled = DrawableObject.RenameStyle(scaled, fileName);

        return scaled;
    }

    /// <summary>
    /// Builds the line cache from the layer's portions. Leading portions made only of line-break
    /// characters are skipped. A portion ending in a break moves the next portion onto a new line.
    /// A blank portion adds an empty line, and any other portion is laid out as text.
    /// </summary>
    private void CollectTextProperties()
    {
        INamedValue4[] portions = this.textObject.GetCollection().GetPortions();
        if (portions.Length == 0)
            return;

        char[] breaks = TextLayoutMetrics.GetLineBreakChars();
        IndexedEntryTable table = new IndexedEntryTable((this.textObject.GetBackend() as PsdRasterImage).GetDocumentInfo());
        int skipped = 0;
        // Counts the leading portions whose text is empty after break normalization and trimming,
        // so the main loop starts at the first portion that has content.
        for (int i = 0; i < portions.Length; i++)
        {
            if (!string.IsNullOrEmpty(portions[i].GetName().Replace(breaks[1], breaks[0]).Trim(breaks)))
                break;

            skipped++;
        }

        int lineIndex = 0;
        INamedValue4 previous = null;
        for (int i = skipped; i < portions.Length; i++)
        {
            INamedValue4 portion = portions[i];
            string text = portion.GetName().Replace(breaks[1], breaks[0]);
            // The line index advances only when the previous portion ended with the normalized
            // break character.
            if (previous != null && previous.GetName().Replace(breaks[1], breaks[0]).EndsWith(breaks[0].ToString()))
                lineIndex++;

            // A blank portion cannot be the first one visited, because blank leading portions were
            // skipped, so previous is never null when AddEmptyLine is called. The empty line takes
            // its font and spacing from that preceding portion.
            if (string.IsNullOrEmpty(text.Trim(breaks)))
            {
                this.AddEmptyLine(previous, lineIndex);
            }
            else if (!string.IsNullOrEmpty(text.TrimEnd(breaks)))
            {
                // AddTextPortion returns how many rows the portion filled, so the next portion
                // continues on the last of them. Example: a portion at lineIndex 2 that spans 3
                // rows leaves lineIndex at 4.
                int added = this.AddTextPortion(portion, lineIndex, table);
                lineIndex += added - 1;
            }

            previous = portion;
        }
    }

    /// <summary>
    /// Builds the scaled font for a portion and returns the baseline shift in pixels through
    /// baselineShift. When the font is not found in FontCache3, a spec is created from the font
    /// name.
    /// </summary>
    private FontSpec CreateFont(INamedValue4 portion, float scale, out double baselineShift)
    {
        FormatSpec spec = FontCache3.FindFont(portion.GetValue().GetFontName());
        if (spec == null)
        {
            spec = new FormatSpec();
            spec.SetSource(portion.GetValue().GetFontName());
        }

        // Each flag ORs in its style bit. When the flag is false, the current style is ORed with
        // itself and stays unchanged.
        spec.SetStyle(spec.GetStyle() | (portion.GetValue().GetFauxBold() ? FontStyles.Bold : spec.GetStyle()));
        spec.SetStyle(spec.GetStyle() | (portion.GetValue().GetFauxItalic() ? FontStyles.Italic : spec.GetStyle()));
        spec.SetStyle(spec.GetStyle() | (portion.GetValue().GetUnderline() ? FontStyles.Underline : spec.GetStyle()));
        spec.SetStyle(spec.GetStyle() | (portion.GetValue().GetStrikethrough() ? FontStyles.Strikeout : spec.GetStyle()));

        FontSpec font = new FontSpec(
            spec.GetSource() != null ? spec.GetSource() : spec.GetTag(),
            (float)portion.GetValue().GetFontSize(),
            spec.GetStyle(),
            GraphicsUnit.Pixel);
        FontSpec scaled = this.ScaleFont(font, scale);
        // The baseline shift is scaled like the font size. Superscript then raises it by size ×
        // width ratio and shrinks the font by the height ratio; subscript lowers it by size ×
        // offset ratio and shrinks the font by the spacing ratio.
        baselineShift = portion.GetValue().GetBaselineShift() * scale;
        if (portion.GetValue().GetFontBaseline() == AlignmentMode2.Superscript)
        {
            baselineShift = baselineShift + scaled.GetSize() * this.metrics.GetTextWidthRatio();
            scaled = new FontSpec(scaled.GetName(), scaled.GetSize() * this.metrics.GetTextHeightRatio(), scaled.GetFontStyle(), scaled.GetUnit());
        }
        else if (portion.GetValue().GetFontBaseline() == AlignmentMode2.Subscript)
        {
            baselineShift = baselineShift - scaled.GetSize() * this.metrics.GetOffsetRatio();
            scaled = new FontSpec(scaled.GetName(), scaled.GetSize() * this.metrics.GetSpacingRatio(), scaled.GetFontStyle(), scaled.GetUnit());
        }

        // This cast succeeds on the path through CollectTextProperties, because CalculateSize only
        // gets there for a PsdRasterImage backend.
        PsdRasterImage raster = (PsdRasterImage)this.textObject.GetBackend();
        // IsTextChanged re-merges the style runs on every call. When the text changed and the
        // raster reports a change, the backend font's size replaces the computed size.
        if (this.IsTextChanged(raster, out bool isComplete) && raster.HasChanged())
            scaled = new FontSpec(scaled.GetName(), this.textObject.GetBackend().GetFont().GetSize(), scaled.GetFontStyle(), scaled.GetUnit());

        return scaled;
    }

    private string GetImageFileName()
    {
        if (this.image == null)
            return string.Empty;

        return this.image.GetFileName();
    }

    /// <summary>
    /// Adds a zero-width line for a blank portion. Its label carries a blank pixel array one pixel
    /// wide and GetRasterScale(font) pixels tall, so the line still takes up vertical space.
    /// </summary>
    private void AddEmptyLine(INamedValue4 portion, int lineIndex)
    {
        float scale = TextLayoutMetrics.ComputeScale(this.textObject.GetTransform());
        FontSpec font = this.CreateFont(portion, scale, out double baselineShift);
        // Tracking and kerning are in thousandths of the font size. Example: size 24 with tracking
        // 50 gives 1.2, which Convert.ToInt32 rounds to 1.
        int tracking = Convert.ToInt32(font.GetSize() * portion.GetValue().GetTracking() / 1000d);
        double kerning = Convert.ToInt32(font.GetSize() * portion.GetValue().GetKerning() / 1000d);
        int leading = (int)(portion.GetValue().GetLeading() * scale);
        float autoLeading = (float)portion.GetKind().GetAutoLeading();
        AlignmentKind4 alignment = TextLayoutMetrics.ToAlignment(portion.GetKind().GetJustification());
        TextLabel label = new TextLabel(
            ResourceStrings2.GetString(-923330462),
            lineIndex,
            font,
            portion.GetValue().GetFillColor(),
            tracking,
            kerning,
            portion.GetValue().GetAutoLeading() ? ColorProfile2.Auto : ColorProfile2.Manual,
            leading,
            autoLeading,
            baselineShift,
            alignment);
        label.SetTabStop(Convert.ToInt32(ImageHelpers.GetPhysicalScale(font)));
        Size size = new Size(1, Convert.ToInt32(ImageHelpers.GetRasterScale(font)));
        label.SetBreaks(new int[size.Width * size.Height]);
        label.SetMaxLines(size.Width);
        label.SetDepth(size.Height);
        // The second argument is true only for empty lines; text labels are added with false.
        this.lines.Add11(label, true);
    }

    /// <summary>
    /// Lays out one portion and returns how many rows it filled (at least 1). SplitCaseWords splits
    /// the text by the caps setting into pieces, each with its own font. Each piece starts on the
    /// last row used by the piece before it.
    /// </summary>
    private int AddTextPortion(INamedValue4 portion, int lineIndex, IndexedEntryTable table)
    {
        char[] breaks = TextLayoutMetrics.GetLineBreakChars();
        // Trailing break characters are removed so the text holds no line ending.
        string text = portion.GetName().Replace(breaks[1], breaks[0]).TrimEnd(breaks);
        float scale = TextLayoutMetrics.ComputeScale(this.textObject.GetTransform());
        int leading = (int)(portion.GetValue().GetLeading() * scale);
        float autoLeading = (float)portion.GetKind().GetAutoLeading();
        FontSpec font = this.CreateFont(portion, scale, out double baselineShift);
        Pair5<FontSpec, string>[] words = this.metrics.SplitCaseWords(portion.GetValue().GetFontCaps(), font, text);
        int added = 1;
        foreach (Pair5<FontSpec, string> word in words)
        {
            int tracking = Convert.ToInt32(word.GetFirst().GetSize() * portion.GetValue().GetTracking() / 1000d);
            double kerning = Math.Round(word.GetFirst().GetSize() * portion.GetValue().GetKerning() / 1000d);
            AlignmentKind4 alignment = TextLayoutMetrics.ToAlignment(portion.GetKind().GetJustification());
            text = word.GetSecond();
            TextLabel label = new TextLabel(
                text,
                lineIndex + added - 1,
                word.GetFirst(),
                portion.GetValue().GetFillColor(),
                tracking,
                kerning,
                portion.GetValue().GetAutoLeading() ? ColorProfile2.Auto : ColorProfile2.Manual,
                leading,
                autoLeading,
                baselineShift,
                alignment);
            // AddLabel returns the number of rows the piece split into, and only the extra rows
            // advance added. Example: if the first piece splits into 2 rows, added becomes 2 and
            // the next piece starts at lineIndex + 1.
            added += this.AddLabel(label, table) - 1;
        }

        return added;
    }

    /// <summary>
    /// Finds the free area on the current line, splits the label into one part per row, and adds
    /// the parts in row order. It returns the part count.
    /// </summary>
    private int AddLabel(TextLabel label, IndexedEntryTable table)
    {
        Rectangle area = this.GetLineArea(label);
        List<TextLabel> parts = this.SplitLabel(label, table, area);
        for (int i = 0; i < parts.Count; i++)
            this.lines.Add11(parts[i], false);

        return parts.Count;
    }

    /// <summary>
    /// Computes the text box in layer coordinates. Without a PsdRasterImage backend it uses the
    /// layer's left, top, GetDpiX and GetDpiY. Otherwise the left edge is the smallest of the
    /// paragraphs' aligned starts. Example: left 100, GetDpiX 300 and text width 200 give 100 for
    /// Near, 200 for Far and 150 for Center. With no geometry entries, left stays int.MaxValue.
    /// </summary>
    private Rectangle CalculateRect()
    {
        PsdRasterImage raster = this.textObject.GetBackend() as PsdRasterImage;
        if (raster == null)
            return new Rectangle(this.textObject.GetLeft(), this.textObject.GetTop(), this.textObject.GetDpiX(), this.textObject.GetDpiY());

        int left = int.MaxValue;
        SettingsReader info = raster.GetDocumentInfo();
        int count = info.GetFirstListCount();
        for (int i = 0; i < count; i++)
        {
            AlignmentKind4 alignment = TextLayoutMetrics.ToAlignment(info.ReadGeometry(i).GetJustification());
            if (alignment == AlignmentKind4.Near)
                left = Math.Min(left, this.textObject.GetLeft());
            else if (alignment == AlignmentKind4.Far)
                left = Math.Min(left, (int)Math.Round((double)(this.textObject.GetLeft() + (this.textObject.GetDpiX() - this.textSize.Width))));
            else if (alignment == AlignmentKind4.Center)
                left = Math.Min(left, (int)Math.Round((double)(this.textObject.GetLeft() + (this.textObject.GetDpiX() - this.textSize.Width) / 2f)));
        }

        return new Rectangle(left, this.textObject.GetTop(), (int)Math.Round((double)this.textSize.Width), (int)Math.Round((double)this.textSize.Height));
    }

    /// <summary>
    /// Returns the horizontal area where a label's first row can start; its height is fixed at 1.
    /// SplitLabel uses area.Left as the starting x when breaking rows.
    /// </summary>
    private Rectangle GetLineArea(TextLabel label)
    {
        int count = this.lines.GetCount();
        int width = this.CalculateRect().Width;
        Rectangle area;
        if (count > 0)
        {
            EncodingState last = this.lines.GetEntry(count - 1);
            List<TextLabel> items = last.GetItems();
            TextLabel lastLabel = items[items.Count - 1];
            // When the label's layer index is not past the last cached line, the label continues
            // that line. It starts after the line's TopMargin plus the last label's line spacing,
            // with GetRemaining as the width. Otherwise it gets a full-width row.
            if (count - 1 >= label.GetLayerIndex())
                area = new Rectangle((int)(last.GetTopMargin() + lastLabel.GetLineSpacing()), 0, last.GetRemaining(), 1);
            else
                area = new Rectangle(0, 0, width, 1);
        }
        else
        {
            area = new Rectangle(0, 0, width, 1);
        }

        return area;
    }

    /// <summary>
    /// Creates one glyph per character with the given renderer and tracks their advances. It
    /// returns the glyphs and a rectangle: X is the smallest start position, Y the largest glyph
    /// top (ignoring -1), and the size is the advance span and tallest glyph. The final advance is
    /// stored on the label with SetAscent.
    /// </summary>
    private Pair5<List<TextLayout6>, Rectangle> LayoutGlyphs(TextLabel label, float fontScale, int penalty, GlyphRenderer renderer)
    {
        string text = label.GetText();
        List<TextLayout6> glyphs = new List<TextLayout6>();
        TextLayout6 previous = null;
        int top = 0;
        int height = 0;
        int length = text.Length;
        double position = 0d;
        double maxPosition = 0d;
        double minPosition = 0d;
        for (int i = 0; i < length; i++)
        {
            TextLayout6 glyph = this.CreateGlyph(i, label, renderer);
            if (glyph.GetBounds().Top != -1)
                top = Math.Max(top, glyph.GetBounds().Top);

            if (height < glyph.GetBounds().Height)
                height = glyph.GetBounds().Height;

            // For fonts scaled above 1, each glyph's spacing is reduced by the previous glyph's
            // width × (fontScale − 1). Example: width 10 at scale 1.2 subtracts 2.
            if (previous != null && fontScale > 1f)
            {
                glyph.SetSpacing(glyph.GetSpacing() - (int)(previous.GetBounds().Width * (fontScale - 1f)));
            }
            else if (previous == null && penalty != 0)
            {
                if (fontScale > 1f)
                {
                    int shift = -(int)(glyph.GetBounds().Width * (fontScale - 1f));
                    if (shift < penalty)
                        penalty = shift;
                }

                glyph.SetSpacing(glyph.GetSpacing() + penalty);
            }

            if (i == 0)
            {
                label.SetBaseline(glyph.GetSpacing());
                // A glyph's advance is the larger of its line width and its total width.
                position = Math.Max((double)glyph.GetLineWidth(), glyph.GetTotalWidth());
                maxPosition = Math.Max((double)glyph.GetLineWidth(), glyph.GetTotalWidth());
                minPosition = 0d;
            }
            else
            {
                position += Math.Max((double)glyph.GetLineWidth(), glyph.GetTotalWidth());
                if (maxPosition < position)
                    maxPosition = position;

                double start = position - Math.Max((double)glyph.GetLineWidth(), glyph.GetTotalWidth());
                if (start < minPosition)
                    minPosition = start;
            }

            glyphs.Add(glyph);
            previous = glyph;
        }

        int width = (int)Math.Round(maxPosition - minPosition);
        label.SetAscent(position);
        return new Pair5<List<TextLayout6>, Rectangle>(glyphs, new Rectangle((int)minPosition, top, width, height));
    }

    /// <summary>
    /// Splits a label into one part per row. The first pass uses MeasureGlyph only to get glyph
    /// counts per row. The second pass rasterizes each part with RenderGlyph and composites its
    /// glyphs into one pixel array, which is stored on the part with its width, height, tab stop
    /// and right extent.
    /// </summary>
    private List<TextLabel> SplitLabel(TextLabel label, IndexedEntryTable table, Rectangle area)
    {
        float fontScale = TextLayoutMetrics.GetFontScale(label);
        int penalty = this.lines.CalculatePenalty(label);
        Pair5<List<TextLayout6>, Rectangle> layout = this.LayoutGlyphs(label, fontScale, penalty, this.MeasureGlyph);
        List<List<TextLayout6>> rows;
        // Blank labels skip TableLayout and stay as a single row.
        if (!string.IsNullOrEmpty(label.GetText().Trim()))
        {
            TableLayout tableLayout = new TableLayout(layout.GetFirst(), table, 0);
            Rectangle rect = this.CalculateRect();
            rows = tableLayout.SplitIntoLines(rect.Size, area.Left);
        }
        else
        {
            rows = new List<List<TextLayout6>>();
            rows.Add(layout.GetFirst());
        }

        int offset = 0;
        int tabStop = Convert.ToInt32(ImageHelpers.GetPhysicalScale(label.GetStyle()));
        List<TextLabel> result = new List<TextLabel>();
        for (int k = 0; k < rows.Count; k++)
        {
            string text = label.GetText().Substring(offset, rows[k].Count);
            // On rows after the first, when the line area starts at x 0 and the row has content,
            // leading whitespace is dropped from the part's text. The offset still advances by the
            // full glyph count. Example: a 6-glyph row " world" becomes "world".
            if (k > 0 && text != text.TrimStart() && area.Left == 0 && text.TrimStart().Length > 0)
            {
                int trimmed = text.Length - text.TrimStart().Length;
                text = label.GetText().Substring(offset + trimmed, rows[k].Count - trimmed);
            }

            TextLabel part = new TextLabel(label, label.GetLayerIndex() + k, text);
            offset += rows[k].Count;
            result.Add(part);
            // Empty parts are still added, which keeps the row count, but they get no pixels.
            if (string.IsNullOrEmpty(text))
                continue;

            layout = this.LayoutGlyphs(part, fontScale, penalty, this.RenderGlyph);
            part.SetRuns(layout.GetFirst());
            Rectangle bounds = layout.GetSecond();
            // One extra column is added to the row's width.
            Rectangle target = new Rectangle(0, 0, bounds.Width + 1, bounds.Height);
            int[] pixels = new int[target.Height * target.Width];
            double x = bounds.Left;
            double right = 0d;
            // Moves x from glyph to glyph. An indent is added first. From the second glyph on,
            // spacing plus bounds.X is added before drawing. After drawing, the glyph's width
            // minus bounds.X is added, so each glyph's X offset affects only its own placement.
            for (int s = 0; s < layout.GetFirst().Count; s++)
            {
                TextLayout6 glyph = layout.GetFirst()[s];
                if (glyph.GetIndent() > 0d)
                    x += glyph.GetIndent();

                if (s > 0)
                    x = x + (glyph.GetSpacing() + glyph.GetBounds().X);

                Rectangle glyphBounds = glyph.GetBounds();
                Rectangle source = new Rectangle((int)x, glyphBounds.Top, glyphBounds.Width, Math.Min(target.Height, glyphBounds.Height));
                PixelCompositor.BlendPixels(pixels, target, glyph.GetCodes(), source, ArgbColor4.Normal, 255);
                // right keeps the furthest drawn extent and becomes the part's padding, which
                // ComposeLine uses to limit visible width.
                right = Math.Max(x + Math.Max((int)glyph.GetSize().Width, glyph.GetBounds().Width), right);
                x = x + glyph.GetSize().Width;
                x = x - glyph.GetBounds().X;
            }

            part.SetTabStop(tabStop);
            part.SetBreaks(pixels);
            part.SetMaxLines(target.Width);
            part.SetDepth(target.Height);
            part.SetPadding(right);
        }

        return result;
    }

    /// <summary>
    /// Scans row by row in row-major order (x + y × width) and returns the first row holding a
    /// non-zero pixel, or the height when all pixels are zero.
    /// </summary>
    private static int GetFirstFilledRow(int[] pixels, Rectangle bounds)
    {
        for (int y = 0; y < bounds.Height; y++)
        {
            for (int x = 0; x < bounds.Width; x++)
            {
                if (pixels[x + y * bounds.Width] != 0)
                    return y;
            }
        }

        return bounds.Height;
    }

    /// <summary>
    /// Same scan by columns, returning the first non-zero column or the width when all pixels are
    /// zero.
    /// </summary>
    private static int GetFirstFilledColumn(int[] pixels, Rectangle bounds)
    {
        for (int x = 0; x < bounds.Width; x++)
        {
            for (int y = 0; y < bounds.Height; y++)
            {
                if (pixels[x + y * bounds.Width] != 0)
                    return x;
            }
        }

        return bounds.Width;
    }

    /// <summary>
    /// Measures one character, lets the renderer produce its pixels, and wraps them in a
    /// TextLayout6. The spacing is the label's rotation value plus its line spacing, and the line
    /// spacing applies from the second character on. A negative spacing is also passed separately,
    /// and the fractional part of the measured width is kept.
    /// </summary>
    private TextLayout6 CreateGlyph(int index, TextLabel label, GlyphRenderer renderer)
    {
        string character = label.GetText()[index].ToString();
        FontSpec font = label.GetStyle();
        Color color = label.GetColor();
        SizeF size;
        // One specific character is measured as a different resource string instead of as itself.
        if (character == ResourceStrings2.GetString(-923330448))
            size = CommandRecorder.MeasureStringSize(font, ResourceStrings2.GetString(-923529066));
        else
            size = CommandRecorder.MeasureStringSize(font, character);

        Pair5<int[], Rectangle> rendered = renderer(character, font, color, size);
        double lineSpacing = label.GetLineSpacing();
        int rotation = label.GetRotation();
        double spacing = rotation + (index > 0 ? lineSpacing : 0d);
        float fraction = size.Width - (int)size.Width;
        return new TextLayout6(character, rendered.GetFirst(), rendered.GetSecond(), spacing, spacing < 0d ? spacing : 0d, label.GetMargin(), size, fraction);
    }

    /// <summary>
    /// Draws one character onto a temporary canvas and returns its pixels with a rectangle whose X
    /// is the rounded measured offset. Zero-sized glyphs return an empty array. The canvas is
    /// disposed before returning.
    /// </summary>
    private Pair5<int[], Rectangle> RenderGlyph(string character, FontSpec font, Color color, SizeF size)
    {
        if ((int)size.Width <= 0 || (int)size.Height <= 0)
            return new Pair5<int[], Rectangle>(new int[0], new Rectangle(0, 0, (int)size.Width, (int)size.Height));

        RectangleF measured = CommandRecorder.MeasureStringBounds(font, character, new ValueFactory2(this.image.GetCache));
        int offset = RoundOffset(measured.X);
        Pair5<int[], Rectangle> result;
        // The canvas is the rounded measured width plus 2 wide and the measured bottom plus 1
        // tall. The glyph is drawn at −offset + 1, which leaves a one-pixel left margin.
        using (LazyImageSource canvas = new LazyImageSource(this.image, RoundOffset(measured.Width) + 2, (int)measured.Bottom + 1))
        {
            CommandRecorder recorder = new CommandRecorder(canvas);
            recorder.Clear2(defaultBrushColor);
            recorder.DrawStringWithMetrics(character, font, new ColorWrapper(color), (float)(-offset + 1), 0f);
            Rectangle area;
            if (character == ResourceStrings2.GetString(-923334665))
            {
                area = new Rectangle(offset, 0, (int)size.Width, (int)size.Height);
            }
            else
            {
                // A negative offset is clamped to 0 here, so the read area starts at column 1 and
                // skips the margin.
                int clipped = offset < 0 ? 0 : offset;
                area = new Rectangle(-clipped + 1, 0, canvas.GetDpiX() + clipped - 1, canvas.GetPixelBounds().Bottom);
            }

            int[] pixels = canvas.ReadPixels(area);
            // The returned rectangle moves the read area back to the glyph's own offset.
            area = new Rectangle(offset, 0, area.Width, area.Bottom);
            result = new Pair5<int[], Rectangle>(pixels, area);
        }

        return result;
    }

    /// <summary>
    /// Layout-only renderer for the first SplitLabel pass: it returns a blank array and a rectangle
    /// sized from the measured size, with no drawing.
    /// </summary>
    private Pair5<int[], Rectangle> MeasureGlyph(string character, FontSpec font, Color color, SizeF size)
    {
        return new Pair5<int[], Rectangle>(new int[(int)(size.Width * size.Height)], new Rectangle(0, 0, (int)size.Width, (int)size.Height));
    }

    /// <summary>
    /// Finalizes each cached line's metrics and returns the overall size. It first removes trailing
    /// blank lines and wraps lines. For each line it then grows the height to fit its items' depths
    /// and baseline shifts, removes trailing whitespace runs, and computes the vertical gap to the
    /// previous line. RightMargin becomes the line height and TopMargin the line width, which
    /// ComposeLine and RenderRequiredLetters use.
    /// </summary>
    private void CalculateLayout(out Size size, out double offsetY, out double totalHeight)
    {
        offsetY = 0d;
        totalHeight = 0d;
        for (int p = 0; p < this.letters.Count; p++)
        {
            TextLabel label = this.letters[p];
            if (p == 0)
            {
                totalHeight = totalHeight + label.GetDepth();
            }
            else
            {
                TextLabel previousLabel = this.letters[p - 1];
                // Between consecutive labels in letters, the gap is the previous label's effective
                // width minus its depth above the tab stop, minus this label's tab stop.
                double gap = previousLabel.GetEffectiveWidth() - (previousLabel.GetDepth() - previousLabel.GetTabStop()) - label.GetTabStop();
                totalHeight = totalHeight + (gap + label.GetDepth());
            }
        }

        this.RemoveTrailingEmptyLines();
        this.WrapLines(0);
        int width = 0;
        int count = this.lines.GetCount();
        double position = 0d;
        double height = 0d;
        for (int k = 0; k < count; k++)
        {
            EncodingState line = this.lines.GetEntry(k);
            List<TextLabel> items = line.GetItems();
            if (width < line.GetTopMargin())
                width = line.GetTopMargin();

            for (int u = 0; u < items.Count; u++)
            {
                TextLabel item = items[u];
                int depth = item.GetDepth() - item.GetTabStop();
                // LeftMargin is raised until LeftMargin − Rows is at least the item's depth below
                // its tab stop.
                int overflow = depth - (line.GetLeftMargin() - line.GetRows());
                if (overflow > 0)
                    line.SetLeftMargin(line.GetLeftMargin() + overflow);

                // A positive margin (shift up) can raise OffsetX and a negative one can raise
                // OffsetY, each only upward. The two values are later added to the line height.
                if (item.GetMargin() > 0d)
                {
                    int shift = (int)Math.Round(-(line.GetRows() - item.GetMargin() + depth - item.GetDepth()));
                    if (shift > 0 && line.GetOffsetX() < shift)
                        line.SetOffsetX(shift);
                }
                else if (item.GetMargin() < 0d)
                {
                    int shift = (int)Math.Round(line.GetRows() + depth - item.GetMargin() - line.GetLeftMargin() + 1d);
                    if (shift > 0 && line.GetOffsetY() < shift)
                        line.SetOffsetY(shift);
                }
            }

            // A trailing zero-length label is removed so the whitespace check below looks at real
            // text.
            if (items[items.Count - 1].GetText().Length == 0)
                items.RemoveAt(items.Count - 1);

            // For each trailing whitespace character, the last run is removed and its width is
            // subtracted from the line width and from the label's padding. The overall width only
            // grows from these values. If no runs are left, the label's baseline is subtracted
            // from the width.
            int trailing = items[items.Count - 1].GetText().Length - items[items.Count - 1].GetText().TrimEnd().Length;
            if (trailing > 0)
            {
                TextLabel last = items[items.Count - 1];
                List<TextLayout6> runs = last.GetRuns();
                if (runs != null)
                {
                    for (int z = 0; z < trailing; z++)
                    {
                        int lastIndex = runs.Count - 1;
                        int runWidth = (int)runs[lastIndex].GetTotalWidth();
                        line.SetTopMargin(line.GetTopMargin() - runWidth);
                        last.SetPadding(last.GetPadding() - runWidth);
                        runs.RemoveAt(lastIndex);
                        if (width < line.GetTopMargin())
                            width = line.GetTopMargin();
                    }

                    if (runs.Count == 0)
                        width -= Convert.ToInt32(last.GetBaseline());
                }
            }

            line.SetRightMargin(line.GetLeftMargin() + line.GetOffsetX() + line.GetOffsetY());
            line.SetRows(line.GetRows() + line.GetOffsetX());
            if (k > 0)
            {
                EncodingState previousLine = this.lines.GetEntry(k - 1);
                // Flags holds the vertical gap before this line: its bottom margin minus the
                // previous line's part below Rows, minus this line's Rows. RenderRequiredLetters
                // adds it to y.
                line.SetFlags(line.GetBottomMargin() - (previousLine.GetRightMargin() - previousLine.GetRows()) - line.GetRows());
                // When the running position would go negative, offsetY absorbs the overshoot.
                if (position + line.GetFlags() < 0d)
                    offsetY = offsetY + -(previousLine.GetRightMargin() + line.GetFlags());

                position += line.GetRightMargin() + line.GetFlags();
                if (height < position)
                    height = position;
            }
            else if (k == 0)
            {
                offsetY = line.GetOffsetX();
                height = line.GetRightMargin();
                position = height;
            }
        }

        size = new Size(width, (int)Math.Round(height));
    }

    /// <summary>
    /// Walks lines from the end and removes each line whose labels are all blank, stopping at the
    /// first line with visible text.
    /// </summary>
    private void RemoveTrailingEmptyLines()
    {
        bool found = false;
        int count = this.lines.GetCount();
        for (int a = count - 1; a >= 0; a--)
        {
            List<TextLabel> items = this.lines.GetEntry(a).GetItems();
            for (int b = items.Count - 1; b >= 0; b--)
            {
                if (!string.IsNullOrEmpty(items[b].GetText().Trim()))
                {
                    found = true;
                    break;
                }
            }

            if (found)
                break;

            this.lines.Remove(a);
        }
    }

    private void WrapLines(int start)
    {
        bool wrap = this.fitToFrame && !this.textSize.IsEmpty && !this.isPara;
        int maxWidth = (int)Math.Round((double)this.textSize.Width);
        int count = this.lines.GetCount();
        if (!wrap)
            return;

        for (int j = start; j < count; j++)
        {
            EncodingState line = this.lines.GetEntry(j);
            int lineWidth = line.GetTopMargin();
            List<TextLabel> items = line.GetItems();
            if (lineWidth <= maxWidth)
                continue;

            int itemCount = items.Count;
            double removed = 0d;
            for (int b = itemCount - 1; b >= 0; b--)
            {
                TextLabel item = items[b];
                removed += item.GetMaxLines();
                if (item.GetBaseline() < 0d)
                    removed -= item.GetBaseline();

                if (lineWidth - removed <= maxWidth)
                {
                    if (b <= 0)
                        break;

                    // When a next line exists, the moved labels go to its front with their layer
                    // index + 1, in their original order. Both lines are then reset and their
                    // labels re-added so their metrics are rebuilt.
                    if (j < count - 1)
                    {
                        EncodingState next = this.lines.GetEntry(j + 1);
                        for (; b < itemCount; b++)
                        {
                            item = items[items.Count - 1];
                            item.SetLayerIndex(item.GetLayerIndex() + 1);
                            next.GetItems().Insert(0, item);
                            items.Remove(item);
                        }

                        line = this.lines.GetEntry(j);
                        line.Reset();
                        foreach (TextLabel kept in items)
                            this.lines.Add11(kept, false);

                        line = this.lines.GetEntry(j + 1);
                        items = line.GetItems();
                        line.Reset();
                        foreach (TextLabel moved in items)
                            this.lines.Add11(moved, false);
                    }
                    else
                    {
                        int first = b;
                        for (; b < itemCount; b++)
                        {
                            item = items[first];
                            item.SetLayerIndex(item.GetLayerIndex() + 1);
                            items.Remove(item);
                            this.lines.Add11(item, false);
                        }

                        line.Reset();
                        foreach (TextLabel kept in items)
                            this.lines.Add11(kept, false);
                    }

                    // Rechecks from the same line, because the line that received labels may now
                    // be too wide itself.
                    this.WrapLines(j);
                    break;
                }
            }
        }
    }

    /// <summary>
    /// Renders the laid out lines of text.
    /// </summary>
    /// <returns>An image with the rendered text.</returns>
    private RasterCanvas RenderRequiredLetters()
    {
        // Builds the final image. Each line is composed, aligned within the canvas width, and
        // blended at its running y offset. Then either the raw pixels or the transformed pixels
        // become the result, and the layer bounds are updated.
        this.CalculateLayout(out Size layoutSize, out double offsetY, out double totalHeight);
        // The canvas is at least GetDpiX wide. With a non-empty textSize, fitToFrame set and no
        // pending changes, it is set to textSize's width instead.
        int width = Math.Max(layoutSize.Width, this.textObject.GetDpiX());
        int height = layoutSize.Height;
        double y = 0d;
        bool noSize = this.textSize.IsEmpty;
        if (!noSize && this.fitToFrame && !this.hasChanges)
            width = (int)Math.Round((double)this.textSize.Width);

        // A zero width or height returns an empty canvas without touching the layer bounds.
        if (width == 0 || height == 0)
            return new LazyImageSource(this.image, width, height);

        Rectangle bounds = new Rectangle(0, 0, width, height);
        int[] pixels = new int[width * height];
        int count = this.lines.GetCount();
        bool noBounds = this.textObject.GetBounds().IsEmpty;
        float maxWidth = this.textObject.GetBounds().Width;
        int widestLine = 0;
        for (int j = 0; j < count; j++)
        {
            EncodingState line = this.lines.GetEntry(j);
            int lineWidth = line.GetTopMargin();
            y += line.GetFlags();
            // Paragraph text stops at the first line wider than the text box; later lines are not
            // drawn.
            if (!noSize && this.isPara && lineWidth > this.textSize.Width)
                break;

            int x = 0;
            Pair5<int[], Rectangle> composed = ComposeLine(line);
            // A line wider than the layer bounds is skipped, with only y advanced, when the bounds
            // are non-empty. With empty bounds it is drawn, and the widest such line decides the
            // alignment UpdateBounds uses.
            if (lineWidth > maxWidth)
            {
                if (!noBounds)
                {
                    y += line.GetRightMargin();
                    continue;
                }

                widestLine = j;
                maxWidth = lineWidth;
            }

            AlignmentKind4 alignment = line.GetSource();
            // Center alignment uses half the free width with integer division; Far alignment puts
            // the line against the right edge.
            if (alignment == AlignmentKind4.Center)
            {
                x = width - lineWidth;
                x /= 2;
            }
            else if (alignment == AlignmentKind4.Far)
            {
                x = width - lineWidth;
            }

            int top = (int)Math.Round(y);
            Rectangle target = new Rectangle(x, top, composed.GetSecond().Width, composed.GetSecond().Height);
            Rectangle visible = Rectangle.Intersect(bounds, target);
            BlendInto(ref pixels, bounds, composed.GetFirst(), target, visible);
            y += line.GetRightMargin();
        }

        RasterCanvas result = null;
        TransformMatrix2 matrix = new TransformMatrix2();
        matrix.SetMatrix(this.textObject.GetTransform());
        // When the matrix reports that it is not the identity, the composed pixels are returned as
        // they are. Otherwise they pass through AffineImageTransform, and the result is sized to
        // the transformed bounds.
        if (!matrix.GetIsIdentity())
        {
            result = new LazyImageSource(this.image, width, height);
            result.Layout(result.GetPixelBounds(), pixels);
            this.UpdateBounds(width, height, widestLine, pixels);
            return result;
        }

        PixelBuffer6 buffer = new PixelBuffer6(new Rectangle(0, 0, width, height));
        buffer.Layout(buffer.GetPixelBounds(), pixels);
        try
        {
            AffineImageTransform transform = new AffineImageTransform(this.textObject.GetTransform(), width, height);
            RectangleDrawer drawer = new RectangleDrawer(buffer, transform);
            TileWriter2.WriteTiles(buffer.GetPixelBounds(), (IBoundsAware)drawer, null);
            result = new LazyImageSource(this.image, transform.GetBounds().Width, transform.GetBounds().Height);
            this.UpdateBounds(transform.GetBounds().Width, transform.GetBounds().Height, widestLine, transform.GetPixels());
            result.Layout(transform.GetBounds(), transform.GetPixels());
        }
        catch
        {
            if (result != null)
                result.Dispose();

            throw;
        }

        return result;
    }

    /// <summary>
    /// Only for the two CMYK export settings, each layer channel gets a new byte array with one
    /// byte per pixel. Byte c of each converted pixel goes to channel c. Five-channel layers use
    /// ArgbToCmykBytes and others IntToCmykBytes.
    /// </summary>
    private void UpdateChannels(int[] pixels)
    {
        if (this.renderOptions == null)
            return;

        ColorValue mode = this.renderOptions.GetExportSettings();
        bool isCmyk = this.textObject.GetChannelCount() == 5;
        if (mode == ColorValue.GetCmykDefault() || mode == ColorValue.GetCmykAlternate())
        {
            for (int g = 0; g < this.textObject.GetChannelCount(); g++)
                this.textObject.GetChannels()[g].SetData(new byte[pixels.Length]);

            for (int b = 0; b < pixels.Length; b++)
            {
                byte[] channelBytes;
                if (isCmyk)
                    channelBytes = ColorConverter2.ArgbToCmykBytes(pixels[b]);
                else
                    channelBytes = ColorConverter2.IntToCmykBytes(pixels[b]);

                for (int c = 0; c < this.textObject.GetChannelCount(); c++)
                    this.textObject.GetChannels()[c].GetData()[b] = channelBytes[c];
            }
        }
    }

    /// <summary>
    /// Moves the layer's left edge by the alignment of the given line, then sets its right and
    /// bottom from the rendered size. Example: GetDpiX 300 and width 200 add 50 for Center and 100
    /// for Far. Pixel data and channels are rewritten only when the pixel bounds changed.
    /// </summary>
    private void UpdateBounds(int width, int height, int lineIndex, int[] pixels)
    {
        AlignmentKind4 alignment = this.lines.GetEntry(lineIndex).GetSource();
        if (alignment == AlignmentKind4.Center)
            this.textObject.SetLeft(this.textObject.GetLeft() + (this.textObject.GetDpiX() - width) / 2);
        else if (alignment == AlignmentKind4.Far)
            this.textObject.SetLeft(this.textObject.GetLeft() + (this.textObject.GetDpiX() - width));

        Rectangle oldBounds = this.textObject.GetPixelBounds();
        this.textObject.SetRight(this.textObject.GetLeft() + width);
        this.textObject.SetBottom(this.textObject.GetTop() + height);
        if (this.textObject.GetPixelBounds() != oldBounds)
        {
            // A new bitmap is attached and filled unless the layer is both auto-saved and empty;
            // channels are updated either way.
            if (!this.textObject.IsAutoSaved() || !this.textObject.GetIsEmpty())
            {
                Rectangle area = new Rectangle(0, 0, width, height);
                this.textObject.AttachDataSource(new IndexedColorBitmap(width, height, this.textObject.GetPalette(), this.textObject.GetMemoryStrategy()));
                this.textObject.Layout(area, pixels);
            }

            this.UpdateChannels(pixels);
        }
    }

    /// <summary>
    /// Draws a line's labels side by side into a buffer sized by the line's width and height. Each
    /// label is placed after the previous visible label, shifted by its baseline, at its vertical
    /// offset. Leading blank rows and columns are then cropped, so the returned rectangle is at the
    /// origin and smaller by that amount.
    /// </summary>
    private static Pair5<int[], Rectangle> ComposeLine(EncodingState line)
    {
        Rectangle bounds = new Rectangle(0, 0, line.GetTopMargin(), line.GetRightMargin());
        int[] pixels = new int[line.GetTopMargin() * line.GetRightMargin()];
        double x = 0d;
        int baseline = line.GetRows();
        foreach (TextLabel label in line.GetItems())
        {
            // Y is the line's Rows minus the label's tab stop and its margin, so shifted labels
            // move up or down from the common line.
            Rectangle target = new Rectangle(
                Convert.ToInt32(Math.Max(0d, x + label.GetBaseline())),
                (int)Math.Round(baseline - label.GetTabStop() - label.GetMargin()),
                label.GetMaxLines(),
                label.GetDepth());
            // Visible width is limited to the smaller of the label's padding and its bitmap width,
            // clipped to the line buffer.
            Rectangle visible = Rectangle.Intersect(
                new Rectangle(target.X, target.Y, (int)Math.Round(Math.Min(label.GetPadding(), (double)label.GetMaxLines())), target.Height),
                bounds);
            // Only labels whose target reports IsVisible are drawn and move x forward.
            if (target.IsVisible)
            {
                BlendInto(ref pixels, bounds, label.GetBreaks(), target, visible);
                x = visible.Right;
            }
        }

        int top = GetFirstFilledRow(pixels, bounds);
        int left = GetFirstFilledColumn(pixels, bounds);
        Rectangle filled = new Rectangle(left, top, bounds.Width - left, bounds.Height - top);
        pixels = PixelCompositor.CopyRegion(pixels, bounds, filled);
        bounds.Width -= left;
        bounds.Height -= top;
        return new Pair5<int[], Rectangle>(pixels, bounds);
    }

    /// <summary>
    /// Blends each pixel of the visible rectangle at full opacity. Target indices use the bounds
    /// width, and source indices are taken relative to the source rectangle's origin. The visible
    /// rectangle must lie inside both arrays.
    /// </summary>
    private static void BlendInto(ref int[] target, Rectangle bounds, int[] pixels, Rectangle source, Rectangle visible)
    {
        for (int x = visible.Left; x < visible.Right; x++)
        {
            for (int y = visible.Top; y < visible.Bottom; y++)
            {
                int targetIndex = x + y * bounds.Width;
                int sourceIndex = x - source.X + (y - source.Y) * source.Width;
                target[targetIndex] = PixelBlender.BlendArgb(target[targetIndex], pixels[sourceIndex], 1f);
            }
        }
    }

    /// <summary>
    /// Returns 0 for values in (−0.17, 0.83). Other non-negative values round half up, and other
    /// negative values are truncated and then lowered by 1. Examples: 1.2 gives 1, 0.9 gives 1,
    /// −0.5 gives −1, and −1.2 gives −2.
    /// </summary>
    private static int RoundOffset(double value)
    {
        if (value < 0.83 && value > -0.17)
            return 0;

        if (value >= 0d)
            return (int)(value + 0.5);

        return (int)value - 1;
    }

    /// <summary>
    /// Lets LayoutGlyphs measure with MeasureGlyph in the first pass and rasterize with RenderGlyph
    /// in the second, without changing its own code.
    /// </summary>
    private delegate Pair5<int[], Rectangle> GlyphRenderer(string character, FontSpec font, Color color, SizeF size);
}
