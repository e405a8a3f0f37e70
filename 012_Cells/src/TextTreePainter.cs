/*
 * Lays out and paints a tree of LayoutNode objects as two-dimensional formula text: scripts,
 * radicals, fractions, delimited groups, n-ary operators and plain text runs. RenderDocument first
 * runs a bottom-up measuring pass through RenderSection, MeasureNode, MeasureText and
 * ArrangeChildren. That pass gives every node a size, an offsetY (its extent above a shared centre
 * line) and an offsetX (its extent below it), and caches per-kind metrics on the node objects. A
 * top-down drawing pass through DrawNode and DrawText then reads those cached values, so measuring
 * must finish first. Drawing moves one cursor, position, whose Y is the centre line because text
 * is drawn with centred line alignment. Nesting is tracked by level, raised for Lower, Upper and
 * Degree children and shrinking fonts, and by depth, raised for Fraction children.
 */
using System;
using System.Collections;
using System.Drawing;
using System.Drawing.Drawing2D;

/// <summary>
/// Holds a mutable cursor and string format, so one instance serves one drawing walk; nested
/// sections are drawn by a fresh instance.
/// </summary>
internal sealed class TextTreePainter
{
    /// <summary>
    /// Drawing cursor shared by DrawNode, DrawText and CenterHorizontally. X is the left edge of
    /// the next item and Y is the vertical centre line, matching the Center line alignment set in
    /// RenderDocument.
    /// </summary>
    private PointF position;
    /// <summary>
    /// Reused for every DrawString call. Its alignments are set only in RenderDocument, so drawing
    /// through any other entry point keeps the StringFormat defaults.
    /// </summary>
    private StringFormat format;

    /// <summary>
    /// Font scale per script level. GetLevelScale gives 0.75 at level 1 and 0.5625 at level 2 or
    /// more, and GetSymbolScale uses it for n-ary symbols inside scripts.
    /// </summary>
    private float levelScale = 0.75f;
    /// <summary>
    /// Extra space beside a plus or minus sign in level-0 text, as a share of the pooled reference
    /// string's width. MeasureText and DrawText both use it, so the measured and drawn widths
    /// agree.
    /// </summary>
    private float breakSpacing = 0.35f;
    /// <summary>
    /// Used twice by the delimiter code. An opening glyph is stretched only when the content is
    /// more than this many times its height, and the vertical scale applied is that ratio
    /// multiplied by this value again.
    /// </summary>
    private float stretchLimit = 1.1f;

    internal TextTreePainter()
    {
        this.position = new PointF(0f, 0f);
        this.format = new StringFormat();
    }

    /// <summary>
    /// Entry point: measure the section, put the cursor's Y at the section's extent above its
    /// centre line, then draw each child from left to right. The index passed on lets DrawNode tell
    /// a delimiter's first Base from later ones.
    /// </summary>
    public void RenderDocument(Canvas canvas, SideExtension section, int level, int depth)
    {
        int index = 0;
        // Every DrawString positions text by its left edge and vertical centre. All vertical
        // offsets computed in the measuring pass assume this alignment.
        this.format.Alignment = StringAlignment.Near;
        this.format.LineAlignment = StringAlignment.Center;
        // Measuring must come first, because DrawNode reads the sizes, offsets and cached metrics
        // this pass leaves on every node.
        this.RenderSection(canvas, section, level, depth);
        // offsetY is the section's extent above its centre line, so this puts the section's top at
        // Y 0. X is left where it is.
        this.position.Y = section.offsetY;
        foreach (LayoutNode child in section.EnsureChildren())
        {
            this.DrawNode(canvas, child, index, level, depth);
            index += 1;
        }
    }

    /// <summary>
    /// Measuring pass for a section. Each child is measured with the section's level and depth,
    /// then the section itself is laid out as one horizontal row of its children.
    /// </summary>
    internal void RenderSection(Canvas canvas, SideExtension section, int level, int depth)
    {
        int index = 0;
        foreach (LayoutNode child in section.EnsureChildren())
        {
            this.MeasureNode(canvas, child, index, level, depth);
            index += 1;
        }
        // ArrangeChildren only adds to the section's current width and raises its offsets, so the
        // result assumes the section starts from zero size.
        this.ArrangeChildren((LayoutNode)section);
    }

    /// <summary>
    /// Lays children out in a row: widths add up, the height is the tallest child's, and offsetY
    /// and offsetX become the largest extents above and below the centre line. Text children carry
    /// no offsets of their own, so each counts as half its height above and half below. Example: a
    /// text 10 high beside a fraction with 18 above and 12 below gives offsetY 18, offsetX 12 and
    /// height 30.
    /// </summary>
    private void ArrangeChildren(LayoutNode node)
    {
        foreach (LayoutNode child in node.EnsureChildren())
        {
            node.size.Width = node.size.Width + child.size.Width;
            node.size.Height = Math.Max(node.size.Height, child.size.Height);
            if (child.GetKind2() == ConfigSource.Text)
            {
                float half = child.size.Height / 2f;
                node.offsetX = Math.Max(node.offsetX, half);
                node.offsetY = Math.Max(node.offsetY, half);
                continue;
            }
            node.offsetX = Math.Max(node.offsetX, child.offsetX);
            node.offsetY = Math.Max(node.offsetY, child.offsetY);
        }
        ConfigSource kind = node.GetKind2();
        // Numerator and denominator rows take their height from the offsets instead, so an
        // off-centre child still reserves both extents. Example: text 10 high beside a child 22
        // high with 2 above and 20 below gives 5 + 20 = 25 rather than 22.
        if (kind == ConfigSource.Denominator || kind == ConfigSource.Numerator)
        {
            node.size.Height = node.offsetX + node.offsetY;
        }
    }

    /// <summary>
    /// Bottom-up measurement. Every child is measured first, with level raised for Lower, Upper and
    /// Degree and depth raised for Fraction. The node's own size and offsets are then computed from
    /// its children according to its kind. Results for scripts, radicals, fractions and n-ary nodes
    /// are also cached on the node for DrawNode.
    /// </summary>
    private void MeasureNode(Canvas canvas, LayoutNode node, int index, int level, int depth)
    {
        int childIndex = 0;
        // This font is not scaled by level, unlike the one in MeasureText. It sizes the pooled
        // strings, delimiter texts and n-ary symbols below.
        Font font = this.GetNodeFont(node);
        foreach (LayoutNode child in node.EnsureChildren())
        {
            switch (child.GetKind2())
            {
                // A nested section is measured as a unit through RenderSection, with level and
                // depth unchanged.
                case ConfigSource.Section:
                    this.RenderSection(canvas, (SideExtension)child, level, depth);
                    break;
                case ConfigSource.Fraction:
                    this.MeasureNode(canvas, child, childIndex, level, depth + 1);
                    break;
                case ConfigSource.Lower:
                case ConfigSource.Upper:
                case ConfigSource.Degree:
                    this.MeasureNode(canvas, child, childIndex, level + 1, depth);
                    break;
                case ConfigSource.Text:
                    this.MeasureText(canvas, (TextNode)child, childIndex, level, depth);
                    break;
                default:
                    this.MeasureNode(canvas, child, childIndex, level, depth);
                    break;
            }
            childIndex += 1;
        }
        // Size is zeroed only after the children are measured, because several kinds below, and
        // ArrangeChildren, add to the current width.
        node.size.Width = 0f;
        node.size.Height = 0f;
        SizeF measured;
        switch (node.GetKind2())
        {
            // Width is the sum of all child widths. The base's height and extents go to
            // Coefficient1, 7 and 8, and the upper script's go to Coefficient3, 9 and 10; DrawNode
            // later reads these to place the script. The node takes the base's extent below the
            // line.
            case ConfigSource.Superscript:
                {
                    ExtensionFlagState state = (ExtensionFlagState)node;
                    foreach (LayoutNode child in node.EnsureChildren())
                    {
                        node.size.Width += child.size.Width;
                        if (child.GetKind2() == ConfigSource.Base)
                        {
                            state.Coefficient1 = child.size.Height;
                            state.Coefficient7 = child.offsetX;
                            state.Coefficient8 = child.offsetY;
                            node.offsetX = child.offsetX;
                        }
                        else if (child.GetKind2() == ConfigSource.Upper)
                        {
                            state.Coefficient3 = child.size.Height;
                            state.Coefficient9 = child.offsetX;
                            state.Coefficient10 = child.offsetY;
                        }
                    }
                    // A base at least as tall as the script overlaps it by half the script's
                    // height. Example: a base 20 high with 10 above and a script 12 high give
                    // height 26 and offsetY 16. A taller script of 30 instead gives height 10 + 30
                    // = 40 and offsetY 30.
                    if (state.Coefficient1 >= state.Coefficient3)
                    {
                        node.size.Height = state.Coefficient1 + state.Coefficient3 / 2f;
                        node.offsetY = state.Coefficient8 + state.Coefficient3 / 2f;
                        return;
                    }
                    node.size.Height = state.Coefficient1 / 2f + state.Coefficient3;
                    node.offsetY = state.Coefficient3;
                    return;
                }
            // Mirror of the superscript case for a lower script. Its height and extents go to
            // Coefficient4, 11 and 12, the node keeps the base's extent above the line, and the
            // extra half script is added below. Example: a base 20 high with 10 below and a script
            // 12 high give height 26 and offsetX 16.
            case ConfigSource.Subscript:
                {
                    ExtensionFlagState state = (ExtensionFlagState)node;
                    foreach (LayoutNode child in node.EnsureChildren())
                    {
                        node.size.Width += child.size.Width;
                        if (child.GetKind2() == ConfigSource.Base)
                        {
                            state.Coefficient1 = child.size.Height;
                            state.Coefficient7 = child.offsetX;
                            state.Coefficient8 = child.offsetY;
                            node.offsetY = child.offsetY;
                        }
                        else if (child.GetKind2() == ConfigSource.Lower)
                        {
                            state.Coefficient4 = child.size.Height;
                            state.Coefficient11 = child.offsetX;
                            state.Coefficient12 = child.offsetY;
                        }
                    }
                    if (state.Coefficient1 >= state.Coefficient4)
                    {
                        node.size.Height = state.Coefficient1 + state.Coefficient4 / 2f;
                        node.offsetX = state.Coefficient7 + state.Coefficient4 / 2f;
                        return;
                    }
                    node.size.Height = state.Coefficient1 / 2f + state.Coefficient4;
                    node.offsetX = state.Coefficient4;
                    return;
                }
            // Widths are recorded here as well, because both scripts share one column to the right
            // of the base. The node's width is the base's width plus the wider script's, e.g. 20 +
            // max(8, 12) = 32. Height and offsetY follow the superscript rules and use only the
            // base and upper script; offsetX is the base's.
            case ConfigSource.SubSuperscript:
                {
                    ExtensionFlagState state = (ExtensionFlagState)node;
                    foreach (LayoutNode child in node.EnsureChildren())
                    {
                        if (child.GetKind2() == ConfigSource.Base)
                        {
                            state.Coefficient1 = child.size.Height;
                            state.Coefficient2 = child.size.Width;
                            state.Coefficient7 = child.offsetX;
                            state.Coefficient8 = child.offsetY;
                            node.offsetX = child.offsetX;
                        }
                        else if (child.GetKind2() == ConfigSource.Upper)
                        {
                            state.Coefficient3 = child.size.Height;
                            state.Coefficient5 = child.size.Width;
                            state.Coefficient9 = child.offsetX;
                            state.Coefficient10 = child.offsetY;
                        }
                        else if (child.GetKind2() == ConfigSource.Lower)
                        {
                            state.Coefficient4 = child.size.Height;
                            state.Coefficient6 = child.size.Width;
                            state.Coefficient11 = child.offsetX;
                            state.Coefficient12 = child.offsetY;
                        }
                    }
                    node.size.Width = state.Coefficient2 + Math.Max(state.Coefficient5, state.Coefficient6);
                    if (state.Coefficient1 >= state.Coefficient3)
                    {
                        node.size.Height = state.Coefficient1 + state.Coefficient3 / 2f;
                        node.offsetY = state.Coefficient8 + state.Coefficient3 / 2f;
                        return;
                    }
                    node.size.Height = state.Coefficient1 / 2f + state.Coefficient3;
                    node.offsetY = state.Coefficient3;
                    return;
                }
            case ConfigSource.Radical:
                {
                    PanelNode radical = (PanelNode)node;
                    // The tick is sized from the pooled reference string in the node's font: half
                    // its width wide and an eighth of its height high.
                    measured = this.MeasureString(StringPool.Lookup(-187705453), canvas, font);
                    radical.tickWidth = measured.Width / 2f;
                    radical.tickHeight = measured.Height / 8f;
                    // The base is always counted. A Degree child is counted in width and cached
                    // metrics only when hideDegree is false, though the loop above measured it
                    // either way.
                    foreach (LayoutNode child in node.EnsureChildren())
                    {
                        if (child.GetKind2() == ConfigSource.Base)
                        {
                            node.size.Width += child.size.Width;
                            radical.baseHeight = child.size.Height;
                            radical.baseWidth = child.size.Width;
                            radical.baseOffsetX = child.offsetX;
                            radical.baseOffsetY = child.offsetY;
                            node.offsetX = child.offsetX;
                        }
                        else if (child.GetKind2() == ConfigSource.Degree && !radical.hideDegree)
                        {
                            node.size.Width += child.size.Width;
                            radical.degreeHeight = child.size.Height;
                            radical.degreeWidth = child.size.Width;
                            radical.degreeOffsetX = child.offsetX;
                            radical.degreeOffsetY = child.offsetY;
                        }
                    }
                    // With no degree, the full tick width is reserved to the left and the sign
                    // rises tickHeight above the base. The extent above the centre line therefore
                    // grows by one tick.
                    if (radical.hideDegree)
                    {
                        node.size.Width += radical.tickWidth;
                        node.size.Height = radical.baseHeight + radical.tickHeight;
                        node.offsetY = radical.baseOffsetY + radical.tickHeight;
                        return;
                    }
                    // With a degree, half a tick of width is reserved beside it. A shorter degree
                    // adds only half its height: a base 20 high with 10 above and a degree 8 high
                    // give height 24 and offsetY 14. A taller degree sets the top, with three
                    // quarters of the base kept below it.
                    node.size.Width += radical.tickWidth / 2f;
                    if (radical.baseHeight >= radical.degreeHeight)
                    {
                        node.size.Height = radical.baseHeight + radical.degreeHeight / 2f;
                        node.offsetY = radical.baseOffsetY + radical.degreeHeight / 2f;
                        return;
                    }
                    node.size.Height = radical.baseHeight * 0.75f + radical.degreeHeight;
                    node.offsetY = radical.degreeHeight;
                    return;
                }
            // Numerator and denominator sizes are cached on the node, and the layout then depends
            // on the bullet kind. Kinds other than Bar, NoBar, Linear and Skewed keep the zero
            // size set above.
            case ConfigSource.Fraction:
                {
                    measured = this.MeasureString(StringPool.Lookup(-187705453), canvas, font);
                    BulletNode fraction = (BulletNode)node;
                    foreach (LayoutNode child in node.EnsureChildren())
                    {
                        if (child.GetKind2() == ConfigSource.Numerator)
                        {
                            fraction.numeratorHeight = child.size.Height;
                            fraction.numeratorWidth = child.size.Width;
                        }
                        else if (child.GetKind2() == ConfigSource.Denominator)
                        {
                            fraction.denominatorHeight = child.size.Height;
                            fraction.denominatorWidth = child.size.Width;
                        }
                    }
                    // Stacked layout. The wider part sets the width, plus padding scaled from the
                    // reference string by GetBarPaddingFactor. The centre line falls between the
                    // parts, so offsetY is the numerator's height and offsetX the denominator's.
                    // Example: parts 30 and 20 wide, 12 and 14 high, with a reference width of 10
                    // at factor 0.5, give width 35 and height 26.
                    if (fraction.GetBulletKind() == BulletKind.Bar || fraction.GetBulletKind() == BulletKind.NoBar)
                    {
                        node.size.Width = Math.Max(fraction.numeratorWidth, fraction.denominatorWidth);
                        float factor = this.GetBarPaddingFactor(level, depth);
                        fraction.barPadding = measured.Width * factor;
                        node.size.Width += fraction.barPadding;
                        node.size.Height = fraction.numeratorHeight + fraction.denominatorHeight;
                        node.offsetX = fraction.denominatorHeight;
                        node.offsetY = fraction.numeratorHeight;
                        return;
                    }
                    // Inline layout: the parts sit side by side with the second pooled string
                    // between them, and the node is centred on its tallest part.
                    if (fraction.GetBulletKind() == BulletKind.Linear)
                    {
                        node.size.Width = fraction.numeratorWidth + fraction.denominatorWidth;
                        node.size.Height = Math.Max(fraction.numeratorHeight, fraction.denominatorHeight);
                        measured = this.MeasureString(StringPool.Lookup(-187744852), canvas, font);
                        node.size.Width += measured.Width;
                        node.offsetX = node.size.Height / 2f;
                        node.offsetY = node.size.Height / 2f;
                        return;
                    }
                    if (fraction.GetBulletKind() != BulletKind.Skewed)
                    {
                        return;
                    }
                    // Skewed layout stacks the heights like a bar fraction, but puts the parts
                    // side by side and adds only half the in-between string's width.
                    node.size.Width = fraction.numeratorWidth + fraction.denominatorWidth;
                    node.size.Height = fraction.numeratorHeight + fraction.denominatorHeight;
                    measured = this.MeasureString(StringPool.Lookup(-187744852), canvas, font);
                    node.size.Width += measured.Width / 2f;
                    node.offsetX = fraction.denominatorHeight;
                    node.offsetY = fraction.numeratorHeight;
                    return;
                }
            case ConfigSource.Delimiter:
                {
                    // Children are laid out in a row first. The opening and closing texts are then
                    // added to the width, plus one separator for each gap between children: three
                    // children add two separator widths and one child adds none.
                    this.ArrangeChildren(node);
                    SplitTextNode delimiter = (SplitTextNode)node;
                    measured = this.MeasureString(delimiter.GetBeginText(), canvas, font);
                    node.size.Width += measured.Width;
                    measured = this.MeasureString(delimiter.GetEndText(), canvas, font);
                    node.size.Width += measured.Width;
                    int count = node.EnsureChildren().Count;
                    if (count <= 1)
                    {
                        return;
                    }
                    measured = this.MeasureString(delimiter.GetSeparatorText(), canvas, font);
                    node.size.Width += measured.Width * (count - 1);
                    return;
                }
            case ConfigSource.Nary:
                {
                    LabelNode nary = (LabelNode)node;
                    // The symbol is measured in a font enlarged or reduced by GetSymbolScale. Its
                    // measured width is used for both symbolWidth and symbolHeight.
                    float symbolSize = font.Size * this.GetSymbolScale(level, depth, nary.IsCompact());
                    Font symbolFont = new Font(font.Name, symbolSize, font.Style);
                    measured = this.MeasureString(nary.GetSymbol(), canvas, symbolFont);
                    nary.symbolWidth = measured.Width;
                    nary.symbolHeight = measured.Width;
                    foreach (LayoutNode child in node.EnsureChildren())
                    {
                        switch (child.GetKind2())
                        {
                            case ConfigSource.Lower:
                                nary.lowerWidth = child.size.Width;
                                nary.lowerHeight = child.size.Height;
                                break;
                            case ConfigSource.Base:
                                nary.baseWidth = child.size.Width;
                                nary.baseHeight = child.size.Height;
                                nary.baseOffsetX = child.offsetX;
                                nary.baseOffsetY = child.offsetY;
                                break;
                            case ConfigSource.Upper:
                                nary.upperWidth = child.size.Width;
                                nary.upperHeight = child.size.Height;
                                break;
                        }
                    }
                    // Hidden limits are zeroed after collection, so they take no space in any of
                    // the formulas below.
                    if (nary.HideLower())
                    {
                        nary.lowerWidth = 0f;
                        nary.lowerHeight = 0f;
                    }
                    if (nary.HideUpper())
                    {
                        nary.upperWidth = 0f;
                        nary.upperHeight = 0f;
                    }
                    // Limits beside the symbol, used in SubSup mode or anywhere nested. The body
                    // is the symbol, a gap of a tenth of its width and the wider limit. Each limit
                    // counts vertically only where it exceeds half the symbol height, and the
                    // offsets are raised to the base's if those are larger.
                    if (nary.GetLabelMode() == LabelMode.SubSup || level > 0 || depth > 0)
                    {
                        nary.bodyWidth = Math.Max(nary.upperWidth, nary.lowerWidth);
                        nary.gap = measured.Width / 10f;
                        nary.bodyWidth = nary.bodyWidth + nary.symbolWidth + nary.gap;
                        float half = nary.symbolHeight / 2f;
                        float above = Math.Max(half, nary.upperHeight);
                        float below = Math.Max(half, nary.lowerHeight);
                        nary.bodyHeight = above + below;
                        nary.offsetX = below;
                        nary.offsetX = Math.Max(nary.offsetX, nary.baseOffsetX);
                        nary.offsetY = above;
                        nary.offsetY = Math.Max(nary.offsetY, nary.baseOffsetY);
                    }
                    else
                    {
                        // Limits stacked above and below the symbol, only at level 0 and depth 0.
                        // The body is as wide as the widest of symbol and limits, and tall enough
                        // for all three. Example: symbol 20, upper 8 and lower 10 give body height
                        // 38, offsetY 18 and offsetX 20 before the comparison with the base.
                        nary.gap = measured.Width / 10f;
                        float limitWidth = Math.Max(nary.upperWidth, nary.lowerWidth);
                        nary.bodyWidth = Math.Max(limitWidth, nary.symbolWidth);
                        nary.bodyHeight = nary.lowerHeight + nary.upperHeight + nary.symbolHeight;
                        nary.offsetX = nary.symbolHeight / 2f + nary.lowerHeight;
                        nary.offsetX = Math.Max(nary.offsetX, nary.baseOffsetX);
                        nary.offsetY = nary.symbolHeight / 2f + nary.upperHeight;
                        nary.offsetY = Math.Max(nary.offsetY, nary.baseOffsetY);
                    }
                    // The base sits to the right of the body, so the widths add while the height
                    // is the larger of the two.
                    node.size.Width = nary.bodyWidth + nary.baseWidth;
                    node.size.Height = Math.Max(nary.bodyHeight, nary.baseHeight);
                    return;
                }
            default:
                this.ArrangeChildren(node);
                return;
        }
    }

    /// <summary>
    /// Fraction bar padding as a share of the reference string width: 0.3 inside any script,
    /// otherwise 0.5 at depth 0 or 1, 0.3 at depth 2 and 0.15 deeper. A fraction reached through
    /// MeasureNode's Fraction case is measured at its parent's depth plus one.
    /// </summary>
    private float GetBarPaddingFactor(int level, int depth)
    {
        float factor = 0.3f;
        if (level > 0)
        {
            return factor;
        }
        if (depth == 0 || depth == 1)
        {
            factor = 0.5f;
        }
        else if (depth == 2)
        {
            factor = 0.3f;
        }
        else
        {
            factor = 0.15f;
        }
        return factor;
    }

    /// <summary>
    /// Font multiplier for n-ary symbols: 2, or 1.8 when compact, at level 0 and depth 0;
    /// levelScale inside any script; and 1 inside fractions at level 0. DrawNode makes the same
    /// call with the node's own level and depth, so the drawn symbol matches the measured one.
    /// </summary>
    private float GetSymbolScale(int level, int depth, bool compact)
    {
        float scale = 1f;
        if (level == 0 && depth == 0)
        {
            if (compact)
            {
                scale = 1.8f;
            }
            else
            {
                scale = 2f;
            }
            return scale;
        }
        if (level > 0)
        {
            scale = this.levelScale;
        }
        return scale;
    }

    /// <summary>
    /// Measures a text run in its own format, or else in the nearest formatted ancestor's, falling
    /// back to the default font, then scales the font by level. At level 0 it also records plus and
    /// minus signs in breakPoints and widens the run by the spacing DrawText will insert. DrawText
    /// relies on that list existing for level-0 text.
    /// </summary>
    private void MeasureText(Canvas canvas, TextNode text, int index, int level, int depth)
    {
        FormattedItem item;
        if (text.GetFormattedItem() != null)
            item = text.GetFormattedItem();
        else
            item = this.FindFormat(text.GetParent());
        Font baseFont = item != null ? this.CreateFont(item) : this.CreateDefaultFont();
        Font font = new Font(baseFont.Name, baseFont.Size * this.GetLevelScale(level), baseFont.Style);
        text.size = this.MeasureString(text.GetText(), canvas, font);
        if (level == 0)
        {
            text.breakPoints = new ArrayList();
            int count = this.CollectBreakPoints(text, index);
            if (count > 0)
            {
                // Each recorded split adds breakSpacing times the reference width: with a width of
                // 10 and three splits, the run grows by 10.5.
                SizeF dotSize = this.MeasureString(StringPool.Lookup(-187705453), canvas, font);
                float spacing = dotSize.Width * this.breakSpacing;
                text.size.Width += spacing * count;
            }
        }
        // Text inside scripts, or deeper than the first fraction level, gets a box 79.5 percent of
        // its measured height. This reduces the extents it passes up to its parents.
        if (depth > 1 || level > 0)
        {
            text.size.Height = text.size.Height * 0.795f;
        }
    }

    /// <summary>
    /// Adds a BreakPoint, holding its character index, for each plus or minus sign in the run, and
    /// marks whether space goes before and after it; the return value counts those marks. Space
    /// goes only next to ordinary characters, so in a+-b the plus gets space before and the minus
    /// space after, 2 in all. At the edges of the run the decision uses the run's index among its
    /// siblings.
    /// </summary>
    private int CollectBreakPoints(TextNode text, int index)
    {
        int num = 0;
        string value = text.GetText();
        int length = value.Length;
        int siblings = text.GetParent().EnsureChildren().Count;
        for (int i = 0; i < length; i++)
        {
            int charClass = this.GetCharClass(value[i]);
            if (charClass == 1)
            {
                BreakPoint breakPoint = new BreakPoint(i, 0, 0);
                // A sign as the first character gets space before unless the run is the first
                // sibling. If the sign is the whole run, space after also needs the run not to be
                // the last sibling. Otherwise space after needs an ordinary next character and a
                // run that is not the first sibling.
                if (i == 0)
                {
                    if (index > 0)
                    {
                        num++;
                        breakPoint.TextZoonSplitBefore = 1;
                    }
                    if (i == length - 1)
                    {
                        if (index > 0 && index != siblings - 1)
                        {
                            num++;
                            breakPoint.TextZoonSplitAfter = 1;
                        }
                    }
                    else if (this.GetCharClass(value[i + 1]) == 0 && index > 0)
                    {
                        num++;
                        breakPoint.TextZoonSplitAfter = 1;
                    }
                }
                else if (i == length - 1)
                {
                    if (this.GetCharClass(value[i - 1]) == 0)
                    {
                        num++;
                        breakPoint.TextZoonSplitBefore = 1;
                    }
                    if (index != siblings - 1)
                    {
                        num++;
                        breakPoint.TextZoonSplitAfter = 1;
                    }
                }
                else
                {
                    // A sign in the middle gets space on each side that borders an ordinary
                    // character; adjacent signs get none between them.
                    if (this.GetCharClass(value[i - 1]) == 0)
                    {
                        num++;
                        breakPoint.TextZoonSplitBefore = 1;
                    }
                    if (this.GetCharClass(value[i + 1]) == 0)
                    {
                        num++;
                        breakPoint.TextZoonSplitAfter = 1;
                    }
                }
                text.breakPoints.Add(breakPoint);
            }
        }
        return num;
    }

    /// <summary>
    /// Class 1 marks the characters that can get break spacing, plus and minus; every other
    /// character is class 0.
    /// </summary>
    private int GetCharClass(char value)
    {
        int num = 0;
        if (value == '+' || value == '-')
        {
            num = 1;
        }
        return num;
    }

    /// <summary>
    /// Font factor for a script level: 1 at level 0 or below, 0.75 at level 1, and 0.5625 (0.75
    /// squared) at level 2 and above, so deeper scripts do not shrink further.
    /// </summary>
    private float GetLevelScale(int level)
    {
        if (level <= 0)
        {
            return 1f;
        }
        float num = 1f;
        if (level == 1)
        {
            num = this.levelScale;
        }
        else if (level >= 2)
        {
            num = this.levelScale * this.levelScale;
        }
        return num;
    }

    /// <summary>
    /// Moves the cursor right by half the spare room when the item is narrower than the space it is
    /// centred in: width 10 in 30 moves X by 10. A wider item leaves X unchanged rather than moving
    /// left.
    /// </summary>
    private void CenterHorizontally(float width, float available)
    {
        if (width < available)
        {
            this.position.X = this.position.X + (available - width) / 2f;
        }
    }

    /// <summary>
    /// Draws one node in three stages. A kind-specific prefix moves the cursor or draws the node's
    /// own glyphs, then the children are drawn in order. After the cursor is put back where the
    /// node began, a suffix draws bars or radical signs and advances X. Later siblings are placed
    /// by the node's measured width, not by how far its children actually drew.
    /// </summary>
    private void DrawNode(Canvas canvas, LayoutNode node, int index, int level, int depth)
    {
        float startX = this.position.X;
        float startY = this.position.Y;
        // When false, X stays at the node's start after drawing, so the next sibling is drawn in
        // the same column; stacked numerators and most lower scripts use this.
        bool advance = true;
        bool stretched = false;
        float stretch = 0f;
        LayoutNode parent = node.GetParent();
        Font font = this.GetNodeFont(node);
        Color color = node.GetOrCreateStyle().GetColor();
        float closeWidth = 0f;
        float offset;
        switch (node.GetKind2())
        {
            case ConfigSource.Base:
                // In a delimiter, every Base after the first is preceded by the separator text in
                // the delimiter's font, matching the count - 1 separators measured for it.
                if (parent.GetKind2() == ConfigSource.Delimiter && index > 0)
                {
                    Font separatorFont = this.GetNodeFont(parent);
                    SizeF separatorSize = this.MeasureString(((SplitTextNode)parent).GetSeparatorText(), canvas, separatorFont);
                    canvas.DrawString(((SplitTextNode)parent).GetSeparatorText(), separatorFont, new SolidBrush(color), this.position, this.format);
                    this.position.X = this.position.X + separatorSize.Width;
                }
                break;
            case ConfigSource.Upper:
                // Positions an upper script relative to its parent's centre line, using metrics
                // MeasureNode cached on the parent.
                switch (parent.GetKind2())
                {
                    case ConfigSource.PreScript:
                        break;
                    case ConfigSource.SubSuperscript:
                        // A sub-superscript raises its upper script by that script's cached extent
                        // below the line.
                        offset = ((ExtensionFlagState)parent).Coefficient9;
                        this.position.Y = this.position.Y - offset;
                        break;
                    case ConfigSource.Superscript:
                        {
                            ExtensionFlagState state = (ExtensionFlagState)parent;
                            // First try: raise the script by the base's extent above the line,
                            // less half the script's extent below it. If the script's bottom would
                            // then reach the point half the base's below-extent under the line,
                            // the second formula is used instead.
                            offset = this.position.Y - state.Coefficient8 + state.Coefficient9 / 2f;
                            if (offset + state.Coefficient9 >= this.position.Y + state.Coefficient7 / 2f)
                            {
                                offset = this.position.Y - state.Coefficient9 + state.Coefficient8 / 2f;
                            }
                            this.position.Y = offset;
                            break;
                        }
                    case ConfigSource.Nary:
                        {
                            LabelNode nary = (LabelNode)parent;
                            offset = nary.symbolHeight / 2f;
                            // Nested or SubSup limits sit to the right of the symbol, raised by
                            // the larger of the limit's below-extent and half the symbol height. A
                            // limit is drawn at its parent's level plus one, so level > 1 here
                            // matches the level > 0 test MeasureNode applied to the parent.
                            if (nary.GetLabelMode() == LabelMode.SubSup || level > 1 || depth > 0)
                            {
                                this.position.Y = this.position.Y - Math.Max(node.offsetX, offset);
                                break;
                            }
                            // A stacked limit is centred over the body and raised past the
                            // symbol's top half, its own below-extent and the gap.
                            this.CenterHorizontally(node.size.Width, nary.bodyWidth);
                            this.position.Y = this.position.Y - offset - node.offsetX;
                            this.position.Y = this.position.Y - nary.gap;
                            break;
                        }
                    default:
                        // Under any other parent, the script is lifted by a third of its height.
                        this.position.Y = this.position.Y - node.size.Height / 3f;
                        break;
                }
                break;
            case ConfigSource.Lower:
                switch (parent.GetKind2())
                {
                    case ConfigSource.SubSuperscript:
                        // Mirror of the upper cases: a sub-superscript lowers its lower script by
                        // that script's cached extent above the line.
                        offset = ((ExtensionFlagState)parent).Coefficient12;
                        this.position.Y = this.position.Y + offset;
                        break;
                    case ConfigSource.Subscript:
                        {
                            ExtensionFlagState state = (ExtensionFlagState)parent;
                            // First try: lower the script by the base's extent below the line,
                            // less half the script's extent above it. If the script's top would
                            // then reach the point half the base's above-extent over the line, the
                            // second formula is used.
                            offset = this.position.Y + state.Coefficient7 - state.Coefficient12 / 2f;
                            if (offset - state.Coefficient12 <= this.position.Y - state.Coefficient8 / 2f)
                            {
                                offset = this.position.Y + state.Coefficient12 - state.Coefficient7 / 2f;
                            }
                            this.position.Y = offset;
                            break;
                        }
                    case ConfigSource.Nary:
                        {
                            LabelNode nary = (LabelNode)parent;
                            offset = nary.symbolHeight / 2f;
                            if (nary.GetLabelMode() == LabelMode.SubSup || level > 1 || depth > 0)
                            {
                                this.position.Y = this.position.Y + Math.Max(node.offsetY, offset);
                                break;
                            }
                            this.CenterHorizontally(node.size.Width, nary.bodyWidth);
                            // For a stacked lower limit, its extent above the line counts one and
                            // a half times, plus the gap.
                            this.position.Y = this.position.Y + offset + node.offsetY * 1.5f;
                            this.position.Y = this.position.Y + nary.gap;
                            break;
                        }
                    case ConfigSource.PreScript:
                        break;
                    default:
                        this.position.Y = this.position.Y + node.size.Height / 3f;
                        break;
                }
                // Only a subscript's lower script advances the cursor. Elsewhere the lower script
                // shares its column with the sibling drawn after it.
                if (parent.GetKind2() != ConfigSource.Subscript)
                {
                    advance = false;
                }
                break;
            case ConfigSource.Degree:
                {
                    PanelNode radical = (PanelNode)parent;
                    // The degree is raised by the base's extent above the line, less half its own
                    // extent below. A degree taller than the base, whose bottom would reach the
                    // point half the base's below-extent above the line, is placed by the second
                    // formula instead.
                    offset = this.position.Y - radical.baseOffsetY + radical.degreeOffsetX / 2f;
                    if (radical.degreeHeight > radical.baseHeight && offset + radical.degreeOffsetX >= this.position.Y - radical.baseOffsetX / 2f)
                    {
                        offset = this.position.Y - radical.degreeOffsetX - radical.baseOffsetX / 2f;
                    }
                    this.position.Y = offset;
                    break;
                }
            case ConfigSource.Numerator:
                {
                    SizeF nodeSize = node.size;
                    SizeF parentSize = parent.size;
                    switch (((BulletNode)parent).GetBulletKind())
                    {
                        case BulletKind.Bar:
                        case BulletKind.NoBar:
                            // A stacked numerator has its bottom on the centre line, where the bar
                            // is drawn, and is centred across the whole fraction width including
                            // padding. Advance is off, so the denominator starts at the same X.
                            advance = false;
                            this.position.Y = this.position.Y - node.offsetX;
                            this.CenterHorizontally(nodeSize.Width, parentSize.Width);
                            break;
                        case BulletKind.Skewed:
                            this.position.Y = this.position.Y - node.offsetX;
                            break;
                    }
                    break;
                }
            case ConfigSource.Denominator:
                {
                    SizeF nodeSize = node.size;
                    SizeF parentSize = parent.size;
                    switch (((BulletNode)parent).GetBulletKind())
                    {
                        case BulletKind.Bar:
                        case BulletKind.NoBar:
                            // The denominator drops by 1.3 times its extent above the line,
                            // leaving a gap under the bar; the skewed case drops by exactly that
                            // extent.
                            this.position.Y = this.position.Y + node.offsetY * 1.3f;
                            this.CenterHorizontally(nodeSize.Width, parentSize.Width);
                            break;
                        case BulletKind.Skewed:
                            this.position.Y = this.position.Y + node.offsetY;
                            break;
                    }
                    break;
                }
            case ConfigSource.Delimiter:
                {
                    SplitTextNode delimiter = (SplitTextNode)node;
                    SizeF openSize = this.MeasureString(delimiter.GetBeginText(), canvas, font);
                    // The opening glyph is stretched only when the content is more than one unit
                    // taller and more than stretchLimit times its height. Example: content 40 high
                    // and a glyph 16 high give a ratio of 2.5, and the glyph is scaled by 2.5 ×
                    // 1.1 = 2.75 vertically.
                    offset = node.size.Height - openSize.Height;
                    stretch = node.size.Height / openSize.Height;
                    if (offset > 1f && stretch > this.stretchLimit)
                    {
                        stretched = true;
                        SizeF scale = new SizeF(1f, stretch * this.stretchLimit);
                        // The scale is prepended inside a saved graphics state, so only this glyph
                        // is stretched and the transform is restored right after.
                        GraphicsState graphicsState = canvas.Save();
                        Matrix matrix = new Matrix();
                        matrix.Scale(scale.Width, scale.Height, MatrixOrder.Prepend);
                        canvas.MultiplyTransform(matrix);
                        float y = this.position.Y;
                        // Aims at the middle of the node's box rather than at the centre line:
                        // with 30 below and 10 above the line, the middle is 10 lower.
                        if (node.offsetX > node.offsetY)
                            y += (node.offsetX - node.offsetY) / 2f;
                        else if (node.offsetY > node.offsetX)
                            y -= (node.offsetY - node.offsetX) / 2f;
                        // Dividing by the scale cancels the transform's effect on Y, so the glyph
                        // lands at the intended point: 100 becomes about 36.4 before scaling by
                        // 2.75.
                        y /= stretch * this.stretchLimit;
                        canvas.DrawString(delimiter.GetBeginText(), font, new SolidBrush(color), this.position.X, y, this.format);
                        this.position.X += openSize.Width;
                        canvas.Restore(graphicsState);
                    }
                    else
                    {
                        canvas.DrawString(delimiter.GetBeginText(), font, new SolidBrush(color), this.position, this.format);
                        this.position.X += openSize.Width;
                    }
                    // The closing width is measured now but used only after the children are
                    // drawn.
                    SizeF closeSize = this.MeasureString(delimiter.GetEndText(), canvas, font);
                    closeWidth = closeSize.Width;
                    break;
                }
            case ConfigSource.Nary:
                {
                    LabelNode nary = (LabelNode)node;
                    // An n-ary node with an empty symbol draws only its children.
                    if (nary.GetSymbol() != string.Empty)
                    {
                        // The symbol font must match the one MeasureNode used, because symbolWidth
                        // and gap were measured with it.
                        offset = font.Size * this.GetSymbolScale(level, depth, nary.IsCompact());
                        Font symbolFont = new Font(font.Name, offset, font.Style);
                        if (nary.GetLabelMode() == LabelMode.SubSup || level > 0 || depth > 0)
                        {
                            canvas.DrawString(nary.GetSymbol(), symbolFont, new SolidBrush(color), this.position, this.format);
                            // Inline symbol: the cursor moves past the symbol and gap, so the
                            // children follow it.
                            this.position.X = this.position.X + nary.symbolWidth + nary.gap;
                        }
                        else
                        {
                            // Stacked symbol: it is centred in the body and shifted left by two
                            // gaps, then X is put back so the limits can centre themselves in the
                            // same body.
                            float savedX = this.position.X;
                            this.CenterHorizontally(nary.symbolWidth, nary.bodyWidth);
                            this.position.X -= nary.gap * 2f;
                            canvas.DrawString(nary.GetSymbol(), symbolFont, new SolidBrush(color), this.position, this.format);
                            this.position.X = savedX;
                        }
                    }
                    break;
                }
        }
        int childIndex = 0;
        foreach (LayoutNode child in node.EnsureChildren())
        {
            switch (child.GetKind2())
            {
                case ConfigSource.Section:
                    // A nested section gets its own painter, which measures it again and draws it
                    // from that painter's own cursor instead of this one's.
                    TextTreePainter painter = new TextTreePainter();
                    painter.RenderDocument(canvas, (SideExtension)child, level, depth);
                    break;
                case ConfigSource.Lower:
                case ConfigSource.Upper:
                case ConfigSource.Degree:
                    // Scripts, limits and degrees are drawn one level deeper and fractions one
                    // depth deeper, matching the measuring pass so that fonts and offsets agree.
                    this.DrawNode(canvas, child, childIndex, level + 1, depth);
                    break;
                case ConfigSource.Fraction:
                    this.DrawNode(canvas, child, childIndex, level, depth + 1);
                    break;
                case ConfigSource.Text:
                    this.DrawText(canvas, (TextNode)child, level, depth);
                    break;
                default:
                    this.DrawNode(canvas, child, childIndex, level, depth);
                    break;
            }
            childIndex += 1;
        }
        if (node.GetKind2() == ConfigSource.Delimiter)
        {
            // The closing text reuses the stretch decision made for the opening text and rebuilds
            // the same transform, starting where the last child left the cursor.
            if (stretched)
            {
                SizeF scale = new SizeF(1f, stretch * this.stretchLimit);
                GraphicsState graphicsState = canvas.Save();
                Matrix matrix = new Matrix();
                matrix.Scale(scale.Width, scale.Height, MatrixOrder.Prepend);
                canvas.MultiplyTransform(matrix);
                float y = this.position.Y;
                if (node.offsetX > node.offsetY)
                    y += (node.offsetX - node.offsetY) / 2f;
                else if (node.offsetY > node.offsetX)
                    y -= (node.offsetY - node.offsetX) / 2f;
                y /= stretch * this.stretchLimit;
                canvas.DrawString(((SplitTextNode)node).GetEndText(), font, new SolidBrush(color), this.position.X, y, this.format);
                this.position.X += closeWidth;
                canvas.Restore(graphicsState);
            }
            else
            {
                canvas.DrawString(((SplitTextNode)node).GetEndText(), font, new SolidBrush(color), this.position, this.format);
                this.position.X = this.position.X + closeWidth;
            }
        }
        // The cursor returns to where the node began; the suffix below places the bar or sign from
        // there and then advances by the measured width.
        this.position.X = startX;
        this.position.Y = startY;
        switch (node.GetKind2())
        {
            case ConfigSource.Fraction:
                {
                    BulletNode fraction = (BulletNode)node;
                    if (fraction.GetBulletKind() == BulletKind.Bar)
                    {
                        // The bar runs along the centre line, inset by 55 percent of the padding
                        // on the left and 20 percent on the right, with a thickness from
                        // GetLineWidth. A NoBar fraction skips the line but still advances.
                        OutlinePen pen = new OutlinePen(color);
                        pen.SetWidth(this.GetLineWidth(font));
                        canvas.DrawLine(pen, this.position.X + fraction.barPadding * 0.55f, this.position.Y, this.position.X + node.size.Width - fraction.barPadding * 0.2f, this.position.Y);
                    }
                    this.position.X += node.size.Width;
                    return;
                }
            case ConfigSource.Numerator:
                {
                    // Linear and skewed fractions draw the second pooled string right after the
                    // numerator and leave the cursor behind it, so the denominator follows.
                    // Stacked numerators return without advancing.
                    BulletKind kind = ((BulletNode)parent).GetBulletKind();
                    if (kind != BulletKind.Linear && kind != BulletKind.Skewed)
                    {
                        return;
                    }
                    this.position.X += node.size.Width;
                    SizeF slashSize = this.MeasureString(StringPool.Lookup(-187744852), canvas, font);
                    canvas.DrawString(StringPool.Lookup(-187744852), font, new SolidBrush(color), this.position, this.format);
                    this.position.X += slashSize.Width;
                    return;
                }
            case ConfigSource.Upper:
                {
                    if (parent.GetKind2() != ConfigSource.Nary)
                    {
                        return;
                    }
                    // After an n-ary upper limit, the cursor moves on so that later siblings start
                    // beyond the body. Stacked limits move by the full body width; inline ones
                    // move by the body less the symbol, which the parent's prefix already stepped
                    // over.
                    LabelNode nary = (LabelNode)parent;
                    if (nary.GetLabelMode() == LabelMode.SubSup || level > 1 || depth > 0)
                    {
                        this.position.X += nary.bodyWidth - nary.symbolWidth;
                        return;
                    }
                    this.position.X += nary.bodyWidth;
                    return;
                }
            case ConfigSource.Degree:
                {
                    // The radical sign is drawn only here, after the Degree child, so a radical
                    // needs a Degree child to get a sign. The sign's top is put one tick above the
                    // base's top, and its height spans the base plus that tick.
                    PanelNode radical = (PanelNode)parent;
                    float savedY = this.position.Y;
                    float signHeight = radical.baseHeight + radical.tickHeight;
                    this.position.Y = this.position.Y - radical.baseOffsetY - radical.tickHeight;
                    // Without a visible degree, the sign starts one tick from the left, matching
                    // the width MeasureNode reserved; with one, it starts after the degree plus
                    // half a tick.
                    if (radical.hideDegree)
                    {
                        this.position.X = this.position.X + radical.tickWidth;
                        this.DrawRadicalSign(canvas, color, this.position, radical.baseWidth, signHeight, radical.tickWidth);
                        this.position.Y = savedY;
                        return;
                    }
                    this.position.X = this.position.X + radical.degreeWidth + radical.tickWidth / 2f;
                    this.DrawRadicalSign(canvas, color, this.position, radical.baseWidth, signHeight, radical.tickWidth);
                    this.position.Y = savedY;
                    return;
                }
        }
        // Nodes without a special suffix advance by their measured width, not by what their
        // children drew.
        if (advance)
        {
            this.position.X += node.size.Width;
        }
    }

    /// <summary>
    /// Bar thickness is the font size divided by 25.4, made 1.65 times thicker for bold: size 11
    /// gives about 0.43, or about 0.71 when bold.
    /// </summary>
    private float GetLineWidth(Font font)
    {
        float num = font.Size / 25.4f;
        if (font.Bold)
        {
            num *= 1.65f;
        }
        return num;
    }

    /// <summary>
    /// Draws the sign as four segments from point, the left end of the bar over the base. The first
    /// is a long stroke down and left to the bottom, half a tick left of point, and the second is
    /// the bar across width. Then a short stroke rises to a middle point, and a tail ends one tick
    /// left of point. With tickWidth 8 the bottom is 4 left of point, the middle 6.4 left and about
    /// 2.7 up, and the tail 8 left and 1.6 up.
    /// </summary>
    private void DrawRadicalSign(Canvas canvas, Color color, PointF point, float width, float height, float tickWidth)
    {
        OutlinePen pen = new OutlinePen(color);
        float startX = point.X;
        float startY = point.Y;
        float bottomX = point.X - tickWidth / 2f;
        float bottomY = point.Y + height;
        float endX = point.X + width;
        float endY = startY;
        canvas.DrawLine(pen, startX, startY, bottomX, bottomY);
        canvas.DrawLine(pen, startX, startY, endX, endY);
        float tailX = point.X - tickWidth;
        float tailY = bottomY - tickWidth / 5f;
        float middleX = point.X - tickWidth * 0.8f;
        float middleY = bottomY - tickWidth / 3f;
        canvas.DrawLine(pen, bottomX, bottomY, middleX, middleY);
        canvas.DrawLine(pen, middleX, middleY, tailX, tailY);
    }

    /// <summary>
    /// All measuring goes through here with the typographic format. The height is multiplied by
    /// GetHeightFactor, so every stored height is less than the raw measured height, while widths
    /// are unchanged.
    /// </summary>
    private SizeF MeasureString(string text, Canvas canvas, Font font)
    {
        StringFormat stringFormat = new StringFormat(StringFormat.GenericTypographic);
        SizeF sizeF = ExportHelper.MeasureTextSizeWithFormat(canvas, true, text, font, stringFormat);
        sizeF.Height = sizeF.Height * this.GetHeightFactor(font.Size);
        return sizeF;
    }

    /// <summary>
    /// 0.84 for sizes up to 20, 0.82 above 20 up to 30, and 0.8 above 30, so larger fonts keep a
    /// slightly smaller share of their measured height.
    /// </summary>
    private float GetHeightFactor(float fontSize)
    {
        float num = 1f;
        if (fontSize <= 20f)
        {
            num = 0.84f;
        }
        else if (fontSize > 20f && fontSize <= 30f)
        {
            num = 0.82f;
        }
        else
        {
            num = 0.8f;
        }
        return num;
    }

    /// <summary>
    /// Draws a text run with the same font MeasureText used. At level 0 with recorded signs, the
    /// run is drawn in pieces: text between signs at its own measured width, and each sign at the
    /// reference string's width, with breakSpacing added on the sides CollectBreakPoints marked.
    /// Example: a+b-c with both signs spaced draws a, space, +, space, b, space, -, space, c.
    /// </summary>
    private void DrawText(Canvas canvas, TextNode text, int level, int depth)
    {
        LayoutNode parent = text.GetParent();
        FormattedItem item;
        if (text.GetFormattedItem() != null)
            item = text.GetFormattedItem();
        else
            item = this.FindFormat(parent);
        Font baseFont = item != null ? this.CreateFont(item) : this.CreateDefaultFont();
        Font font = new Font(baseFont.Name, baseFont.Size * this.GetLevelScale(level), baseFont.Style);
        // The colour comes from the run's format or its nearest formatted ancestor's; only a run
        // with neither uses its own style.
        Color color = item != null ? item.GetColor() : text.GetOrCreateStyle().GetColor();
        string value = text.GetText();
        SizeF size = text.size;
        if (level == 0)
        {
            // breakPoints must already have been created by MeasureText at level 0; last is -1
            // when the run holds no sign.
            int last = text.breakPoints.Count - 1;
            if (last > -1)
            {
                SizeF dotSize = this.MeasureString(StringPool.Lookup(-187705453), canvas, font);
                float spacing = dotSize.Width * this.breakSpacing;
                int length = value.Length;
                SizeF partSize;
                // Text before the first sign is drawn first, then the sign itself, which advances
                // by the reference width rather than its own.
                BreakPoint first = (BreakPoint)text.breakPoints[0];
                int position = first.TextZoon;
                string part = value.Substring(0, position);
                if (part.Length > 0)
                {
                    partSize = this.MeasureString(part, canvas, font);
                    canvas.DrawString(part, font, new SolidBrush(color), this.position, this.format);
                    this.position.X = this.position.X + partSize.Width;
                }
                if (first.TextZoonSplitBefore == 1)
                {
                    this.position.X = this.position.X + spacing;
                }
                string sign = value.Substring(position, 1);
                canvas.DrawString(sign, font, new SolidBrush(color), this.position, this.format);
                this.position.X = this.position.X + dotSize.Width;
                if (first.TextZoonSplitAfter == 1)
                {
                    this.position.X = this.position.X + spacing;
                }
                // With a single sign, only the text after it remains to be drawn.
                if (last == 0)
                {
                    if (length > position + 1)
                    {
                        string rest = value.Substring(position + 1, length - position - 1);
                        partSize = this.MeasureString(rest, canvas, font);
                        canvas.DrawString(rest, font, new SolidBrush(color), this.position, this.format);
                        this.position.X = this.position.X + partSize.Width;
                        return;
                    }
                }
                else
                {
                    // For signs between the first and the last, each draws the text since the
                    // previous sign and then itself. TextZoon is the sign's character index, so
                    // each piece starts one character after the previous sign.
                    if (last > 1)
                    {
                        for (int i = 1; i < last; i++)
                        {
                            int startIndex = position;
                            BreakPoint breakPoint = (BreakPoint)text.breakPoints[i];
                            position = breakPoint.TextZoon;
                            part = value.Substring(startIndex + 1, position - startIndex - 1);
                            if (part.Length > 0)
                            {
                                partSize = this.MeasureString(part, canvas, font);
                                canvas.DrawString(part, font, new SolidBrush(color), this.position, this.format);
                                this.position.X = this.position.X + partSize.Width;
                            }
                            sign = value.Substring(position, 1);
                            if (breakPoint.TextZoonSplitBefore == 1)
                            {
                                this.position.X = this.position.X + spacing;
                            }
                            canvas.DrawString(sign, font, new SolidBrush(color), this.position, this.format);
                            this.position.X = this.position.X + dotSize.Width;
                            if (breakPoint.TextZoonSplitAfter == 1)
                            {
                                this.position.X = this.position.X + spacing;
                            }
                        }
                    }
                    // The last sign is handled apart, so the trailing text after it is drawn
                    // exactly once.
                    int previous = position;
                    BreakPoint lastPoint = (BreakPoint)text.breakPoints[last];
                    position = lastPoint.TextZoon;
                    part = value.Substring(previous + 1, position - previous - 1);
                    if (part.Length > 0)
                    {
                        partSize = this.MeasureString(part, canvas, font);
                        canvas.DrawString(part, font, new SolidBrush(color), this.position, this.format);
                        this.position.X = this.position.X + partSize.Width;
                    }
                    sign = value.Substring(position, 1);
                    if (lastPoint.TextZoonSplitBefore == 1)
                    {
                        this.position.X = this.position.X + spacing;
                    }
                    canvas.DrawString(sign, font, new SolidBrush(color), this.position, this.format);
                    this.position.X = this.position.X + dotSize.Width;
                    if (lastPoint.TextZoonSplitAfter == 1)
                    {
                        this.position.X = this.position.X + spacing;
                    }
                    part = value.Substring(position + 1, length - position - 1);
                    if (part.Length > 0)
                    {
                        partSize = this.MeasureString(part, canvas, font);
                        canvas.DrawString(part, font, new SolidBrush(color), this.position, this.format);
                        this.position.X = this.position.X + partSize.Width;
                        return;
                    }
                }
            }
            else
            {
                // With no signs, the run is drawn whole and the cursor advances by its measured
                // width.
                canvas.DrawString(value, font, new SolidBrush(color), this.position, this.format);
                this.position.X = this.position.X + size.Width;
                return;
            }
        }
        else
        {
            // Runs inside scripts have no recorded signs and are drawn whole.
            canvas.DrawString(value, font, new SolidBrush(color), this.position, this.format);
            this.position.X = this.position.X + size.Width;
        }
    }

    /// <summary>
    /// Font for a node's own glyphs, taken from the nearest formatted node at or above it, without
    /// level scaling.
    /// </summary>
    private Font GetNodeFont(LayoutNode node)
    {
        FormattedItem item = this.FindFormat(node);
        if (item != null)
        {
            return this.CreateFont(item);
        }
        return this.CreateDefaultFont();
    }

    private Font CreateDefaultFont()
    {
        // Fallback font: the pooled family name at 11 points, regular.
        return new Font(StringPool.Lookup(-188071728), 11f, FontStyle.Regular);
    }

    /// <summary>
    /// Walks up the parents to the first node with a presenter and returns that node's style. It
    /// returns null when no ancestor has one, and callers then use the default font.
    /// </summary>
    private FormattedItem FindFormat(LayoutNode node)
    {
        if (node.presenter != null)
        {
            return node.GetOrCreateStyle();
        }
        if (node.GetParent() != null)
        {
            return this.FindFormat(node.GetParent());
        }
        return null;
    }

    /// <summary>
    /// Builds a font from a format. Non-positive sizes become 11, and bold and strike settings
    /// become font styles. The family is always the pooled name, never one taken from the format.
    /// </summary>
    private Font CreateFont(FormattedItem item)
    {
        var size = item.GetFontSize();
        if (size <= 0f)
        {
            size = 11f;
        }
        FontStyle fontStyle = FontStyle.Regular;
        if (item.IsBold())
        {
            fontStyle |= FontStyle.Bold;
        }
        item.IsItalic();
        item.GetUnderline();
        if (item.GetStrikeStyle() != BrushStyle.None)
        {
            fontStyle |= FontStyle.Strikeout;
        }
        return new Font(StringPool.Lookup(-188071728), size, fontStyle);
    }
}
