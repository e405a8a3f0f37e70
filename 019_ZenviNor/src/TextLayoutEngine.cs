/*
 * Turns a string into placed glyph elements and derives underline and strikeout rectangles from
 * placed elements. LayoutText and LayoutTextIndexed have a TextLayouter2 split the text into lines
 * inside a rectangle. PlaceGlyphs then positions each line, taking a horizontal offset from text
 * alignment and the right-to-left flag, and a vertical offset from line alignment and line count.
 * LayoutGlyphs instead lays the characters out one after another from a start point using the
 * cache's advances, optionally shifted through ApplyTransform. CollectBoxes works on any such
 * element list and emits one rectangle per run of equal scale. The cache supplies glyph entries
 * and WeightBlock metrics, and the layout supplies settings that MeasureLineWidth briefly alters.
 */
using System.Collections.Generic;

/// <summary>
/// Represents TEXT string layout
/// </summary>
internal sealed class TextLayoutEngine
{
    /// <summary>
    /// Provides glyph entries through GetOrAddEntry and the WeightBlock whose values drive vertical
    /// offsets. Each layout entry point fetches that WeightBlock afresh on every call.
    /// </summary>
    private SessionCache cache;
    /// <summary>
    /// Source of all layout settings. It is only written by MeasureLineWidth, which changes three
    /// settings and puts them back before returning.
    /// </summary>
    private TextLayout3 layout;

    /// <summary>
    /// Initializes a new instance of the <see cref="TextLayoutEngine" /> class.
    /// </summary>
    /// <param name="cache">The cache used to get glyph metrics.</param>
    /// <param name="layout">Container for text render properties.</param>
    public TextLayoutEngine(SessionCache cache, TextLayout3 layout)
    {
        this.cache = cache;
        this.layout = layout;
    }

    /// <summary>
    /// Gets a single line under text.
    /// </summary>
    /// <param name="baseline">Base Y coordinate of the line.</param>
    /// <param name="left">First X coordinate.</param>
    /// <param name="right">Last X coordinate.</param>
    /// <param name="offset">Shift of the line from the base coordinate.</param>
    /// <param name="thickness">Line thickness.</param>
    /// <returns>Line under TEXT string</returns>
    public static IntRect CreateLineBox(float baseline, int left, int right, float offset, float thickness)
    {
        IntRect box;
        box = default(IntRect);
        // Thickness is rounded away from zero, and a result of 0 is raised to 1, so a thin line
        // such as 0.4 still covers one pixel row.
        int height = (int)System.Math.Round((double)thickness, System.MidpointRounding.AwayFromZero);
        if (height == 0)
        {
            height = 1;
        }
        // The line is centred on baseline minus offset. For example, baseline 100, offset 10 and
        // thickness 3 give height 3 and top Round(88.5) = 89 with away-from-zero rounding, so
        // bottom is 92.
        int top = (int)System.Math.Round((double)(baseline - offset - height / 2f), System.MidpointRounding.AwayFromZero);
        int bottom = top + height;
        box.SetBounds(left, top, right, bottom);
        return box;
    }

    /// <summary>
    /// Gets underline for the text layout.
    /// </summary>
    /// <param name="elements">Placed glyphs of the text.</param>
    /// <param name="weights">Metrics of the lines.</param>
    /// <param name="flags">TEXT layout line decorations to be added.</param>
    /// <returns>All underlines.</returns>
    public static System.Collections.Generic.List<IntRect> CollectBoxes(System.Collections.Generic.List<PlacedElement2> elements, WeightBlock weights, FontFlags2 flags)
    {
        System.Collections.Generic.List<IntRect> boxes = new System.Collections.Generic.List<IntRect>();
        // Underline uses WeightBlock values 5 and 6 as offset and thickness, and strikeout uses
        // values 3 and 4. With both flags set, the underline rectangles come first in the list.
        if ((flags & FontFlags2.Underline) != 0)
        {
            boxes.AddRange(CreateDecorationLines(elements, weights.GetWeight5(), weights.GetWeight6()));
        }
        if ((flags & FontFlags2.Strikeout) != 0)
        {
            boxes.AddRange(CreateDecorationLines(elements, weights.GetWeight3(), weights.GetWeight4()));
        }
        // With neither flag set, or with no elements, the returned list is empty rather than null.
        return boxes;
    }

    /// <summary>
    /// Creates text layout lines.
    /// </summary>
    /// <param name="text">Text to get layout.</param>
    /// <param name="rect">Text rect, used to calculate the position where to split text.</param>
    public System.Collections.Generic.List<PlacedElement2> LayoutText(string text, FloatRect2 rect)
    {
        // Null or empty text returns null here, unlike LayoutGlyphs, which returns an empty list.
        if (string.IsNullOrEmpty(text))
        {
            return null;
        }
        WeightBlock weights = cache.GetBackendHandle();
        // Wrapping, kerning, fallback, format flags and tab offset all come from layout. The
        // Flattened split mode is what separates this path from LayoutTextIndexed.
        TextLayouter2 layouter = new TextLayouter2(cache, layout.GetWordWrap(), layout.GetUseKerning(), layout.GetAllowFallback(), layout.GetDigitSubstitution(), TextSplitMode.Flattened, layout.GetTabOffset());
        ItemGroup4[] lines = layouter.LayoutFlattened(text, rect);
        // A layouter that produces no lines also yields null.
        if (lines == null || lines.Length == 0)
        {
            return null;
        }
        // A single line is placed with a line count of 1 for vertical alignment. Several lines
        // share one vertical offset computed from their total count.
        if (lines.Length == 1)
        {
            return LayoutSingleLine(lines[0], rect, weights);
        }
        return LayoutLines(lines, rect, weights);
    }

    /// <summary>
    /// Gets the lines for the text layout.
    /// </summary>
    /// <param name="text">Text to get layout.</param>
    /// <param name="rect">Text rect, used to calculate the position where to split text.</param>
    public System.Collections.Generic.Dictionary<int, ChainNode> LayoutTextIndexed(string text, FloatRect2 rect)
    {
        if (string.IsNullOrEmpty(text))
        {
            return null;
        }
        ItemGroup4[] lines;
        ItemGroup4 line;
        int charIndex;
        System.Collections.Generic.Dictionary<int, ChainNode> nodes;
        int itemIndex, lineIndex;
        WeightBlock weights = cache.GetBackendHandle();
        // Same pipeline as LayoutText, but with TextSplitMode.Indexed; the result is keyed by
        // source character index instead of being a flat list.
        TextLayouter2 layouter = new TextLayouter2(cache, layout.GetWordWrap(), layout.GetUseKerning(), layout.GetAllowFallback(), layout.GetDigitSubstitution(), TextSplitMode.Indexed, layout.GetTabOffset());
        lines = layouter.LayoutFlattened(text, rect);
        if (lines == null || lines.Length == 0)
        {
            return null;
        }
        // Each key is an item's source character index, and each ChainNode wraps that item's
        // placed element. A repeated index would make Dictionary.Add throw.
        nodes = new System.Collections.Generic.Dictionary<int, ChainNode>();
        if (lines.Length == 1)
        {
            ItemGroup4 single = lines[0];
            System.Collections.Generic.List<PlacedElement2> elements = LayoutSingleLine(single, rect, weights);
            // Items and elements are paired by position, which relies on PlaceGlyphs emitting
            // exactly one element per item, in item order.
            for (itemIndex = 0; itemIndex < elements.Count; itemIndex++)
            {
                int key = single.GetItems()[itemIndex].GetCharInfo().GetIndex();
                ChainNode node = new ChainNode();
                node.SetContent(elements[itemIndex]);
                nodes.Add(key, node);
            }
        }
        else
        {
            int position, nextKey;
            // Elements from all lines are concatenated in line order, so position walks them in
            // step with the nested item loops.
            System.Collections.Generic.List<PlacedElement2> elements = LayoutLines(lines, rect, weights);
            position = 0;
            for (lineIndex = 0; lineIndex < lines.Length; lineIndex++)
            {
                line = lines[lineIndex];
                foreach (Item2 item in line.GetItems())
                {
                    int key = item.GetCharInfo().GetIndex();
                    ChainNode node = new ChainNode();
                    node.SetContent(elements[position++]);
                    nodes.Add(key, node);
                }
                // Trailing-space chaining applies only between lines, never after the last one,
                // and only when MeasureTrailingSpaces is set in the format flags.
                if (lineIndex < lines.Length - 1 && (layout.GetDigitSubstitution() & FormatFlags.MeasureTrailingSpaces) == FormatFlags.MeasureTrailingSpaces)
                {
                    // Scans backwards for the last space that directly follows a non-space item.
                    // charIndex stops at 1, so the first item is never tested as the space.
                    for (charIndex = line.GetItems().Length - 1; charIndex > 0; charIndex--)
                    {
                        if (line.GetItems()[charIndex].GetCharInfo().GetCategory() == BoundingBox9.Space && line.GetItems()[charIndex - 1].GetCharInfo().GetCategory() != BoundingBox9.Space)
                        {
                            // The limit is the rect's left edge plus the width of the line's text
                            // without trailing whitespace, measured by MeasureLineWidth.
                            float limit = rect.Left + MeasureLineWidth(line.ToString().TrimEnd());
                            // A space whose right edge reaches or passes the limit leaves the
                            // dictionary unchanged and ends the scan.
                            if (!(line.GetItems()[charIndex].GetBounds().Right < limit))
                            {
                                break;
                            }
                            nextKey = line.GetItems()[charIndex].GetCharInfo().GetIndex();
                            int previousKey = line.GetItems()[charIndex - 1].GetCharInfo().GetIndex();
                            // Otherwise the space's node is linked after the preceding character's
                            // node and its own key is removed, so it stays reachable only through
                            // that chain. Only the first such space from the end is handled.
                            nodes[previousKey].SetNextNode(nodes[nextKey]);
                            nodes.Remove(nextKey);
                            break;
                        }
                    }
                }
            }
        }
        return nodes;
    }

    /// <summary>
    /// Creates text layout lines.
    /// </summary>
    /// <param name="text">Text to get layout.</param>
    /// <param name="x">Text's X coordinate.</param>
    /// <param name="y">Text's Y coordinate.</param>
    public System.Collections.Generic.List<PlacedElement2> LayoutGlyphs(string text, float x, float y, bool ignoreTransform, AffineMatrix3 matrix)
    {
        CacheEntry2 glyph;
        int index;
        System.Collections.Generic.List<PlacedElement2> elements = new System.Collections.Generic.List<PlacedElement2>();
        // Empty input returns an empty list, not null.
        if (string.IsNullOrEmpty(text))
        {
            return elements;
        }
        float offsetY;
        WeightBlock weights = cache.GetBackendHandle();
        // Glyphs are normally shifted down by WeightBlock value 0. With ignoreTransform both
        // shifts become zero.
        offsetY = weights.GetWeight0();
        float offsetX = 0f;
        if (ignoreTransform)
        {
            offsetX = 0f;
            offsetY = 0f;
        }
        else
        {
            // The starting shift (0, value 0) is rewritten in place by ApplyTransform, using the
            // matrix's linear part and value 0 as the scale.
            ApplyTransform(matrix, weights.GetWeight0(), ref offsetX, ref offsetY);
        }
        for (index = 0; index < text.Length; index++)
        {
            // ConvertToUtf32 merges a surrogate pair into one code point. The increment further
            // down skips the low surrogate, so each pair yields exactly one element.
            int codePoint = char.ConvertToUtf32(text, index);
            glyph = cache.GetOrAddEntry(codePoint);
            // These positions use Math.Round's default to-even rounding, so 2.5 becomes 2.
            // CreateLineBox and GetGlyphLeft round away from zero instead.
            int left = (int)System.Math.Round((double)(x + glyph.GetOffsetX() + offsetX));
            int top = (int)System.Math.Round((double)(y + glyph.GetOffsetY() + offsetY));
            // The stored baseline is y plus the vertical shift, and no clip rectangle is attached.
            elements.Add(new PlacedElement2(glyph, left, top, y + offsetY, default(System.Nullable<IntRect>)));
            // The pen moves by the glyph's own x and y advances, so the next glyph starts where
            // this one ends.
            x += glyph.GetAdvanceX();
            y += glyph.GetAdvanceY();
            if (char.IsSurrogatePair(text, index))
            {
                index++;
            }
        }
        return elements;
    }

    /// <summary>
    /// Applies a matrix shift to the specified point.
    /// </summary>
    /// <param name="matrix">The matrix containing coordinate shift.</param>
    /// <param name="startY">The start y coordinate.</param>
    /// <param name="x">The x coordinate to translate.</param>
    /// <param name="y">The y coordinate to translate.</param>
    public void ApplyTransform(AffineMatrix3 matrix, float startY, ref float x, ref float y)
    {
        AffineMatrix3 rotation;
        // The uniform scale by startY is combined with only the matrix's 2x2 part. Translation is
        // left at zero, so only direction and scale affect the result.
        AffineMatrix3 transform = new AffineMatrix3();
        transform.SetScale(startY, startY);
        AffineMatrix3 result;
        AffineMatrix3 linear = new AffineMatrix3();
        linear.SetElements(matrix.GetM11(), matrix.GetM12(), 0f, matrix.GetM21(), matrix.GetM22(), 0f, 0f, 0f, 1f);

        transform.Multiply(linear);
        // Mapping the unit x vector through that transform gives the direction from which
        // FromDirection builds the rotation.
        Vector22[] direction = new Vector22[] { new Vector22(1f, 0f) };
        transform.TransformVectors(direction, 1);

        rotation = new AffineMatrix3();
        AffineMatrix3.FromDirection(direction[0], rotation);
        result = new AffineMatrix3();
        // result keeps rotation's offsets, negates both off-diagonal terms, and takes M22 from
        // MatchSign applied to rotation's M22 and the input matrix's M22.
        result.SetElements(rotation.GetM11(), -rotation.GetM12(), rotation.GetOffsetX(), -rotation.GetM21(), MathUtil2.MatchSign(rotation.GetM22(), matrix.GetM22()), rotation.GetOffsetY(), 0f, 0f, 1f);

        Vector22 point;
        point = default(Vector22);
        // The point is mapped through result's transform delegate and written back into x and y.
        result.GetTransformPoint().Invoke(result, x, y, ref point);

        x = point.X;
        y = point.Y;
    }

    private static System.Collections.Generic.List<IntRect> CreateDecorationLines(System.Collections.Generic.List<PlacedElement2> elements, float offset, float thickness)
    {
        int index, left, right;
        System.Collections.Generic.List<IntRect> lines = new System.Collections.Generic.List<IntRect>();
        // Null or empty elements give an empty list.
        if (elements == null || elements.Count == 0)
        {
            return lines;
        }
        PlacedElement2 element = elements[0];
        float scale = element.GetScale();
        // A run starts at the first glyph's left, and right starts equal to left. Only glyphs with
        // a positive anchor width move right, so zero-width glyphs add no length.
        left = GetGlyphLeft(elements[0]);
        right = left;
        element = elements[0];
        if (element.GetAnchor().GetWidth() > 0)
        {
            right = GetGlyphRight(elements[0]);
        }
        for (index = 1; index < elements.Count; index++)
        {
            element = elements[index];
            // A change of scale closes the current run, passing its scale as CreateLineBox's
            // baseline argument, and starts a new run at this glyph.
            if (element.GetScale() != scale)
            {
                lines.Add(CreateLineBox(scale, left, right, offset, thickness));
                element = elements[index];
                scale = element.GetScale();
                left = GetGlyphLeft(elements[index]);
                right = left;
            }
            element = elements[index];
            if (element.GetAnchor().GetWidth() > 0)
            {
                right = GetGlyphRight(elements[index]);
            }
        }
        // The last run is always emitted, so non-empty input yields at least one rectangle.
        lines.Add(CreateLineBox(scale, left, right, offset, thickness));
        return lines;
    }

    private static int GetGlyphLeft(PlacedElement2 element)
    {
        // Both terms are rounded away from zero before subtracting. For example, offset Left 10.5
        // and anchor OffsetX 1.5 give 11 - 2 = 9.
        return (int)System.Math.Round((double)element.GetOffset().Left, System.MidpointRounding.AwayFromZero) - (int)System.Math.Round((double)element.GetAnchor().GetOffsetX(), System.MidpointRounding.AwayFromZero);
    }

    private static int GetGlyphRight(PlacedElement2 element)
    {
        // The advance is widened by 3 percent before rounding. For example, advance 50 gives
        // Round(51.5) = 52, so a left of 9 yields a right edge of 61.
        return GetGlyphLeft(element) + (int)System.Math.Round((double)(element.GetAnchor().GetAdvanceX() * 1.03f), System.MidpointRounding.AwayFromZero);
    }

    private System.Collections.Generic.List<PlacedElement2> LayoutSingleLine(ItemGroup4 line, FloatRect2 rect, WeightBlock weights)
    {
        return PlaceGlyphs(line, GetHorizontalOffset(line, rect), GetVerticalOffset(1, rect, weights), rect);
    }

    private System.Collections.Generic.List<PlacedElement2> LayoutLines(ItemGroup4[] lines, FloatRect2 rect, WeightBlock weights)
    {
        System.Collections.Generic.List<PlacedElement2> elements = new System.Collections.Generic.List<PlacedElement2>();
        foreach (ItemGroup4 line in lines)
        {
            // Each line gets its own horizontal offset from its width, but every line shares the
            // vertical offset for the full count. Vertical separation between lines comes from
            // each item's bounds Top.
            elements.AddRange(PlaceGlyphs(line, GetHorizontalOffset(line, rect), GetVerticalOffset(lines.Length, rect, weights), rect));
        }
        return elements;
    }

    private float GetVerticalOffset(int lineCount, FloatRect2 rect, WeightBlock weights)
    {
        // With WeightBlock value 0 = 10, value 2 = 20, rect height 100, two lines and eighth font
        // size 4, Near gives 10, Center gives 10 + 50 - 22 = 38, and Far gives 10 + 100 - 44 = 66.
        switch (layout.GetLineAlignment())
        {
        default:
            break;
        case TextDirection.Near:
            return weights.GetWeight0();
        case TextDirection.Center:
            return weights.GetWeight0() + rect.Height() / 2f - (weights.GetWeight2() * lineCount + layout.GetEighthFontSize()) / 2f;
        case TextDirection.Far:
            return weights.GetWeight0() + rect.Height() - (weights.GetWeight2() * lineCount + layout.GetEighthFontSize());
        }
        // Any other alignment value throws ArgumentOutOfRangeException.
        throw new System.ArgumentOutOfRangeException();
    }

    private float GetHorizontalOffset(ItemGroup4 line, FloatRect2 rect)
    {
        // In the left-to-right case, width 200 and line weight 120 give 0 for Near, 40 for Center
        // and 80 for Far. A line wider than the rect gets a negative offset.
        if ((layout.GetDigitSubstitution() & FormatFlags.DirectionRightToLeft) == 0)
        {
            switch (layout.GetTextAlignment())
            {
            default:
                break;
            case TextDirection.Near:
                return 0f;
            case TextDirection.Center:
                return (rect.Width() - line.GetTotalWeight()) / 2f;
            case TextDirection.Far:
                return rect.Width() - line.GetTotalWeight();
            }
            throw new System.ArgumentOutOfRangeException();
        }
        // With DirectionRightToLeft set, Near and Far swap, so Near ends up flush right. Center is
        // the same in both directions.
        switch (layout.GetTextAlignment())
        {
        default:
            break;
        case TextDirection.Far:
            return 0f;
        case TextDirection.Center:
            return (rect.Width() - line.GetTotalWeight()) / 2f;
        case TextDirection.Near:
            return rect.Width() - line.GetTotalWeight();
        }
        throw new System.ArgumentOutOfRangeException();
    }

    private System.Collections.Generic.List<PlacedElement2> PlaceGlyphs(ItemGroup4 line, float offsetX, float offsetY, FloatRect2 rect)
    {
        CacheEntry2 glyph;
        float left, top;
        System.Collections.Generic.List<PlacedElement2> elements = new System.Collections.Generic.List<PlacedElement2>();
        System.Nullable<IntRect> clip;
        // Clipping is off when the rect has zero width or height or NoClip is set. Otherwise each
        // element carries the rect's outer integer rectangle.
        if (rect.Width() == 0f || (rect.Height() == 0f || (layout.GetDigitSubstitution() & FormatFlags.NoClip) != 0))
        {
            clip = default(System.Nullable<IntRect>);
        }
        else
        {
            IntRect bounds;
            bounds = default(IntRect);
            rect.ToOuterRectangle(ref bounds);
            clip = new System.Nullable<IntRect>(bounds);
        }
        foreach (Item2 item in line.GetItems())
        {
            glyph = item.GetGlyph();
            // Without kerning, the glyph's own OffsetX is added to the item's left. With kerning
            // it is not added, and left is rounded to a whole pixel instead.
            left = offsetX + item.GetBounds().Left + (layout.GetUseKerning() ? 0f : glyph.GetOffsetX());
            if (layout.GetUseKerning())
            {
                left = (float)System.Math.Round((double)left);
            }
            // The top subtracts the ceiling of the negated glyph OffsetY. For example, OffsetY
            // -7.3 gives a top 8 pixels above offsetY plus bounds Top.
            top = (float)(offsetY + item.GetBounds().Top - System.Math.Ceiling((double)(-glyph.GetOffsetY())));
            if (layout.GetUseKerning())
            {
                top = (float)System.Math.Round((double)top, System.MidpointRounding.AwayFromZero);
            }
            // The baseline stored on the element is offsetY plus the item's Top, without the
            // glyph's own vertical offset.
            elements.Add(new PlacedElement2(glyph, left, top, offsetY + item.GetBounds().Top, clip));
        }
        return elements;
    }

    private float MeasureLineWidth(string text)
    {
        // Saves three layout settings, then forces simple metrics on and extra spacing and kerning
        // off for the measurement.
        bool simpleMetrics = layout.GetFontFamily().GetUseSimpleMetrics();
        bool extraSpacing = layout.GetHasExtraSpacing();
        bool useKerning = layout.GetUseKerning();
        layout.GetFontFamily().SetUseSimpleMetrics(true);
        layout.SetHasExtraSpacing(false);
        layout.SetUseKerning(false);
        int lineCount, charCount;
        // Measured against an empty rectangle; the line and character counts are discarded.
        float width = layout.MeasureText(text, default(FloatRect2), out lineCount, out charCount).GetWidth();
        // The settings are not restored in a finally block, so if MeasureText throws, the forced
        // values stay in layout.
        layout.GetFontFamily().SetUseSimpleMetrics(simpleMetrics);
        layout.SetHasExtraSpacing(extraSpacing);
        layout.SetUseKerning(useKerning);
        return width;
    }
}
