/*
 * Turns a visited drawing tree into markup and holds several small helpers used around it.
 * MarkupWriter receives Visit calls for groups, shapes, images and text, writes elements through
 * the base-class writer, and resolves fill, stroke and clip ids from the shared DocumentSource3.
 * Consecutive plain text runs share one lazily opened wrapper element tracked by textGroupOpen;
 * group, shape, image and anchor visits close it first, and VisitEnd closes it before flushing.
 * TextSegment is a one-character layout entity, and BitStack keeps its first 64 bits in a ulong
 * and spills later bits into a growing int array. The remaining types wrap an exception, hold a
 * type-checked value, render a drawable into an image stream and join field code segments.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.IO;
using System.Runtime.CompilerServices;
using System.Text;
using ZenbeMex;
using ZenbeMex.Saving;

/// <summary>
/// Visitor that writes markup for each node; the base class supplies GetWriter, GetContext,
/// WriteStartElement/WriteEndElement and PrefixName, and the fields below carry state between
/// visits.
/// </summary>
internal sealed class MarkupWriter : MarkupWriterBase
{
    /// <summary>
    /// True while a wrapper opened by OpenTextGroup is still unclosed; it lets plain text runs
    /// share one wrapper and is cleared together with each end tag so start and end elements stay
    /// balanced.
    /// </summary>
    private bool textGroupOpen = false;
    /// <summary>
    /// Set only by Visit(BlockData); stays zero-sized if GetPageSize is read before a block is
    /// visited.
    /// </summary>
    private SizeF pageSize;
    private readonly DocumentSource3 source;

    /// <summary>
    /// One PathDataWriter reused for every shape's path data.
    /// </summary>
    private readonly PathDataWriter pathWriter = new PathDataWriter(true);

    internal MarkupWriter(DocumentSource3 documentSource) : base(documentSource)
    {
        source = documentSource;
    }

    internal override void Visit(BlockData block)
    {
        pageSize = block.GetSize();
    }

    internal override void VisitEnd()
    {
        // The text wrapper must be ended before flushing, or its end tag would never be written.
        CloseTextGroup();
        GetWriter().FlushWriter();
    }

    internal override void Visit(ShapeGroup group)
    {
        // Ends any open text wrapper so the group does not nest inside it.
        CloseTextGroup();
        WriteStartElement(group.GetDisplayInfo(), true);

        // Only a group that passes both base-class checks and has a transform gets this extra
        // self-closed element; it takes its position from the transform offsets, its size from the
        // display bounds, and a fixed looked-up fill value.
        if (IsEmptyField(group) && IsBlankContainer(group) && group.GetTransform() != null)
        {
            GetWriter().WriteStartElement(StringTable2.Lookup(-2076717074));
            GetWriter().WriteAttribute(StringTable2.Lookup(-2076896511), DateFormatter3.Format(group.GetTransform().GetOffsetX(), true));
            GetWriter().WriteAttribute(StringTable2.Lookup(-2076887426), DateFormatter3.Format(group.GetTransform().GetOffsetY(), true));
            GetWriter().WriteAttribute(StringTable2.Lookup(-2076904362), DateFormatter3.Format(group.GetDisplayInfo().GetBounds().Width, true));
            GetWriter().WriteAttribute(StringTable2.Lookup(-2076904322), DateFormatter3.Format(group.GetDisplayInfo().GetBounds().Height, true));
            GetWriter().WriteAttribute(StringTable2.Lookup(-2076715305), StringTable2.Lookup(-2076720842));
            GetWriter().EndElement();
        }

        // This element stays open through the group's children and is ended in
        // VisitEnd(ShapeGroup), so Visit and VisitEnd calls must pair up.
        GetWriter().WriteStartElement(StringTable2.Lookup(-2076847122));

        // A null or identity transform writes no attribute.
        if (group.GetTransform() != null && !group.GetTransform().IsIdentity())
        {
            GetWriter().WriteAttribute(StringTable2.Lookup(-2076847148), DateFormatter3.FormatTransform(group.GetTransform()));
        }

        // A clip with no valid resource id writes no reference; otherwise the id is inserted into
        // a looked-up format string.
        string clipId = source.GetResourceId(group.GetClip());
        if (StringHelper.IsValid(clipId))
        {
            GetWriter().WriteAttribute(StringTable2.Lookup(-2076717093), string.Format(StringTable2.Lookup(-2076717779), clipId));
        }
    }

    internal override void VisitEnd(ShapeGroup group)
    {
        CloseTextGroup();

        // Ends in reverse order of Visit(ShapeGroup): first the inner element, then the one opened
        // from the display info.
        GetWriter().EndElement();
        WriteEndElement(group.GetDisplayInfo());
    }

    internal override void Visit(DrawingShape shape)
    {
        CloseTextGroup();

        // Both ids are resolved before the element starts; without a pen the stroke id falls back
        // to a looked-up value, but all stroke attributes are inside the pen check below.
        string fillId = source.GetResourceId(shape.GetFill());
        string strokeId = shape.GetPen() != null ? source.GetResourceId(shape.GetPen().GetBrush()) : StringTable2.Lookup(-2076936680);

        GetWriter().WriteStartElement(StringTable2.Lookup(-2076937315));
        GetWriter().WriteAttribute(StringTable2.Lookup(-2076887090), pathWriter.BuildPath(shape.GetPath()));

        if (shape.GetTransform() != null && !shape.GetTransform().IsIdentity())
        {
            GetWriter().WriteAttribute(StringTable2.Lookup(-2076847148), DateFormatter3.FormatTransform(shape.GetTransform()));
        }

        string clipId = source.GetResourceId(shape.GetClip());
        if (StringHelper.IsValid(clipId))
        {
            GetWriter().WriteAttribute(StringTable2.Lookup(-2076717093), string.Format(StringTable2.Lookup(-2076717779), clipId));
        }

        if (shape.GetPen() != null)
        {
            // The attributes below read the adjusted copy, so AdjustPen's dash changes reach the
            // output while the shape's own pen keeps its values.
            NodeWriter2 pen = AdjustPen(shape.GetPen());

            // A zero width omits the attribute; the test reads the original pen, and AdjustPen
            // sets no width, so it matches the value written.
            if (!MathUtil.IsZero(shape.GetPen().GetWidth()))
            {
                GetWriter().WriteAttribute(StringTable2.Lookup(-2076720860), DateFormatter3.Format(pen.GetWidth(), true));
            }

            GetWriter().WriteAttributeIfChanged(StringTable2.Lookup(-2076720823), AddressFormatter.Format(pen.GetLineCap()), StringTable2.Lookup(-2076720772));
            GetWriter().WriteAttributeIfChanged(StringTable2.Lookup(-2076720791), AddressFormatter.Format(pen.GetLineJoin()), StringTable2.Lookup(-2076720749));
            GetWriter().WriteAttributeIfChanged(StringTable2.Lookup(-2076720753), DateFormatter3.Format(pen.GetMiterLimit(), true), StringTable2.Lookup(-2076955955));

            // Stroke id and stroke opacity are written only when the adjusted pen has a brush; the
            // opacity comes from ObjectExporter.GetAlpha of that brush.
            if (pen.GetBrush() != null)
            {
                GetWriter().WriteAttribute(StringTable2.Lookup(-2076718708), strokeId);
                float strokeAlpha = ObjectExporter.GetAlpha(pen.GetBrush());
                GetWriter().WriteAttributeIfChanged(StringTable2.Lookup(-2076720713), DateFormatter3.Format(strokeAlpha, false), StringTable2.Lookup(-2076898735));
            }

            // Dash data is written only for a non-solid style with a non-empty pattern. Offset and
            // pattern are kept in pen widths and scaled here: offset -0.5 with width 4 is written
            // as -2.
            if (pen.GetDashStyle() != DashStyle.Solid && pen.GetDashPattern() != null && pen.GetDashPattern().Length > 0)
            {
                GetWriter().WriteAttribute(StringTable2.Lookup(-2076720678), DateFormatter3.Format(pen.GetDashOffset() * pen.GetWidth(), true));
                GetWriter().WriteAttribute(StringTable2.Lookup(-2076720702), DateFormatter3.Format(pen.GetDashPattern(), pen.GetWidth()));
            }
        }

        // Unlike the clip id, the fill id is written without an IsValid check.
        GetWriter().WriteAttribute(StringTable2.Lookup(-2076715305), fillId);

        float fillAlpha = ObjectExporter.GetAlpha(shape.GetFill());
        GetWriter().WriteAttributeIfChanged(StringTable2.Lookup(-2076720661), DateFormatter3.Format(fillAlpha, false), StringTable2.Lookup(-2076898735));

        // FillMode.Alternate maps to one looked-up rule name and every other mode, such as
        // Winding, to the other.
        string fillRule = shape.GetPath().GetFillMode() == FillMode.Alternate ? StringTable2.Lookup(-2076721142) : StringTable2.Lookup(-2076721128);
        GetWriter().WriteAttribute(StringTable2.Lookup(-2076721148), fillRule);

        GetWriter().EndElement();
    }

    /// <summary>
    /// Returns a modified clone: for round line cap with round dash cap, or square line cap with
    /// flat dash cap, dashes shrink by 1 and gaps grow by 1, then a pattern repeated twice is
    /// halved. Example: {3, 1, 3, 1} becomes {2, 2, 2, 2}, then {2, 2}.
    /// </summary>
    private static NodeWriter2 AdjustPen(NodeWriter2 original)
    {
        var pen = original.Clone();
        // The array is read from the original and cloned before editing, so the original pen's
        // pattern is not changed in place.
        float[] pattern = original.GetDashPattern();

        if ((pen.GetLineCap() == LineCap.Round && pen.GetDashCap() == DashCap.Round)
            || pen.GetDashCap() == DashCap.Flat && pen.GetLineCap() == LineCap.Square)
        {
            // WMF logic in long double dash line:
            // decrements normal dashes, increments spaces between dashes and decrements line start offset by width * 0.5f
            pattern = (float[])pattern?.Clone();
            // A null pattern skips the loop; even indexes are dashes, odd indexes gaps.
            for (int index = 0; pattern != null && index < pattern.Length; index++)
            {
                if (MathUtil.IsOdd(index))
                    pattern[index]++;
                else
                    pattern[index]--;
            }

            // Only the flat dash cap case moves the offset; because offsets are multiplied by the
            // pen width when written, -0.5 here becomes half a width.
            if (pen.GetDashCap() == DashCap.Flat)
                pen.SetDashOffset(pen.GetDashOffset() - 0.5f);
        }

        // Collapse runs for every pen, adjusted or not, and may receive null.
        pen.SetDashPattern(CollapseRepeatedDashes(pattern));

        return pen;
    }

    /// <summary>
    /// Halves a pattern whose first half exactly equals its second half; null, length 0 or 1, and
    /// odd lengths come back unchanged.
    /// </summary>
    private static float[] CollapseRepeatedDashes(float[] pattern)
    {
        bool keep = pattern == null
            || pattern.Length <= 1
            || MathUtil.IsOdd(pattern.Length);
        if (keep)
            return pattern;

        // Sample: {280, 140, 280, 140} -> {280, 140}
        int half = pattern.Length / 2;
        float[] result = new float[half];
        for (int index = 0; index < half; index++)
        {
            // Exact float comparison; the first mismatch returns the original array, so {2, 1, 2,
            // 3} stays whole. Only one halving happens: eight 1s become four 1s.
            if (pattern[index] != pattern[index + half])
                return pattern;

            result[index] = pattern[index];
        }

        return result;
    }

    /// <summary>
    /// Writes an image element with data from GetContext().EncodeImage, sized to the display size,
    /// plus a transform mapping the source image size onto that display size at the image position.
    /// </summary>
    internal override void Visit(Border3 image)
    {
        CloseTextGroup();

        GetWriter().WriteStartElement(StringTable2.Lookup(-2076717642));

        var imageSize = source.GetImageSize(image.GetImageData(), image.GetImageFormat());
        var matrix = new TransformMatrix();

        // Scale is display size over source size, rounded by UnitConverter.Round, and applied
        // before the translation since both use Append: a 200x100 image drawn 100x50 at (10, 20)
        // gets scale 0.5, 0.5, then offset (10, 20).
        matrix.Scale((float)UnitConverter.Round(image.GetSize().Width / imageSize.Width), (float)UnitConverter.Round(image.GetSize().Height / imageSize.Height),
            MatrixOrder.Append);
        matrix.Translate(image.GetPosition().X, image.GetPosition().Y, MatrixOrder.Append);

        GetWriter().WriteAttribute(StringTable2.Lookup(-2076717652), StringTable2.Lookup(-2076957806) + GetContext().EncodeImage(image.GetImageData(), image.GetImageFormat(), imageSize));
        GetWriter().WriteAttribute(StringTable2.Lookup(-2076904362), DateFormatter3.Format(image.GetSize().Width, true));
        GetWriter().WriteAttribute(StringTable2.Lookup(-2076904322), DateFormatter3.Format(image.GetSize().Height, true));

        // With display size equal to source size at the origin the matrix stays identity and no
        // transform attribute is written.
        if (!matrix.IsIdentity())
            GetWriter().WriteAttribute(StringTable2.Lookup(-2076847148), DateFormatter3.FormatTransform(matrix));

        GetWriter().EndElement();
    }

    /// <summary>
    /// Picks one of two text writers by the options' text mode, both wrapped in the base element
    /// for the display info; this method itself does not end the text wrapper.
    /// </summary>
    internal override void Visit(ShapeNode2 text)
    {
        WriteStartElement(text.GetDisplayInfo(), true);

        string clipId = source.GetResourceId(text.GetClip());
        if (source.GetOptions().GetTextMode() == TextOutputMode.Glyphs)
            WriteGlyphs(text, clipId);
        else
            WriteText(text, clipId);

        WriteEndElement(text.GetDisplayInfo());
    }

    internal override void Visit(TextAnchor2 anchor)
    {
        // Writes an empty element carrying the anchor's normalized text passed through PrefixName.
        CloseTextGroup();

        GetWriter().WriteStartElement(StringTable2.Lookup(-2076847122));
        GetWriter().WriteAttribute(StringTable2.Lookup(-2076903949), PrefixName(anchor.GetNormalizedText()));
        GetWriter().EndElement();
    }

    internal override void Visit(PlacedTextLine line)
    {
    }

    internal override void Visit(Hyperlink2 hyperlink)
    {
    }

    internal SizeF GetPageSize()
    {
        return pageSize;
    }

    /// <summary>
    /// Writes a run as a text element inside the shared wrapper. Right-to-left runs and runs with a
    /// transform or clip get a wrapper of their own, ended before and after them, so their
    /// transform and clip attributes cannot apply to neighbouring runs; other runs reuse an open
    /// wrapper.
    /// </summary>
    private void WriteText(ShapeNode2 text, string clipId)
    {
        // Text and font are registered with the context before any output, in both text modes.
        GetContext().RegisterText(text.GetText(), text.GetFont(), text.IsRightToLeft(), text.GetFontEmbedding());

        // A non-null identity transform still isolates the run, although no transform attribute is
        // written for it.
        bool hasTransform = text.GetTransform() != null;
        bool hasClip = StringHelper.IsValid(clipId);

        if (text.IsRightToLeft() || hasTransform || hasClip)
            CloseTextGroup();

        OpenTextGroup();

        // These attributes are written only for isolated runs, onto the wrapper opened just above.
        if (hasTransform && !text.GetTransform().IsIdentity())
        {
            GetWriter().WriteAttribute(StringTable2.Lookup(-2076847148), DateFormatter3.FormatTransform(text.GetTransform()));
        }

        if (hasClip)
        {
            GetWriter().WriteAttribute(StringTable2.Lookup(-2076717093), string.Format(StringTable2.Lookup(-2076717779), clipId));
        }

        GetWriter().WriteStartElement(StringTable2.Lookup(-2076721100));

        GetWriter().WriteAttribute(StringTable2.Lookup(-2076896511), DateFormatter3.Format(text.GetPosition().X, true));
        GetWriter().WriteAttribute(StringTable2.Lookup(-2076887426), DateFormatter3.Format(text.GetPosition().Y, true));
        GetWriter().WriteAttribute(StringTable2.Lookup(-2076939887), DateFormatter3.Format(text.GetFont().GetStyle()));

        WriteFont(text.GetFont());

        GetWriter().WriteAttribute(StringTable2.Lookup(-2076936242), DateFormatter3.Format(text.GetFont().GetSize(), true));

        if (!MathUtil.IsZero(text.GetLetterSpacing()))
        {
            GetWriter().WriteAttribute(StringTable2.Lookup(-2076940039), DateFormatter3.Format(text.GetLetterSpacing(), true));
        }

        GetWriter().WriteAttribute(StringTable2.Lookup(-2076715305), AddressFormatter.Format(text.GetColor()));

        // Alpha 0-255 becomes 0-1 and is written only below full opacity; alpha 128 gives about
        // 0.502.
        float opacity = text.GetColor().GetAlpha() / 255f;
        if (opacity < 1)
        {
            GetWriter().WriteAttributeIfChanged(StringTable2.Lookup(-2076720661), DateFormatter3.Format(opacity, false), StringTable2.Lookup(-2076898735));
        }

        // An outline colour is written under the same attribute name used for the pen stroke id,
        // only when not Empty.
        if (text.GetOutlineColor() != ColorValue2.Empty)
        {
            GetWriter().WriteAttribute(StringTable2.Lookup(-2076718708), AddressFormatter.Format(text.GetOutlineColor()));
        }

        var style = new StyleBuilder();
        // A run longer than one character that begins with a fixed looked-up prefix adds one style
        // entry; single-character runs never do.
        if (text.GetText().Length > 1 && text.GetText().StartsWith(StringTable2.Lookup(-2076895500), StringComparison.Ordinal))
            style.Add(StringTable2.Lookup(-2076936272), StringTable2.Lookup(-2076936282));

        // Right-to-left runs pass their content through UnicodeHelper2.ToLowerChars and add three
        // fixed style entries; left-to-right content goes out as given.
        string content = text.IsRightToLeft() ? UnicodeHelper2.ToLowerChars(text.GetText()) : text.GetText();

        if (text.IsRightToLeft())
        {
            style.Add(StringTable2.Lookup(-2076940242), StringTable2.Lookup(-2076849680));
            style.Add(StringTable2.Lookup(-2076721120), StringTable2.Lookup(-2076934422));
            style.Add(StringTable2.Lookup(-2076721066), StringTable2.Lookup(-2076721029));
        }

        // The style attribute is omitted when no entry was added.
        if (!style.IsEmpty())
            GetWriter().WriteAttribute(StringTable2.Lookup(-2076937115), style.ToString());

        GetWriter().WriteEscapedString(content);

        GetWriter().EndElement();

        if (text.IsRightToLeft() || hasTransform || hasClip)
            CloseTextGroup();
    }

    /// <summary>
    /// Fonts with embedded data delegate their attributes to DateFormatter3.WriteFont; others get
    /// the family name and a fallback value, both formatted by AddressFormatter.
    /// </summary>
    private void WriteFont(FontBase font)
    {
        if (font.GetFontInfo().GetEmbeddedData() != null)
        {
            DateFormatter3.WriteFont(GetWriter(), font.GetFontInfo());
        }
        else
        {
            GetWriter().WriteAttribute(StringTable2.Lookup(-2076939850), AddressFormatter.Format(font.GetFamilyName()));
            GetWriter().WriteAttribute(StringTable2.Lookup(-2076939897), AddressFormatter.FormatFallback(font.GetFamilyName()));
        }
    }

    /// <summary>
    /// Opens the wrapper at most once; calls while it is open do nothing, which is what lets plain
    /// runs share it.
    /// </summary>
    private void OpenTextGroup()
    {
        if (!textGroupOpen)
        {
            GetWriter().WriteStartElement(StringTable2.Lookup(-2076721033));
            textGroupOpen = true;
        }
    }

    /// <summary>
    /// Ends the wrapper only if one is open and the text mode allows it, clearing the flag in the
    /// same step so a later call cannot end an unrelated element.
    /// </summary>
    private void CloseTextGroup()
    {
        if (textGroupOpen && CanCloseTextGroup())
        {
            GetWriter().EndElement();
            textGroupOpen = false;
        }
    }

    /// <summary>
    /// Writes a run as one element per code point, each referencing a glyph by font id and code
    /// point, inside one group carrying colour, clip and a combined transform; the shared text
    /// wrapper is neither used nor ended here.
    /// </summary>
    private void WriteGlyphs(ShapeNode2 text, string clipId)
    {
        // Font size divided by 20480 gives the group's scale: size 10.24 gives 0.0005.
        float scale = text.GetFont().GetSize() / 20480f;

        GetContext().RegisterText(text.GetText(), text.GetFont(), text.IsRightToLeft(), text.GetFontEmbedding());

        GetWriter().WriteStartElement(StringTable2.Lookup(-2076847122));

        GetWriter().WriteAttribute(StringTable2.Lookup(-2076715305), AddressFormatter.Format(text.GetColor()));

        if (StringHelper.IsValid(clipId))
        {
            GetWriter().WriteAttribute(StringTable2.Lookup(-2076717093), string.Format(StringTable2.Lookup(-2076717779), clipId));
        }

        // Build order matters: scale and position first, the node's transform appended after them,
        // and the italic transform prepended so it acts on glyph coordinates before scaling.
        var transform = new TransformMatrix(scale, 0, 0, scale, text.GetPosition().X, text.GetPosition().Y);
        if (!TransformMatrix.IsNullOrIdentity(text.GetTransform()))
            transform.Multiply(text.GetTransform(), MatrixOrder.Append);
        if (text.GetFont().HasSimulatedItalic())
            transform.Multiply(text.GetItalicTransform(), MatrixOrder.Prepend);
        if (!transform.IsIdentity())
            GetWriter().WriteAttribute(StringTable2.Lookup(-2076847148), DateFormatter3.FormatTransform(transform));

        // Simulated bold adds an outline in the text colour; its width is in the scaled space, so
        // at size 20 it becomes 819.19995 × 20 / 20480 ≈ 0.8.
        if (text.GetFont().HasSimulatedBold())
        {
            GetWriter().WriteAttribute(StringTable2.Lookup(-2076718708), AddressFormatter.Format(text.GetColor()));
            GetWriter().WriteAttribute(StringTable2.Lookup(-2076720860), DateFormatter3.Format(819.19995f, true));
        }

        string fontId = GetContext().GetFontId(text.GetFont().GetFontInfo());
        float offset = 0;

        // Each glyph is written at the current offset and only then advanced by its font-metric
        // advance converted by MarkupDocumentWriter.ToPoints, so the first glyph sits at 0.
        foreach (var codePoint in new CodePointEnumerator(text.GetText()))
        {
            GetWriter().WriteStartElement(StringTable2.Lookup(-2076717642));
            GetWriter().WriteAttribute(StringTable2.Lookup(-2076896511), DateFormatter3.Format(offset, true));

            GetWriter().WriteAttribute(StringTable2.Lookup(-2076717652), string.Format(StringTable2.Lookup(-2076721044), fontId, codePoint));
            
            GetWriter().EndElement();
            offset += MarkupDocumentWriter.ToPoints(text.GetFont().GetFontInfo().GetMetrics().GetGlyph(codePoint).GetAdvance(), text.GetFont().GetFontInfo());
        }

        // Ends the group opened at the start of this method.
        GetWriter().EndElement();
    }

    /// <summary>
    /// In Glyphs mode CloseTextGroup never ends the wrapper; WriteText, the only caller of
    /// OpenTextGroup, runs only in the other modes.
    /// </summary>
    private bool CanCloseTextGroup()
    {
        switch (source.GetOptions().GetTextMode())
        {
            case TextOutputMode.Glyphs:
                return false;
            default:
                return true;
        }
    }
}

/// <summary>
/// Layout entity holding one string that counts as a single character; its width comes from the
/// owning document's measurer unless it starts with a bidirectional formatting mark.
/// </summary>
internal sealed class TextSegment : LayoutEntity
{
    private readonly string text;

    internal TextSegment(string text)
    {
        this.text = text;
    }

    internal override LayoutEntity Clone()
    {
        // A new segment on the same string, with CopyTo copying the base entity state onto it.
        LayoutEntity clone = new TextSegment(Text);
        CopyTo(clone);
        return clone;
    }

    internal override int EntityKind => 9754;

    /// <summary>
    /// Counts as one character whatever the string length.
    /// </summary>
    internal override int CharCount => 1;

    internal override string Text => text;

    internal override int ContentWidth
    {
        get
        {
            // Only the first character is checked, and the text must be non-empty or the indexer
            // throws IndexOutOfRangeException; a listed mark gives 0, anything else is measured
            // whole.
            switch (text[0])
            {
                // Zero width for ALM, LRM, RLM, LRE, RLE, PDF, LRO, RLO
                case '\u061C':
                case '\u200E':
                case '\u200F':
                case '\u202A':
                case '\u202B':
                case '\u202C':
                case '\u202D':
                case '\u202E':
                    return 0;
            }

            return Document().GetMeasurer().MeasureWidth(text);
        }
    }
}

// Bit array structure supporting pushing
// single bit values without much performance penalty
internal struct BitStack
{
    /// <summary>
    /// Bits past the first 64, packed 32 per int and allocated on the first overflow.
    /// </summary>
    private int[] overflowBits;
    /// <summary>
    /// The first 64 bits pushed, newest in bit 0.
    /// </summary>
    private ulong bits;
    /// <summary>
    /// Total bits on the stack, including those in overflowBits.
    /// </summary>
    private int count;

    public int Count()
    {
        return count;
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public void PushOne()
    {
        // Below 64 the bit shifts into bits; from the 65th bit on it goes to overflowBits at
        // position count - 64.
        if (count < 64)
            bits = (bits << 1) | 1;
        else
            SetOverflowBit(true);

        count += 1;
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public void PushZero()
    {
        if (count < 64)
            bits = (bits << 1);
        else
            SetOverflowBit(false);

        count += 1;
    }

    /// <summary>
    /// Writes the bit at overflow position count - 64 before the caller increments count; count 100
    /// gives position 36, word 1, bit 4. Clearing explicitly matters because popping leaves old
    /// bits in the array.
    /// </summary>
    [MethodImpl(MethodImplOptions.NoInlining)]
    void SetOverflowBit(bool value)
    {
        if (overflowBits == null)
        {
            overflowBits = new int[2];
        }

        int bit;
        int word = GetWordIndex(count - 64, out bit);

        if (word >= overflowBits.Length)
            Grow(word);

        int current = overflowBits[word];

        if (value)
            current |= 1 << bit;
        else
            current &= ~(1 << bit);

        overflowBits[word] = current;
    }

    /// <summary>
    /// Removes the top bit and returns the bit now on top, not the removed one: after pushing 1
    /// then 0, PopBit returns true.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public bool PopBit()
    {
        count -= 1;

        bool b;

        if (count < 64)
        {
            bits = bits >> 1;
            b = (bits & 1) != 0;
        }
        else if (count == 64)
        {
            b = (bits & 1) != 0;
        }
        else
        {
            b = GetOverflowBit();
        }

        return b;
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    bool GetOverflowBit()
    {
        var position = count - 64 - 1;
        int bit;
        int word = GetWordIndex(position, out bit);

        return (overflowBits[word] & (1 << bit)) != 0;
    }

    /// <summary>
    /// Grows to index + 1 ints or double the length, whichever is larger: index 2 at length 2 gives
    /// 4, index 9 gives 10.
    /// </summary>
    void Grow(int index)
    {
        int newSize = System.Math.Max(index + 1, overflowBits.Length * 2);
        Array.Resize(ref overflowBits, newSize);
    }

    /// <summary>
    /// Adds one to count and replaces the in-word bits with a single 1; on an empty stack this
    /// matches PushOne.
    /// </summary>
    public void ResetToOne()
    {
        count += 1;
        bits = 1;
    }

    /// <summary>
    /// Adds one to count and clears the in-word bits; on an empty stack this matches PushZero.
    /// </summary>
    public void ResetToZero()
    {
        count += 1;
        bits = 0;
    }

    /// <summary>
    /// Splits a bit position into a 32-bit word and bit within it: 36 gives word 1, bit 4.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    private static int GetWordIndex(int position, out int bit)
    {
        var word = (uint)position / 32;
        bit = position & 31;

        return (int)word;
    }
}

/// <summary>
/// Exception with a fixed looked-up message wrapping another exception as its inner exception.
/// </summary>
internal sealed class ProcessingException3 : Exception
{
    public ProcessingException3(Exception innerException)
        : base(StringTable2.Lookup(-2077088437), innerException)
    {
    }
}

/// <summary>
/// Holds a value with a declared Type, checked once at construction.
/// </summary>
internal sealed class ConstantExpression2 : ConversionContext2
{
    private readonly Type type;
    private readonly ServiceRegistrationKind kind = ServiceRegistrationKind.Constant;

    public ConstantExpression2(Type type, object value)
        : base(ServiceLifetimeDescriptor.GetDefault())
    {
        // A null type throws ArgumentNullException; a null value is accepted for any type, but a
        // non-null value that is not an instance of the type throws ArgumentException.
        this.type = type ?? throw new ArgumentNullException(StringTable2.Lookup(-2076529868));
        if (value != null && !type.IsInstanceOfType(value))
        {
            throw new ArgumentException(
                ResourceFormatter.Format(ResourceFormatter.GetTypeMismatchMessage(), value.GetType(), type));
        }

        SetStoredValue(value);
    }

    internal object GetValue()
    {
        return GetStoredValue();
    }

    public override Type ExpressionType
    {
        get { return type; }
    }

    public override Type RuntimeType
    {
        // Reports the value's actual type, or the declared type for null: declared object with
        // value "x" gives string.
        get { return GetValue()?.GetType() ?? type; }
    }

    public override ServiceRegistrationKind NodeKind
    {
        get { return kind; }
    }
}

/// <summary>
/// Holds a drawable, page size, clip flag and chain, and renders the drawable into a stream in a
/// requested format.
/// </summary>
internal sealed class ImageExportJob
{
    private readonly SizeF pageSize;
    private readonly Drawable document;
    private readonly bool clipToPage;
    private readonly IChainable chain;

    internal ImageExportJob(Drawable document, SizeF pageSize, bool clipToPage, IChainable chain)
    {
        this.document = document;
        this.pageSize = pageSize;
        this.clipToPage = clipToPage;
        this.chain = chain;
    }

    internal void Save(Stream stream, ImageFormat3 format)
    {
        // Only the format varies per call; the renderer choice, anti-aliasing, resolution 72 and
        // unoptimised output are fixed.
        var options = new ImageSaveOptions(FileFormatUtil.FromImageFormat(format));

        options.UseGdiEmfRenderer = false;
        options.UseAntiAliasing = true;
        options.Resolution = 72;
        options.SetOptimizeOutput(false);

        DrawableRenderer.Render(GetDocument(), GetPageSize(), stream, options, chain);
    }

    internal SizeF GetPageSize()
    {
        return pageSize;
    }

    internal Drawable GetDocument()
    {
        return document;
    }

    internal bool ShouldClipToPage()
    {
        return clipToPage;
    }
}

/// <summary>
/// Rejoins a field code by splitting it with FieldCode.Split and appending each segment's text in
/// order.
/// </summary>
internal static class SegmentJoiner
{
    public static string ConcatenateSegments(string code)
    {
        var segments = FieldCode.Split(code);
        var builder = new StringBuilder();

        foreach (var segment in segments)
            builder.Append(segment.GetText());

        return builder.ToString();
    }
}
