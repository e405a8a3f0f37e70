[System.Serializable]
[Newtonsoft.Json.JsonObjectAttribute(Newtonsoft.Json.MemberSerialization.OptIn)]
internal partial class CompositeShape : VisualElement
{
    /// <summary>
    /// Only members marked with JsonPropertyAttribute are serialized under the opt-in setting, so
    /// the pen, brush, fill mode and hyperlink go to JSON and mGroupLevel does not.
    /// </summary>
    [Newtonsoft.Json.JsonPropertyAttribute]
    private StrokeStyle mPen;
    [Newtonsoft.Json.JsonPropertyAttribute]
    private BrushDescriptor mBrush;
    [Newtonsoft.Json.JsonPropertyAttribute]
    private System.Drawing.Drawing2D.FillMode mFillMode;

    [Newtonsoft.Json.JsonPropertyAttribute]
    private Hyperlink2 mHyperlink;

    /// <summary>
    /// Not marked for JSON and not copied by Clone, so this value never reaches either kind of
    /// copy.
    /// </summary>
    private int mGroupLevel;

    public CompositeShape(StrokeStyle pen)
    {
        mPen = pen;
    }

    /// <summary>
    /// Gets or sets the pen used for drawing.
    /// </summary>
    public virtual StrokeStyle GetPen()
    {
        return mPen;
    }

    public virtual void SetPen(StrokeStyle pen)
    {
        mPen = pen;
    }

    /// <summary>
    /// Gets or sets the brush used for filling.
    /// </summary>
    public virtual BrushDescriptor GetBrush()
    {
        return mBrush;
    }

    public virtual void SetBrush(BrushDescriptor brush)
    {
        mBrush = brush;
    }

    /// <summary>
    /// Gets or sets the fill mode for path filling.
    /// </summary>
    public System.Drawing.Drawing2D.FillMode GetFillMode()
    {
        return mFillMode;
    }

    public void SetFillMode(System.Drawing.Drawing2D.FillMode fillMode)
    {
        mFillMode = fillMode;
    }

    public int GetGroupLevel()
    {
        return mGroupLevel;
    }

    public void SetGroupLevel(int groupLevel)
    {
        mGroupLevel = groupLevel;
    }
    
    /// <summary>
    /// Determines whether the last child shape is closed.
    /// </summary>
    /// <returns>A bool indicating whether the last child shape is closed.</returns>
    public bool IsVisible()
    {
        // An empty shape reports false; otherwise only the last child decides the result.
        if (ChildCount() == 0)
        {
            return false;
        }

        SceneNode last = this[ChildCount() - 1];

        ClosedShape shape = last as ClosedShape;

        // A closed shape answers with its own closed flag, and a nested composite is checked
        // recursively, so the test follows the last child down to the last leaf; any other child
        // type gives false.
        if (shape != null)
        {
            return shape.GetIsClosed();
        }

        CompositeShape composite = last as CompositeShape;

        if (composite != null)
        {
            return composite.IsVisible();
        }

        return false;
    }

    public virtual Hyperlink2 GetHyperlink()
    {
        return mHyperlink;
    }

    public virtual void SetHyperlink(Hyperlink2 hyperlink)
    {
        mHyperlink = hyperlink;
    }

    /// <summary>
    /// Empty shapes and shapes that are not displayed add nothing. Otherwise this shape's clip is
    /// pushed on the visitor before the base traversal and removed after it, so every child visited
    /// in between sees that clip.
    /// </summary>
    public override void __nd0648ff5de115ffec6462e08(ElementVisitor visitor)
    {
        if (ChildCount() == 0)
        {
            return;
        }

        if (IsDisplayed())
        {
            visitor.AddClip(this);

            base.__nd0648ff5de115ffec6462e08(visitor);

            visitor.RemoveClip(this);
        }
    }

    /// <summary>
    /// Each of these factories wraps one ClosedShape from the matching ClosedShape factory in a new
    /// composite; FromRectangleWithPen and FromPoint then assign the pen.
    /// </summary>
    public static CompositeShape FromPoints(System.Drawing.PointF[] points, bool isClosed)
    {
        CompositeShape shape = new CompositeShape();

        shape.AddChild(ClosedShape.FromPoints(points, isClosed));

        return shape;
    }

    public static CompositeShape FromRectangle(System.Drawing.RectangleF rectangle)
    {
        CompositeShape shape = new CompositeShape();

        shape.AddChild(ClosedShape.FromRectangle(rectangle));

        return shape;
    }

    public static CompositeShape FromRectangleWithPen(System.Drawing.RectangleF rectangle, StrokeStyle pen)
    {
        CompositeShape shape = FromRectangle(rectangle);

        shape.SetPen(pen);

        return shape;
    }

    public static CompositeShape FromLine(System.Drawing.PointF start, System.Drawing.PointF end)
    {
        CompositeShape shape = new CompositeShape();

        shape.AddChild(ClosedShape.FromLine(start, end));

        return shape;
    }

    public static CompositeShape FromPoint(System.Drawing.PointF point, StrokeStyle pen)
    {
        // Builds a 2 by 2 square centred on the point; for example, (10, 10) gives a rectangle at
        // (9, 9) with width and height 2.
        CompositeShape shape = FromRectangle(new System.Drawing.RectangleF(point.X - 1f, point.Y - 1f, 2f, 2f));

        shape.SetPen(pen);

        return shape;
    }

    public static CompositeShape FromText(TextShape2 text)
    {
        // Only the text and font are passed on, so the glyphs get a null brush and a null pen.
        return FromTextWithDefaults(text.Text, text.Font);
    }

    public static CompositeShape FromGlyphIndices(int[] glyphIndices, FontSpec font, BrushDescriptor brush, StrokeStyle pen)
    {
        CompositeShape glyphShape;

        int i;

        CompositeShape result;

        // Glyph outlines are scaled by size / 20480; for example, a 10-point font gives 10 / 20480
        // = 0.00048828125.
        float scale = font.SizePoints / 20480f;

        if (pen != null)
        {

            // A width other than 1 is divided by the scale, so it keeps its size after the glyph
            // transform shrinks it. For example, width 2 at scale 0.00048828125 becomes 4096. The
            // caller's pen object itself is changed, and a width of exactly 1 is left as it is.
            if (pen.GetWidth() != 1f)
            {
                pen.SetWidth(pen.GetWidth() / scale);
            }
        }

        float offsetX;

        GlyphIndexMapper mapper = new GlyphIndexMapper(font.TrueTypeFont, false);

        foreach (int glyphIndex in glyphIndices)
        {
            // Every index is registered before BuildFontTable; the loop below then reads the table
            // with key i + 1 for the i-th index, not with the glyph index value.
            mapper.AddIdentityMapping(glyphIndex);
        }

        System.Collections.Hashtable glyphs = mapper.BuildFontTable();

        result = new CompositeShape();

        offsetX = 0f;

        for (i = 0; i < glyphIndices.Length; i++)
        {
            glyphShape = ((Glyph)glyphs[(object)(i + 1)]).bvhr();

            glyphShape.SetBrush(brush);

            glyphShape.SetPen(pen);

            // Both steps are prepended, so a point is first shifted by offsetX and then scaled;
            // offsetX therefore stays in unscaled outline units.
            glyphShape.SetRenderTransform(new TransformMatrix());

            glyphShape.RenderTransform.bonp(scale, scale, System.Drawing.Drawing2D.MatrixOrder.Prepend);

            glyphShape.RenderTransform.bonq(offsetX, 0f, System.Drawing.Drawing2D.MatrixOrder.Prepend);

            result.AddChild(glyphShape);

            // The offset grows by the measured width of each glyph except the last, since no glyph
            // follows it.
            if (i < glyphIndices.Length - 1)
            {
                offsetX += new BoundsCalculator().MeasureBounds(glyphShape).Width;
            }
        }

        result.SetBrush(brush);

        result.SetPen(pen);

        return result;
    }

    public static CompositeShape FromTextString(string text, FontSpec font, BrushDescriptor brush, StrokeStyle pen)
    {
        int i;

        CompositeShape glyphShape;

        string chars;

        CompositeShape result;

        char ch;

        float scale = font.SizePoints / 20480f;

        if (pen != null)
        {

            if (pen.GetWidth() != 1f)
            {
                pen.SetWidth(pen.GetWidth() / scale);
            }
        }

        FontDescriptor2 fontDescriptor = font.TrueTypeFont;

        GlyphIndexMapper mapper = new GlyphIndexMapper(fontDescriptor, false);

        chars = text;

        i = 0;

        float offsetX;

        char current;

        // The first pass registers every character, spaces included, so that BuildFontTable covers
        // all of them before any lookup in the second pass.
        for (; i < chars.Length; i++)
        {
            current = chars[i];
            mapper.GetGlyphIndex(current);
        }

        System.Collections.Hashtable glyphs = mapper.BuildFontTable();

        result = new CompositeShape();

        offsetX = 0f;

        chars = text;

        i = 0;

        // The iterator still runs after continue, so spaces and non-breaking spaces draw nothing
        // but still move offsetX by their advance. The advance is AdvanceWidth * 1024 / EmHeight
        // passed through MathHelper.aoen; for example, 1000 with EmHeight 2048 gives 500 before
        // aoen.
        for (; i < chars.Length; offsetX += MathHelper.aoen(fontDescriptor.Glyphs.aehx(ch).AdvanceWidth * 1024 / fontDescriptor.EmHeight), i++)
        {
            ch = chars[i];

            switch (ch)
            {

                case ' ':
                    continue;

                case '\u00A0':
                    continue;
            }

            int glyphIndex = mapper.GetGlyphIndex(ch);

            glyphShape = ((Glyph)glyphs[(object)glyphIndex]).bvhr();

            glyphShape.SetBrush(brush);

            glyphShape.SetPen(pen);

            glyphShape.SetRenderTransform(new TransformMatrix());

            glyphShape.RenderTransform.bonp(scale, scale, System.Drawing.Drawing2D.MatrixOrder.Prepend);

            // Unlike FromGlyphIndices, each glyph is also shifted by 20480 vertically before
            // scaling, which equals SizePoints once the scale is applied.
            glyphShape.RenderTransform.bonq(offsetX, 20480f, System.Drawing.Drawing2D.MatrixOrder.Prepend);

            result.AddChild(glyphShape);
        }

        result.SetBrush(brush);

        result.SetPen(pen);

        return result;
    }

    public static CompositeShape FromTextWithDefaults(string text, FontSpec font)
    {
        // Brush and pen are null, so FromTextString skips the pen width adjustment.
        return FromTextString(text, font, (BrushDescriptor)null, (StrokeStyle)null);
    }

    /// <summary>
    /// Applies the matrix through Transform on each ClosedShape child and recurses into nested
    /// composites. Any other child type throws ArgumentNullException, after the children before it
    /// have already been transformed.
    /// </summary>
    public void Draw(TransformMatrix matrix)
    {
        for (int i = 0; i < ChildCount(); i++)
        {
            SceneNode child = this[i];

            ClosedShape shape = child as ClosedShape;

            if (shape != null)
            {
                shape.Transform(matrix);

                continue;
            }

            CompositeShape composite = child as CompositeShape;

            if (composite != null)
            {
                composite.Draw(matrix);
            }
            else
            {
                throw new System.ArgumentNullException(StringDecoder.DecodeString(312832183));
            }
        }
    }

    public CompositeShape Clone()
    {
        // Pen, brush, clip and render transform are assigned to the copy directly, while the
        // children go through CloneNode; hyperlink and group level are not set here.
        CompositeShape copy = new CompositeShape();

        copy.mPen = mPen;

        copy.mBrush = mBrush;

        copy.mClip = mClip;

        copy.mRenderTransform = mRenderTransform;

        copy.SetFillMode(mFillMode);

        for (int i = 0; i < ChildCount(); i++)
        {
            copy.AddChild(CloneNode(this[i]));
        }

        return copy;
    }

    /// <summary>
    /// Leaves the bounds of all children in min and max; with no children, min and max stay as the
    /// caller passed them.
    /// </summary>
    public override void __ne456776b0aceee722e944f52(ref System.Drawing.PointF min, ref System.Drawing.PointF max, TransformMatrix matrix)
    {
        System.Drawing.PointF childMin = new System.Drawing.PointF(float.MaxValue, float.MaxValue);

        System.Drawing.PointF childMax = new System.Drawing.PointF(float.MinValue, float.MinValue);

        for (int i = 0; i < ChildCount(); i++)
        {

            this[i].__ne456776b0aceee722e944f52(ref childMin, ref childMax, matrix);

            // The first child's bounds overwrite min and max outright, and later children only
            // widen them; for example, (0, 0)-(10, 5) followed by (-2, 3)-(4, 8) gives (-2,
            // 0)-(10, 8).
            if (i == 0)
            {
                min.X = childMin.X;

                min.Y = childMin.Y;

                max.X = childMax.X;

                max.Y = childMax.Y;
            }
            else
            {

                if (min.X > childMin.X)
                {
                    min.X = childMin.X;
                }

                if (min.Y > childMin.Y)
                {
                    min.Y = childMin.Y;
                }

                if (max.X < childMax.X)
                {
                    max.X = childMax.X;
                }

                if (max.Y < childMax.Y)
                {
                    max.Y = childMax.Y;
                }
            }
        }
    }

    public override string ToString()
    {
        return string.Format(StringDecoder.DecodeString(312832088), (object)GetPen(), (object)GetBrush(), (object)GetFillMode());
    }

    /// <summary>
    /// ClosedShape nodes use their own Clone. Any other node is cast to CompositeShape, so a node
    /// of a different type throws InvalidCastException.
    /// </summary>
    private static SceneNode CloneNode(SceneNode node)
    {
        ClosedShape shape = node as ClosedShape;

        if (shape != null)
        {
            return shape.Clone();
        }

        return ((CompositeShape)node).Clone();
    }
}
