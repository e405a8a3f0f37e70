/*
 * Turns styled text runs into rows of measured items and draws them. BuildFromDocument feeds each
 * segment collection to AppendRuns, which builds a style state per run, splits and wraps its text
 * to the frame width, and puts each piece into a row, opening a new row between pieces.
 * LayoutLines then walks the rows left to right and top to bottom, setting pen, fill and font on
 * the rasterizer options before drawing each item. LayoutAligned runs LayoutLines and then applies
 * a vertical shift for the requested alignment.
 */
using System;
using System.Collections.Generic;
using SelneNo.FileFormats.Cdr.Enum;
using SelneNo.FileFormats.Cdr.Objects;
using SelneNo.FileFormats.Cdr.Types;

internal sealed class TextLineList : List<RowLayout>
{
    private readonly int defaultColor;
    private readonly string defaultFontName;
    private readonly float defaultFontSize;
    /// <summary>
    /// File version; styles from versions below 1600 have their font size converted with
    /// CdrConversion.ToPixels.
    /// </summary>
    private readonly int version;
    /// <summary>
    /// The width drives wrapping and horizontal centering, and the height drives vertical alignment
    /// in LayoutAligned.
    /// </summary>
    private SelneNo.SizeF frameSize;
    private ShapeSegmentGroup segmentGroup;

    public TextLineList(string fontName, float fontSize, int color, SelneNo.SizeF size, int fileVersion)
    {
        defaultFontName = fontName;
        defaultFontSize = fontSize;
        defaultColor = color;
        frameSize = size;
        version = fileVersion;
    }

    public void BuildFromDocument(ShapeSegmentGroup group)
    {
        // Rows are appended rather than replaced, and AppendRuns opens a fresh row for each
        // collection, so two collections never share a row.
        segmentGroup = group;
        foreach (CdrStyleCollection collection in group.Segments)
            AppendRuns(collection.Parent, collection.Styles, collection.GetColorIndices(), collection.GetEntries());
    }

    public SelneNo.PointF LayoutLines(CdrRasterizer rasterizer, bool useTransform, SelneNo.PointF start)
    {
        // An empty list draws nothing and returns the start point unchanged.
        if (Count == 0)
            return start;
        float left = start.X;
        Transform2D transform;
        float top = start.Y;
        foreach (RowLayout row in this)
        {
            int level = row.GetLevel();
            // Level 2 centers the row: with frame width 200 and row width 120, left moves right by
            // 40. Level 3 moves left back by the full row width, so the row ends at the start X.
            // Any other level stays left-aligned.
            switch (level)
            {
                case 2:
                    left += (frameSize.Width - row.GetTotalWidth()) / 2f;
                    break;
                case 3:
                    left -= row.GetTotalWidth();
                    break;
            }
            foreach (ImageMetadataHolder item in row.GetItems())
            {
                SelneNo.PointF origin = new SelneNo.PointF(left, top);
                SelneNo.SizeF dimensions = item.GetDimensions();
                float width = dimensions.Width;
                dimensions = item.GetDimensions();
                float height = dimensions.Height;
                SelneNo.RectangleF bounds = new SelneNo.RectangleF(origin, new SelneNo.SizeF(width, height));
                PenStyle2 pen = CdrConversion.CreatePen(item.GetSource().GetOutline(), new Transform2D(), 0.75f);
                rasterizer.GetOptions().dgdy(pen);
                rasterizer.GetOptions().dgec(CdrConversion.CreateFillBrush(item.GetSource().GetFill(), new SelneNo.RectangleF(bounds.X, bounds.Y, item.GetSource().GetParent().akem(), item.GetSource().GetParent().akem()), new Transform2D(), rasterizer.GetPageInfo()));
                rasterizer.GetOptions().dgeb(item.GetSource().GetParent());
                // Works on a clone of the options transform, or on null when the options have
                // none.
                transform = rasterizer.GetOptions().dgdq() == (Transform2D) null ? (Transform2D) null : rasterizer.GetOptions().dgdq().Clone();
                // For version 1700 documents, level-0 rows cap the X offset at the rasterizer's
                // translate X; for example, an offset of 50 with a translate of 30 becomes 30.
                // Scale, shear and the Y offset are kept.
                if (rasterizer.GetDocument().Version == 1700 && row.GetLevel() == 0 && transform != (Transform2D) null)
                {
                    double offsetX = (double) transform.OffsetX;
                    double offsetY = (double) transform.OffsetY;
                    if (offsetX > (double) rasterizer.GetTranslateX())
                        offsetX = (double) rasterizer.GetTranslateX();
                    transform = new Transform2D(transform.ScaleX, transform.ShearY, transform.ShearX, transform.ScaleY, (float) offsetX, (float) offsetY);
                }
                // Anchored items set the transform on the options and draw the segment's base
                // stream into the bounds, moved up by one item height. Other items draw their
                // label, passing the transform only when useTransform is true.
                if (item.GetAnchor() != null)
                {
                    rasterizer.GetOptions().dgdv(transform);
                    bounds.Y -= bounds.Height;
                    rasterizer.GetOptions().czun(bounds, item.GetAnchor().GetBaseStream());
                    rasterizer.GetOptions().dgdw();
                }
                else
                    rasterizer.GetOptions().czuj(item.GetLabel(), bounds, useTransform ? transform : (Transform2D) null, true);
                // Each item advances the pen by its own width.
                float previousLeft = left;
                SelneNo.SizeF advance = item.GetDimensions();
                double advanceWidth = (double) advance.Width;
                left = previousLeft + (float) advanceWidth;
            }
            // After each row, X returns to the start and Y drops by the row's tallest item, so the
            // returned point has the start X and sits below the last row.
            left = start.X;
            top += row.GetMaxHeight();
        }
        return new SelneNo.PointF(left, top);
    }

    public void LayoutAligned(CdrRasterizer rasterizer, bool useTransform, SelneNo.PointF start, int alignment)
    {
        if (Count == 0)
            return;
        // Layout begins one first-row height below the given point, and the options transform is
        // cleared before drawing.
        float height = this[0].GetMaxHeight();
        start = new SelneNo.PointF(start.X, start.Y + height);
        rasterizer.GetOptions().dgdv((Transform2D) null);
        float bottom = LayoutLines(rasterizer, useTransform, start).Y;
        // The text height is measured from that shifted start to the point where LayoutLines
        // finished.
        float textHeight = bottom - (rasterizer.GetTranslateY() + height);
        float offset = 0.0f;
        // Alignment 1 centers vertically, alignment 2 aligns to the bottom, and any other value
        // keeps an offset of 0. With frame height 100 and text height 40, the offsets are 30 and
        // 60.
        switch (alignment)
        {
            case 1:
                offset = (frameSize.Height - Math.Abs(textHeight)) / 2f;
                break;
            case 2:
                offset = frameSize.Height - Math.Abs(textHeight);
                break;
        }
        // A pure Y translation by the offset, set on the options after drawing.
        Transform2D shift = new Transform2D(1f, 0.0f, 0.0f, 1f, 0.0f, offset);
        rasterizer.GetOptions().dgdx(shift);
        rasterizer.GetOptions().dgdw();
    }

    public void AppendRuns(BlockList blocks, CdrStyle[] styles, List<int> colorIndices, List<StreamSegment2> segments)
    {
        ImageMetadataHolder item = (ImageMetadataHolder) null;
        RowLayout row = new RowLayout();
        // Each call opens a new row, even when blocks is empty.
        this.Add(row);
        int runIndex = 0;
        StyleState2 state;
        int lineIndex;
        StreamSegment2 segment;
        float rowWidth = 0.0f;
        List<string> lines;
        foreach (ResourceKey run in blocks)
        {
            // A first run consisting only of a newline is emptied, so the text does not open with
            // a blank row.
            if (runIndex == 0 && run.GetName() == "\n")
                run.SetName(string.Empty);
            state = this.CreateStyleState(run, styles);
            // Braces are stripped before splitting, and the current row width is passed as the
            // left shift, so the first piece wraps against the space already used.
            lines = SplitLines(run.GetName().Replace("{", string.Empty).Replace("}", string.Empty), state.GetParent(), frameSize, rowWidth);
            lineIndex = 0;
            foreach (string line in lines)
            {
                item = new ImageMetadataHolder();
                item.SetSource(state);
                item.SetLabel(line);
                // A run whose index is listed in colorIndices takes its size and anchor from the
                // first segment instead of measuring text. For example, akek 20 gives height 15, a
                // byte count of 30 gives scale 2, and a start offset of 100 gives width 50.
                if (segments != null && colorIndices != null && (segments.Count > 0 && colorIndices.IndexOf(runIndex) > -1))
                {
                    segment = segments[0];
                    float lineHeight = state.GetParent().akek() * 0.75f;
                    float scale = segment.GetByteCount() / lineHeight;
                    float lineWidth = segment.GetStartOffset() / scale;
                    item.SetDimensions(new SelneNo.SizeF(lineWidth, lineHeight));
                    item.SetAnchor(segment);
                }
                else
                    item.SetDimensions(GraphicsConversions.ToAspose(state.GetParent().akev(line)));
                row.AddItem(item);
                // A new row starts between pieces but not after the last one, so the next run
                // continues on the same row.
                if (lineIndex < lines.Count - 1)
                {
                    row = new RowLayout();
                    this.Add(row);
                }
                rowWidth = row.GetTotalWidth();
                ++lineIndex;
            }
            ++runIndex;
        }
    }

    /// <summary>
    /// Greedy word wrap: text that fits after leftShift is returned whole. Otherwise words are
    /// added one at a time, and a line is emitted when the next word would overflow. Only the first
    /// line is shortened by leftShift.
    /// </summary>
    private static List<string> WrapLine(string text, TextFont styleFont, float fieldWidth, float leftShift)
    {
        List<string> list = new List<string>();
        SelneNo.SizeF sizeF = GraphicsConversions.ToAspose(styleFont.akev(text));
        if (leftShift + sizeF.Width < fieldWidth)
        {
            list.Add(text);
            return list;
        }
        string current = string.Empty;
        string[] strArray = text.Split(' ');
        for (int index = 0; index < strArray.Length; ++index)
        {
            // When current is empty, the candidate begins with a space, and that space is measured
            // and kept.
            string candidate = current + " " + strArray[index];
            sizeF = GraphicsConversions.ToAspose(styleFont.akev(candidate));
            // On overflow, the collected text becomes a line and this word starts the next one; if
            // the first word alone overflows, the emitted line is empty.
            if (leftShift + sizeF.Width > fieldWidth)
            {
                list.Add(current);
                current = strArray[index];
                leftShift = 0.0f;
            }
            else if (leftShift + sizeF.Width == fieldWidth)
            {
                list.Add(candidate);
                current = string.Empty;
                leftShift = 0.0f;
            }
            else
                current = candidate;
        }
        // Any remaining words form the last line.
        if (!string.IsNullOrEmpty(current))
            list.Add(current);
        return list;
    }

    private static List<string> SplitLines(string text, TextFont styleFont, SelneNo.SizeF spineSize, float leftShift)
    {
        string[] strArray = text.Split(new char[1]
        {
            '\n'
        });
        List<string> list = new List<string>();
        // Only a positive frame width turns on wrapping; otherwise the newline-split pieces are
        // returned as they are. The left shift applies to the first piece only.
        if (spineSize.Width > 0.0)
        {
            float shift = leftShift;
            foreach (string line in strArray)
            {
                list.AddRange(WrapLine(line, styleFont, Math.Abs(spineSize.Width), shift));
                shift = 0.0f;
            }
        }
        else
            list.AddRange(strArray);
        return list;
    }

    private StyleState2 CreateStyleState(ResourceKey textCommandEmbedded, CdrStyle[] stylesCdr)
    {
        StyleState2 state = new StyleState2();
        int styleIndex = textCommandEmbedded.GetIndex();
        CdrStyle cdrStyle = (CdrStyle) null;
        if (stylesCdr != null && stylesCdr.Length > 0)
        {
            // A style index outside the range is clamped to the first or last style. An empty
            // style array uses the default style.
            int clamped = Math.Max(0, styleIndex);
            styleIndex = Math.Min(stylesCdr.Length - 1, clamped);
            cdrStyle = stylesCdr[styleIndex];
        }
        // The font size comes from the style and is converted for files before version 1600. A
        // weight above 600 sets bold, IsLinked adds italic and IsLocked adds underline.
        if (cdrStyle != null)
        {
            float fontSize;
            string fontName;
            SelneNo.FontStyle fontStyle;
            fontSize = (float) cdrStyle.FontSize;
            if (version < 1600)
                fontSize = CdrConversion.ToPixels(fontSize);
            fontName = cdrStyle.FontName;
            fontStyle = cdrStyle.FontWeight > 600 ? SelneNo.FontStyle.Bold : SelneNo.FontStyle.Regular;
            fontStyle |= cdrStyle.IsLinked ? SelneNo.FontStyle.Italic : SelneNo.FontStyle.Regular;
            fontStyle |= cdrStyle.IsLocked ? SelneNo.FontStyle.Underline : SelneNo.FontStyle.Regular;
            // A style without a fill color gets a solid fill in the default color.
            if (cdrStyle.Fill != null && cdrStyle.Fill.Color1 != null)
                state.SetFill(cdrStyle.Fill);
            else
            {
                state.SetFill(new CdrFill());
                state.GetFill().Color1 = new CdrColor() { RgbColorValue = this.defaultColor };
                state.GetFill().FillType = CdrFillType.Solid;
            }
            // A missing font name or a zero size falls back to the list's defaults.
            if (fontName == null)
                fontName = this.defaultFontName;
            if ((double) fontSize == 0.0)
                fontSize = this.defaultFontSize;
            state.SetStyleIndex(cdrStyle.Align);
            state.SetParent(FontFactory2.bajj().qky(fontName, fontSize, GraphicsConversions.ToDrawing(fontStyle)));
            state.SetOutline(cdrStyle.OutLine);
        }
        else
        {
            // Without a style, the run uses the default font at regular weight, style index 0 and
            // an empty fill.
            state.SetStyleIndex(0);
            state.SetParent(FontFactory2.bajj().qky(this.defaultFontName, this.defaultFontSize, GraphicsConversions.ToDrawing(SelneNo.FontStyle.Regular)));
            state.SetFill(new CdrFill());
        }
        return state;
    }
}
