/*
 * A drawable node that holds child paths and nested groups, with its own pen, paint, fill-mode
 * value and link target. Static builders make such trees from points, rectangles, lines, glyph
 * runs and text. Text is built through the font's shared glyph mapper under a lock on the layout.
 * Each glyph outline becomes a child group, placed by a transform that translates in font units
 * and then scales by font size divided by 20480. The transformApplied flag records whether
 * OnMerged has already replaced the pen with a clone, and SetPen clears that flag.
 */
using System;
using System.Collections;
using System.Globalization;

/// <summary>
/// A group of drawable nodes with its own pen, brush and fill mode.
/// </summary>
[Serializable]
internal partial class ShapeGroup : ClippedDrawable, IValueHolder3
{
    private bool transformApplied;
    private PenSettings pen;
    private Brush3 paint;
    private PolygonFillMode clip;
    private LinkTarget link;

    public ShapeGroup(PenSettings pen)
    {
        this.pen = pen;
    }

    public virtual PenSettings GetPen()
    {
        return pen;
    }

    public virtual void SetPen(PenSettings value)
    {
        pen = value;
        transformApplied = false;
    }

    public bool IsTransformApplied()
    {
        return transformApplied;
    }

    public void SetTransformApplied(bool value)
    {
        transformApplied = value;
    }

    public virtual Brush3 GetPaint()
    {
        return paint;
    }

    public virtual void SetPaint(Brush3 value)
    {
        paint = value;
    }

    public PolygonFillMode GetClip()
    {
        return clip;
    }

    public void SetClip(PolygonFillMode value)
    {
        clip = value;
    }

    /// <summary>
    /// Returns true only when the last child is a closed path, or is a group whose own check
    /// passes. Empty groups and other kinds of node give false.
    /// </summary>
    public bool IsVisibleFromAncestors()
    {
        if (ChildCount() == 0)
        {
            return false;
        }

        NodeBase5 last = this[ChildCount() - 1];
        var path = last as PathGeometry3;
        if (path != null)
        {
            return path.IsClosed();
        }

        var group = last as ShapeGroup;
        if (group != null)
        {
            return group.IsVisibleFromAncestors();
        }

        return false;
    }

    public virtual LinkTarget GetValue()
    {
        return link;
    }

    public virtual void SetValue(LinkTarget value)
    {
        link = value;
    }

    /// <summary>
    /// Disabled groups are skipped unless the visitor node is a leaf. Add2 and Remove2 bracket the
    /// base traversal of the children.
    /// </summary>
    internal override void Visit(VisualNode node)
    {
        if (IsEnabled() || node.IsLeaf())
        {
            node.Add2(this);
            base.Visit(node);
            node.Remove2(this);
        }
    }

    public static ShapeGroup FromShapes(Vector3D2[] points, bool closed)
    {
        var group = new ShapeGroup();
        group.AddChild(PathGeometry3.FromPointsAndClosed(points, closed));
        return group;
    }

    public static ShapeGroup FromBounds(FloatRect bounds)
    {
        var group = new ShapeGroup();
        group.AddChild(PathGeometry3.FromRectangle(bounds));
        return group;
    }

    public static ShapeGroup FromBounds(FloatRect bounds, PenSettings pen)
    {
        ShapeGroup group = FromBounds(bounds);
        group.SetPen(pen);
        return group;
    }

    public static ShapeGroup FromShapeUnion(Vector3D2 start, Vector3D2 end)
    {
        var group = new ShapeGroup();
        group.AddChild(PathGeometry3.FromLine(start, end));
        return group;
    }

    public static ShapeGroup FromShapeBounds(Vector3D2 point, PenSettings pen)
    {
        // Builds a 2 by 2 square centred on the point, so the point (5, 7) gives a rectangle
        // starting at (4, 6).
        ShapeGroup group = FromBounds(new FloatRect((float)(point.GetX() - 1d), (float)(point.GetY() - 1d), 2f, 2f));
        group.SetPen(pen);
        return group;
    }

    /// <summary>
    /// If the font lacks any character of the text, ChooseFont picks a replacement. The text is
    /// then laid out with spacing 1.
    /// </summary>
    public static ShapeGroup FromTextSource(TextShape source)
    {
        TextFont2 font = source.GetFont();
        if (!TextLineRenderer.AllCharsSupported(font, source.GetText()))
        {
            font = TextLineRenderer.ChooseFont(font, source.GetText());
        }

        return FromText(source.GetText(), font, 1f);
    }

    public static ShapeGroup FromGlyphRun(int[] glyphs, TextFont2 font, Brush3 brush, PenSettings pen)
    {
        // Outline coordinates are in units where 20480 equals the font size, so size 10 gives a
        // scale of 10/20480. Dividing the pen width by that scale keeps the stroke width after
        // scaling. This changes the caller's pen object itself.
        float scale = font.GetSize() / 20480f;
        if (pen != null && pen.GetWidth() != 1f)
        {
            pen.SetWidth(pen.GetWidth() / scale);
        }

        TextLayout5 layout = font.GetFont();
        GlyphMapper mapper;
        Hashtable outlines;
        // The layout's mapper is filled and its glyph map is built while the layout is locked, so
        // builds that lock the same layout do not interleave.
        lock (layout)
        {
            mapper = layout.GetOrCreateCharIndex();
            foreach (int glyph in glyphs)
            {
                mapper.RecordGlyph(glyph);
            }

            outlines = mapper.BuildGlyphMap();
        }

        var group = new ShapeGroup();
        float offset = 0f;
        for (int i = 0; i < glyphs.Length; i++)
        {
            // The outline for glyph i is taken from key i + 1 of the map.
            ShapeGroup outline = ((OutlineTracer)outlines[i + 1]).BuildOutline();
            outline.SetPaint(brush);
            outline.SetPen(pen);
            outline.SetCurrent(new Transform2());
            outline.GetCurrent().Scale(scale, scale, MatrixOrder.Prepend);
            outline.GetCurrent().Translate(offset, 0d, MatrixOrder.Prepend);
            group.AddChild(outline);
            // Each glyph advances by the width of its own built outline. The last glyph needs no
            // advance because nothing follows it.
            if (i < glyphs.Length - 1)
            {
                offset += new PathBuilderVisitor().Build(outline).GetWidth();
            }
        }

        group.SetPaint(brush);
        group.SetPen(pen);
        return group;
    }

    public static ShapeGroup FromText(string text, TextFont2 font, Brush3 brush, PenSettings pen, float spacing)
    {
        float scale = font.GetSize() / 20480f;
        // A scaled copy is made, so the caller's pen is left unchanged. A null pen, or one of
        // width 1, leaves the glyph outlines with no pen.
        PenSettings scaledPen = null;
        if (pen != null && pen.GetWidth() != 1f)
        {
            scaledPen = new PenSettings(pen.GetPath());
            scaledPen.SetWidth(pen.GetWidth() / scale);
        }

        TextLayout5 layout = font.GetFont();
        GlyphMapper mapper;
        Hashtable outlines;
        lock (layout)
        {
            mapper = layout.GetOrCreateCharIndex();
            // Every character is looked up before BuildGlyphMap, so the map is built after the
            // mapper has seen the whole text.
            foreach (char c in text)
            {
                mapper.GetGlyphIndex(c);
            }

            outlines = mapper.BuildGlyphMap();
        }

        var group = new ShapeGroup();
        float offset = 0f;
        // Text elements are walked, so a surrogate pair or a combining sequence advances the
        // offset only once.
        TextElementEnumerator elements = StringInfo.GetTextElementEnumerator(text);
        while (elements.MoveNext())
        {
            string element = elements.GetTextElement();
            CharacterInfo info = layout.GetWidthMap().GetInfo(element[0]);
            short start;
            short end;
            // With no glyph metrics, the glyph spans from 0 to the character's start offset, which
            // makes the trailing value 0.
            if (!layout.TryGetGlyphMetrics(element[0], out start, out end))
            {
                start = 0;
                end = (short)info.GetStartOffset();
            }

            int width = end - start;
            int trailing = info.GetStartOffset() - end;
            // Only 90% of the glyph width is scaled by spacing. With start 50, end 450 and offset
            // 500, spacing 1 gives 50+360+40+50 = 500 and spacing 0.5 gives 320, before
            // conversion.
            float advance = (float)UnitConverter3.TwentiethsScaled((start + spacing * width * 0.9f + width * 0.1f + trailing) * 1024f / layout.GetScale());
            for (int k = 0; k < element.Length; k++)
            {
                // A surrogate in the second position of an element is skipped, so a pair is looked
                // up only by its first unit.
                if (k != 1 || !char.IsSurrogate(element[k]))
                {
                    char ch = element[k];
                    ShapeGroup outline = null;
                    switch (ch)
                    {
                        // Spaces, no-break spaces and characters the mapper reports as -1 get an
                        // empty group, so every character still adds a child.
                        case ' ':
                        case '\u00A0':
                            break;
                        default:
                            int index = mapper.GetGlyphIndex(ch);
                            if (index != -1)
                            {
                                outline = ((OutlineTracer)outlines[index]).BuildOutline();
                            }

                            break;
                    }

                    if (outline == null)
                    {
                        outline = new ShapeGroup();
                    }

                    outline.SetPaint(brush);
                    outline.SetPen(scaledPen);
                    outline.SetCurrent(new Transform2());
                    outline.GetCurrent().Scale(scale, scale, MatrixOrder.Prepend);
                    // Both calls prepend, so points are first translated by (offset, 20480) in
                    // font units and then scaled. At size 10 this shifts the glyph by 10 in y.
                    outline.GetCurrent().Translate(offset, 20480d, MatrixOrder.Prepend);
                    group.AddChild(outline);
                }
            }

            offset += advance;
        }

        // An empty group placed at the offset after the last advance records the end position
        // among the children.
        var tail = new ShapeGroup();
        tail.SetCurrent(new Transform2());
        tail.GetCurrent().Scale(scale, scale, MatrixOrder.Prepend);
        tail.GetCurrent().Translate(offset, 20480d, MatrixOrder.Prepend);
        group.AddChild(tail);
        group.SetPaint(brush);
        group.SetPen(pen);
        return group;
    }

    public static ShapeGroup FromText(string text, TextFont2 font, float spacing)
    {
        return FromText(text, font, null, null, spacing);
    }

    /// <summary>
    /// Every child must be a PathGeometry3, otherwise the cast throws InvalidCastException.
    /// </summary>
    public void PropagateToChildren(Transform2 transform)
    {
        for (int i = 0; i < ChildCount(); i++)
        {
            ((PathGeometry3)this[i]).Transform(transform);
        }
    }

    /// <summary>
    /// Returns false whenever paint is set, and otherwise passes the incoming value through.
    /// </summary>
    protected override bool AdjustFlag(bool value)
    {
        if (GetPaint() != null)
        {
            return false;
        }

        return value;
    }

    /// <summary>
    /// When a pen is set, half its width replaces the given value, so width 3 gives 1.5.
    /// </summary>
    protected override double ScaleFactor(double value)
    {
        if (pen != null)
        {
            return pen.GetWidth() / 2d;
        }

        return value;
    }

    /// <summary>
    /// The group's own pen, if set, overrides the incoming one before the base adjustment.
    /// </summary>
    protected override PenSettings AdjustTransform(PenSettings pen, Transform2 transform)
    {
        if (GetPen() != null)
        {
            pen = GetPen();
        }

        return base.AdjustTransform(pen, transform);
    }

    /// <summary>
    /// On the first merge after the pen was set, a clone of the merged pen replaces the group's own
    /// pen. SetPen clears the flag, so it is set to true only after that call.
    /// </summary>
    protected override void OnMerged(PenSettings pen, Transform2 transform)
    {
        base.OnMerged(pen, transform);
        if (!transformApplied)
        {
            if (GetPen() != null)
            {
                SetPen(pen.Clone());
            }

            transformApplied = true;
        }
    }

    /// <summary>
    /// The copy shares pen and paint by reference, while children are cloned. The link and
    /// transformApplied are not copied.
    /// </summary>
    public ShapeGroup Clone()
    {
        var copy = new ShapeGroup();
        copy.pen = pen;
        copy.paint = paint;
        copy.nestedEntity = nestedEntity;
        copy.clipTransform = clipTransform;
        copy.SetClip(clip);
        for (int i = 0; i < ChildCount(); i++)
        {
            copy.AddChild(CloneNode(this[i]));
        }

        return copy;
    }

    public override string ToString()
    {
        return string.Format(ResourceStrings2.GetString(-922790306), GetPen(), GetPaint(), GetClip());
    }

    /// <summary>
    /// Any child that is not a PathGeometry3 is cast to ShapeGroup, and other node types throw.
    /// </summary>
    private static NodeBase5 CloneNode(NodeBase5 node)
    {
        var path = node as PathGeometry3;
        if (path != null)
        {
            return path.Clone();
        }

        return ((ShapeGroup)node).Clone();
    }
}
