/*
 * Caches per-glyph geometry for one laid-out text run: fill paths, clip paths, layout slots and
 * outline rectangles, each built on first request and kept per glyph index. Each glyph is placed
 * by its transform from SetTransform, which is cloned and then scaled by the scale factor.
 * SetPoint, SetTransform and SetVisible clear that glyph's cached entries along with the combined
 * path and all cached bounds, so later getters rebuild them. GetOutlineAll merges the visible fill
 * paths, and ComputeOutlines turns each glyph's slot box into an outline, widening neighbouring
 * boxes on a single line or column so they meet.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;

[Configuration(FormatKind.Serializable)]
internal sealed class GlyphPathCache : IPathSource
{
    [Serialized]
    private GlyphLayout layout;

    [Serialized]
    private TextLayoutStyle style;

    /// <summary>
    /// The per-index caches below stay null until first requested and are reset to null whenever
    /// that glyph changes.
    /// </summary>
    private GraphicsPath[] glyphPaths;

    private GraphicsPath[] clipPaths;

    /// <summary>
    /// All entries are true after construction; hidden glyphs are left out of the combined path and
    /// get no outline.
    /// </summary>
    [Serialized]
    private Boolean[] visible;

    [Serialized]
    private LayoutSlot[] slots;

    private GraphicsPath combinedPath;

    [Serialized]
    private RectangleF clipBounds;

    [Serialized]
    private RectangleF totalBounds;

    [Serialized]
    private RectangleF transformedBounds;

    [Serialized]
    private Single scale;

    [Serialized]
    private Single lineLength;

    [Serialized]
    private Single lineStart;

    [Serialized]
    private ExportOptions3 lastOptions;

    /// <summary>
    /// Always false; GetLegacyMode only reports this value.
    /// </summary>
    private static readonly Boolean legacyMode = false;

    [Serialized]
    private TextRunMap textMap;

    [Serialized]
    private PointF[] offsets;

    /// <summary>
    /// Holds one more entry than there are glyphs, so SetPoint and GetPoint accept an index equal
    /// to the count.
    /// </summary>
    [Serialized]
    private PointF[] positions;

    [Serialized]
    private Matrix[] transforms;

    private GraphicsPath[] outlinePaths;

    public GlyphPathCache(GlyphLayout glyphLayout, TextLayoutStyle layoutStyle, Single scaleFactor, TextRunMap runMap)
    {
        this.layout = glyphLayout;
        this.style = layoutStyle;
        this.scale = scaleFactor;
        this.textMap = runMap;

        // lineLength and lineStart come from a fresh GeometryState and stay fixed for this
        // instance; they feed each slot's line value and each outline box's top.
        var geometry = new GeometryState();
        this.lineLength = geometry.GetLength();
        this.lineStart = geometry.GetStart();

        this.combinedPath = null;

        var count = glyphLayout.GetCount();

        this.positions = new PointF[count + 1];
        this.transforms = new Matrix[count];
        this.glyphPaths = new GraphicsPath[count];
        this.clipPaths = new GraphicsPath[count];
        this.outlinePaths = new GraphicsPath[count];
        this.visible = new Boolean[count];
        this.slots = new LayoutSlot[count];
        this.clipBounds = new RectangleF();
        this.totalBounds = new RectangleF();
        this.transformedBounds = new RectangleF();

        for (var i = 0; i < count; i++)
        {
            this.visible[i] = true;
        }

        // Starts empty, so every glyph begins with a zero offset and a zero advance.
        this.offsets = new PointF[0];
    }

    [Serialized]
    private SerializablePath[] SerializedGlyphPaths
    {
        get
        {
            if (this.glyphPaths == null)
            {
                return null;
            }

            var result = new SerializablePath[this.glyphPaths.Length];
            for (var i = 0; i < result.Length; i++)
            {
                result[i] = new SerializablePath(this.glyphPaths[i]);
            }

            return result;
        }

        // A null array throws on value.Length; each element is turned back into a GraphicsPath in
        // order.
        set
        {
            var result = new GraphicsPath[value.Length];
            for (var i = 0; i < value.Length; i++)
            {
                result[i] = value[i].ToGraphicsPath();
            }

            this.glyphPaths = result;
        }
    }

    [Serialized]
    private SerializablePath[] SerializedClipPaths
    {
        get
        {
            if (this.clipPaths == null)
            {
                return null;
            }

            var result = new SerializablePath[this.clipPaths.Length];
            for (var i = 0; i < result.Length; i++)
            {
                result[i] = new SerializablePath(this.clipPaths[i]);
            }

            return result;
        }

        set
        {
            var result = new GraphicsPath[value.Length];
            for (var i = 0; i < value.Length; i++)
            {
                result[i] = value[i].ToGraphicsPath();
            }

            this.clipPaths = result;
        }
    }

    /// <summary>
    /// Wraps the combined path even when it is null, unlike the array properties, which return
    /// null.
    /// </summary>
    [Serialized]
    private SerializablePath SerializedCombinedPath
    {
        get
        {
            return new SerializablePath(this.combinedPath);
        }

        set
        {
            this.combinedPath = value.ToGraphicsPath();
        }
    }

    [Serialized]
    private SerializablePath[] SerializedOutlinePaths
    {
        get
        {
            if (this.outlinePaths == null)
            {
                return null;
            }

            var result = new SerializablePath[this.outlinePaths.Length];
            for (var i = 0; i < result.Length; i++)
            {
                result[i] = new SerializablePath(this.outlinePaths[i]);
            }

            return result;
        }

        set
        {
            var result = new GraphicsPath[value.Length];
            for (var i = 0; i < value.Length; i++)
            {
                result[i] = value[i].ToGraphicsPath();
            }

            this.outlinePaths = result;
        }
    }

    public ITypeface GetFont()
    {
        return this.style;
    }

    public cgq GetSourceInfo()
    {
        return this.layout.GetStyle();
    }

    public Int32 GetCount()
    {
        return this.layout.GetCount();
    }

    /// <summary>
    /// Returns the cached merge when one exists; otherwise it appends each visible glyph's GetFill
    /// path unconnected. Callers share the cached object, which is why GetOutlineAt clones it
    /// before moving it.
    /// </summary>
    public GraphicsPath GetOutlineAll()
    {
        if (this.combinedPath != null)
        {
            return this.combinedPath;
        }

        this.combinedPath = new GraphicsPath();

        for (var i = 0; i < this.GetCount(); i++)
        {
            if (this.visible[i])
            {
                var path = this.GetFill(i);
                this.combinedPath.AddPath(path, false);
            }
        }

        return this.combinedPath;
    }

    public RectangleF GetClipBounds()
    {
        // An empty rectangle marks the bounds as not yet computed, so an outline with no area is
        // measured again on every call.
        if (this.clipBounds.IsEmpty)
        {
            var path = this.GetOutlineAll();
            this.clipBounds = path.GetBounds();
        }

        return this.clipBounds;
    }

    public RectangleF GetTotalBounds()
    {
        if (this.totalBounds.IsEmpty)
        {
            // ComputeOutlines sets totalBounds as a side effect while it rebuilds every outline.
            this.ComputeOutlines();
        }

        return this.totalBounds;
    }

    public Int32 GetLength(Int32 index)
    {
        return this.layout.GetLength(index);
    }

    public Int32[] GetIndices(Int32 start, Int32 count, Int32[] indices)
    {
        return this.layout.GetIndices(start, count, indices);
    }

    /// <summary>
    /// Builds and caches the slot on first use. The advance is the X distance from this glyph's
    /// offset to the next one, so the last glyph, or any glyph without a following offset, gets 0.
    /// For example, offsets at X 0 and 12 with scale 2 give an advance of 24.
    /// </summary>
    public LayoutSlot GetGlyphInfo(Int32 index)
    {
        if (this.slots[index] != null)
        {
            return this.slots[index];
        }

        float advance;
        var offset = new PointF();
        if (this.offsets.Length - 1 >= index)
        {
            offset = this.offsets[index];
        }

        var character = this.textMap.SetPositionChar(this.textMap.GetStartIndex() + index);
        // Reading the character moves the map to that glyph, so its position is put back to the
        // run start.
        this.textMap.SetPosition(this.textMap.GetStartIndex());

        TextLayoutStyle.GetOrCreateGlyph(this.style, character, this.layout, index, offset);

        RectangleF scaled;
        RectangleF bounds = new RectangleF();
        scaled = new RectangleF(bounds.X * this.scale, bounds.Y * this.scale, bounds.Width * this.scale, bounds.Height * this.scale);

        advance = 0f;
        if (this.offsets.Length - 1 > index)
        {
            advance = (float)(this.offsets[index + 1].X - this.offsets[index].X);
        }

        this.slots[index] = new LayoutSlot(true, advance * this.scale, this.lineLength + this.lineStart, scaled, LayoutSlot.GetAlignStart());

        return this.slots[index];
    }

    public GraphicsPath GetFill(Int32 index)
    {
        if (this.glyphPaths[index] == null)
        {
            PointF offset;
            offset = new PointF();
            if (this.offsets.Length - 1 >= index)
            {
                offset = this.offsets[index];
            }

            var character = this.textMap.SetPositionChar(this.textMap.GetStartIndex() + index);
            this.textMap.SetPosition(this.textMap.GetStartIndex());
            TextLayoutStyle.GetOrCreateGlyph(this.style, character, this.layout, index, offset);

            var path = new GraphicsPath();

            var matrix = new Matrix();
            var transform = this.GetTransform(index);
            if (transform != null)
            {
                matrix = transform.Clone();
            }

            // The transform is cloned first because Matrix.Scale changes the matrix in place;
            // scaling the stored matrix would compound on every rebuild.
            matrix.Scale(this.scale, this.scale);
            path.Transform(matrix);

            this.glyphPaths[index] = path;
        }

        return this.glyphPaths[index];
    }

    public RectangleF GetBounds3(Int32 index)
    {
        return this.GetOutline(index).GetBounds();
    }

    public PointF GetPoint(Int32 index)
    {
        return this.positions[index];
    }

    /// <summary>
    /// Writes x,y pairs for points start to start+count-1, beginning at slot 0 of values. For
    /// example, start 3 and count 2 fill values[0..3] with P3.x, P3.y, P4.x and P4.y. A supplied
    /// array needs at least 2*count slots, and a null one is replaced by a new array.
    /// </summary>
    public Single[] GetValues(Int32 start, Int32 count, Single[] values)
    {
        if (values == null)
        {
            values = new Single[count * 2];
        }

        for (var i = start; i < start + count; i++)
        {
            var point = this.GetPoint(i);
            values[(i - start) * 2] = (Single)point.X;
            values[((i - start) * 2) + 1] = (Single)point.Y;
        }

        return values;
    }

    public Matrix GetTransform(Int32 index)
    {
        return this.transforms[index];
    }

    public GraphicsPath GetClip(Int32 index)
    {
        if (this.clipPaths[index] == null)
        {
            var offset = new PointF();

            if (this.offsets.Length - 1 >= index)
            {
                offset = this.offsets[index];
            }

            var character = this.textMap.SetPositionChar(this.textMap.GetStartIndex() + index);
            this.textMap.SetPosition(this.textMap.GetStartIndex());
            TextLayoutStyle.GetOrCreateGlyph(this.style, character, this.layout, index, offset);

            var matrix = new Matrix();
            var transform = this.GetTransform(index);
            if (transform != null)
            {
                matrix = transform.Clone();
            }

            matrix.Scale(this.scale, this.scale);

            this.clipPaths[index] = new GraphicsPath();
            this.clipPaths[index].Transform(matrix);
        }

        return this.clipPaths[index];
    }

    public GraphicsPath GetOutlineAt(Single x, Single y)
    {
        // Clones the cached combined path so that translating it leaves the cache untouched.
        var path = (GraphicsPath)this.GetOutlineAll().Clone();
        var matrix = new Matrix();
        matrix.Translate(x, y);
        path.Transform(matrix);
        return path;
    }

    public void SetPoint(Int32 index, PointF point)
    {
        this.positions[index].X = (Single)point.X;
        this.positions[index].Y = (Single)point.Y;
        this.combinedPath = null;
        this.clipBounds = new RectangleF();
        this.totalBounds = new RectangleF();
        this.transformedBounds = new RectangleF();

        // An index equal to the count is the extra end position, which has no per-glyph cache
        // entries to clear.
        if (index != this.GetCount())
        {
            this.clipPaths[index] = null;
            this.outlinePaths[index] = null;
            this.glyphPaths[index] = null;
            this.slots[index] = null;
        }
    }

    public void SetTransform(Int32 index, Matrix matrix)
    {
        this.transforms[index] = matrix;

        this.combinedPath = null;
        this.clipBounds = new RectangleF();

        this.clipPaths[index] = null;
        this.outlinePaths[index] = null;
        this.glyphPaths[index] = null;
        this.slots[index] = null;
        this.totalBounds = new RectangleF();
        this.transformedBounds = new RectangleF();
    }

    public void SetVisible(Int32 index, Boolean isVisible)
    {
        // Returns early when nothing changes, so caches survive repeated calls with the same
        // value.
        if (isVisible == this.visible[index])
        {
            return;
        }

        this.visible[index] = isVisible;
        this.combinedPath = null;
        this.clipBounds = new RectangleF();
        this.clipPaths[index] = null;
        this.outlinePaths[index] = null;
        this.glyphPaths[index] = null;
        this.slots[index] = null;
        this.totalBounds = new RectangleF();
        this.transformedBounds = new RectangleF();
    }

    public Boolean IsVisible(Int32 index)
    {
        return this.visible[index];
    }

    /// <summary>
    /// Reads export options stored on the map under a string-table key. When they match the last
    /// options seen, the cached transformed bounds come back unchanged, and null or disabled
    /// options give an empty rectangle. Otherwise a copy of the options is kept, and the bounds are
    /// taken from the combined outline when the options carry a path.
    /// </summary>
    public RectangleF GetBoundsFor(TextRunMap map)
    {
        map.GetLabelChar();

        var options = (ExportOptions3)map.FindAttribute(StringTable.GetString(1523536824));

        if (ExportOptions3.AreCompatible(options, this.lastOptions))
        {
            return this.transformedBounds;
        }

        if (options == null)
        {
            return new RectangleF();
        }

        if (!options.GetEnabled())
        {
            return new RectangleF();
        }

        // The copy is stored before the bounds are computed, so the next call with compatible
        // options reuses whatever transformedBounds ends up holding.
        this.lastOptions = new ExportOptions3(options);

        GraphicsPath path = null;

        if (options.GetPath() != null)
        {
            path = this.GetOutlineAll();
            this.transformedBounds = path.GetBounds();
        }

        options.GetPattern();

        options.GetFolderPath();

        if (this.transformedBounds.IsEmpty)
        {
            return new RectangleF();
        }

        // Bounds with zero width or height are cleared before they are cached.
        if (this.transformedBounds.Width == 0 || this.transformedBounds.Height == 0)
        {
            this.transformedBounds = new RectangleF();
        }

        return this.transformedBounds;
    }

    /// <summary>
    /// A visible glyph with no outline triggers a rebuild of all outlines. Hidden glyphs, and any
    /// index still null afterwards, get a new empty path rather than null.
    /// </summary>
    public GraphicsPath GetOutline(Int32 index)
    {
        if (this.outlinePaths[index] == null && this.visible[index])
        {
            this.ComputeOutlines();
        }

        if (this.outlinePaths[index] != null)
        {
            return this.outlinePaths[index];
        }

        return new GraphicsPath();
    }

    internal static Boolean GetLegacyMode()
    {
        return legacyMode;
    }

    /// <summary>
    /// The first pass builds a box for each visible glyph from the slot's clke and
    /// secondaryPosition, with its top at -lineLength. The box is divided by scale and then
    /// transformed by the glyph matrix with the scale applied, and the pass tracks the widest and
    /// tallest result. The second pass measures all boxes together and, on a single line or column,
    /// widens boxes to close the gaps between neighbours. The result replaces every entry of
    /// outlinePaths.
    /// </summary>
    private void ComputeOutlines()
    {
        var paths = new GraphicsPath[this.GetCount()];
        Int32 i;
        Int32 j;
        Int32 k;
        var isRotated = new Boolean[this.GetCount()];
        Matrix matrix;
        Single width;
        Single height;
        Int32 pathIndex;
        var maxWidth = -1f;
        var maxHeight = -1f;
        Single left;
        Single gap;
        Single adjustment;
        Single top;
        Single gapY;
        Single adjustmentY;
        Matrix transform;
        GraphicsPath combined;
        Single boxTop;
        Single boxWidth;
        Single boxHeight;
        Single dxHeight;
        Single dyWidth;
        Single dyHeight;
        PointF origin;
        PointF widthCorner;
        PointF heightCorner;
        PointF originOut;
        PointF widthOut;
        PointF heightOut;
        RectangleF glyphBounds;
        RectangleF bounds;
        RectangleF nextBounds;
        RectangleF boundsY;
        RectangleF nextBoundsY;

        for (i = 0; i < this.GetCount(); i++)
        {
            if (!this.visible[i])
            {
                paths[i] = null;
                continue;
            }

            transform = this.GetTransform(i);

            var slot = this.GetGlyphInfo(i);

            boxTop = -this.lineLength / this.scale;
            boxWidth = slot.clke / this.scale;
            boxHeight = slot.secondaryPosition / this.scale;

            var box = new RectangleF(0, boxTop, boxWidth, boxHeight);

            // A box with no width and no height gets no path, so the widening pass skips it; it
            // takes its predecessor's rotation flag, or true for the first glyph.
            if (box.Width <= 0 && box.Height <= 0)
            {
                if (i > 0)
                {
                    isRotated[i] = isRotated[i - 1];
                }
                else
                {
                    isRotated[i] = true;
                }

                continue;
            }

            origin = new PointF(box.X, box.Y);
            widthCorner = new PointF(box.Width, box.Y);
            heightCorner = new PointF(box.X, box.Height);

            this.GetPoint(i);

            matrix = new Matrix();
            if (transform != null)
            {
                matrix = transform.Clone();
            }

            matrix.Scale(this.scale, this.scale);

            paths[i] = new GraphicsPath();
            paths[i].AddRectangle(box);
            paths[i].Transform(matrix);

            var corners = new[] { origin, widthCorner, heightCorner };
            matrix.TransformPoints(corners);
            originOut = corners[0];
            widthOut = corners[1];
            heightOut = corners[2];

            // The box counts as axis-aligned when, after transforming, one edge changes only in x
            // and the other only in y, within 0.001. This covers both unrotated and quarter-turned
            // glyphs; anything else is flagged rotated and is not widened.
            var dxWidth = originOut.X - widthOut.X;
            dxHeight = originOut.X - heightOut.X;
            dyWidth = originOut.Y - widthOut.Y;
            dyHeight = originOut.Y - heightOut.Y;
            if ((Math.Abs(dxWidth) < 0.001 && Math.Abs(dyHeight) < 0.001) ||
                (Math.Abs(dxHeight) < 0.001 && Math.Abs(dyWidth) < 0.001))
            {
                isRotated[i] = false;
            }
            else
            {
                isRotated[i] = true;
            }

            glyphBounds = paths[i].GetBounds();

            if (glyphBounds.Width > maxWidth)
            {
                maxWidth = glyphBounds.Width;
            }

            if (glyphBounds.Height > maxHeight)
            {
                maxHeight = glyphBounds.Height;
            }
        }

        combined = new GraphicsPath();
        for (pathIndex = 0; pathIndex < this.GetCount(); pathIndex++)
        {
            if (paths[pathIndex] != null)
            {
                combined.AddPath(paths[pathIndex], false);
            }
        }

        this.totalBounds = combined.GetBounds();

        var shift = 0f;
        // A total height under 1.5 times the tallest box means one line, so boxes are stretched
        // horizontally. Otherwise, a total width under 1.5 times the widest box means a single
        // column, handled the same way along Y. Other layouts get no stretching.
        if (this.totalBounds.Height < maxHeight * 1.5)
        {
            for (j = 0; j < this.GetCount(); j++)
            {
                var carried = shift;
                shift = 0f;
                if (!isRotated[j] && paths[j] != null)
                {
                    bounds = paths[j].GetBounds();

                    left = bounds.X;
                    width = bounds.Width;

                    if (j < this.GetCount() - 1 && paths[j + 1] != null)
                    {
                        nextBounds = paths[j + 1].GetBounds();
                        if (nextBounds.X > left)
                        {
                            gap = nextBounds.X - left;

                            // When the left-edge distance to the next box is between 85% and 115%
                            // of this width, the difference is split evenly. For example, left 10,
                            // width 20 and next box at 32 give a gap of 22 and an adjustment of 1,
                            // so this box grows right by 1 and the next grows left by 1.
                            if (gap < width * 1.15 && gap > width * 0.85)
                            {
                                adjustment = (gap - width) * 0.5f;
                                width += adjustment;
                                shift = adjustment;
                            }
                        }
                    }

                    // The added rectangle spans the full line height and reaches back by the
                    // amount carried from the previous box. The carry is reset each iteration, so
                    // it reaches only the immediately following glyph.
                    paths[j].AddRectangle(new RectangleF((Single)(left - carried), this.totalBounds.Y, (Single)(width + carried), this.totalBounds.Height));
                }
            }
        }
        else if (this.totalBounds.Width < maxWidth * 1.5)
        {
            for (k = 0; k < this.GetCount(); k++)
            {
                var carried = shift;
                shift = 0f;
                if (!isRotated[k] && paths[k] != null)
                {
                    boundsY = paths[k].GetBounds();

                    top = boundsY.Y;
                    height = boundsY.Height;

                    if (k < this.GetCount() - 1 && paths[k + 1] != null)
                    {
                        nextBoundsY = paths[k + 1].GetBounds();
                        if (nextBoundsY.Y > top)
                        {
                            gapY = nextBoundsY.Y - top;

                            if (gapY < height * 1.15 && gapY > height * 0.85)
                            {
                                adjustmentY = (gapY - height) * 0.5f;
                                height += adjustmentY;
                                shift = adjustmentY;
                            }
                        }
                    }

                    paths[k].AddRectangle(new RectangleF(this.totalBounds.X, (Single)(top - carried), this.totalBounds.Width, (Single)(height + carried)));
                }
            }
        }

        // Hidden and zero-size glyphs leave null entries, which GetOutline turns into empty paths.
        Array.Copy(paths, 0, this.outlinePaths, 0, this.GetCount());
    }
}
