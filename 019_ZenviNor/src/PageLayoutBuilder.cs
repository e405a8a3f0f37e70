/*
 * Builds per-index shape paths and layout boxes for the shapes counted by the ChartLayout. Each is
 * created lazily and cached, and the visible ones are joined into one union path and bound. Each
 * path is transformed by its index's segment matrix, or identity when unset, scaled uniformly.
 * AlignPaths fills the boxes that GetVertex returns: each visible layout box becomes a transformed
 * ellipse, and when the shapes lie in one row or column, axis-aligned boxes are stretched to meet
 * their neighbours and span the run. SetBrushAt, SetSegment and SetFlagAt clear the union caches
 * and the caches of the changed index.
 */
using System;

/// <summary>
/// Lays out the glyph paths of a text run and caches their bounds.
/// </summary>
internal sealed class PageLayoutBuilder : IBlockReader
{
    private readonly ChartLayout _pattern;
    private readonly TextContext _definition;
    private readonly PathBuilder5[] _paths;
    private readonly PathBuilder5[] brushes;
    /// <summary>
    /// Per-index visibility flag, set true for every index by the constructor. Only indices set
    /// true go into the union path and get aligned boxes.
    /// </summary>
    private readonly bool[] isInverted;
    private readonly LayoutBox[] boundRects;
    private PathBuilder5 pathWithAllShapes;
    private FloatRect boundRect;
    private FloatRect allShapesBound;
    /// <summary>
    /// Cached FindLayer result. Every setter resets it to the default rectangle.
    /// </summary>
    private FloatRect boundFillLinetype;
    private readonly float scale;
    private readonly float lineWidth;
    private readonly float pixelWidth;
    /// <summary>
    /// Built from the last enabled hatchArea info seen by FindLayer. When a later tag matches it,
    /// FindLayer returns boundFillLinetype without recomputing.
    /// </summary>
    private ModelInfo svxProperties;
    private static readonly bool hintsBlockDisplayMethod = false;
    private readonly TextRunBuffer hatchFillSdfParsers;
    /// <summary>
    /// Created empty by the constructor, so for any non-negative index every offset lookup below is
    /// skipped: the glyph point stays default and the advance stays 0.
    /// </summary>
    private readonly Offset2D[] _glyphOffsets;
    /// <summary>
    /// Vertex store with one slot more than the shape count, so index GetTotal() is valid for
    /// GetBrushAt, ReadValues and SetBrushAt.
    /// </summary>
    private readonly Offset2D[] _normalizedArr;
    private readonly AffineMatrix8[] _segments;
    /// <summary>
    /// Aligned box paths written by AlignPaths. Entries for hidden shapes are null.
    /// </summary>
    private readonly PathBuilder5[] textOrShapePaths;

    /// <summary>
    /// Initializes a new instance of the <see cref="PageLayoutBuilder" /> class.
    /// </summary>
    /// <param name="pattern">The layout.</param>
    /// <param name="definition">The text context.</param>
    /// <param name="scale">The scale.</param>
    /// <param name="buffer">The text run buffer.</param>
    public PageLayoutBuilder(
        ChartLayout pattern,
        TextContext definition,
        float scale,
        TextRunBuffer buffer)
    {
        this._pattern = pattern;
        this._definition = definition;
        this.scale = scale;
        this.hatchFillSdfParsers = buffer;

        // Line width and pixel width come from the gain and offset of a new RenderParameters2.
        // Their sum is later passed to every layout box, and the line width also sets the top of
        // the boxes in AlignPaths.
        var tempProperties = new RenderParameters2();
        this.lineWidth = tempProperties.GetGain();
        this.pixelWidth = tempProperties.GetOffset();

        this.pathWithAllShapes = null;

        int paternCount = pattern.GetTotal();

        // Per-shape caches have one entry per counted shape; only the vertex store has the extra
        // slot.
        this._normalizedArr = new Offset2D[paternCount + 1];
        this._segments = new AffineMatrix8[paternCount];
        this._paths = new PathBuilder5[paternCount];
        this.brushes = new PathBuilder5[paternCount];
        this.textOrShapePaths = new PathBuilder5[paternCount];
        this.isInverted = new bool[paternCount];
        this.boundRects = new LayoutBox[paternCount];

        this.boundRect = default(FloatRect);
        this.allShapesBound = default(FloatRect);
        this.boundFillLinetype = default(FloatRect);

        for (int i = 0; i < paternCount; i++)
        {
            this.isInverted[i] = true;
        }

        this._glyphOffsets = new Offset2D[0];
    }

    public ITransformNode GetBounds()
    {
        return this._definition;
    }

    public LocaleCache GetSource()
    {
        return this._pattern.GetLayout();
    }

    public int GetTotal()
    {
        return this._pattern.GetTotal();
    }

    /// <summary>
    /// Gets a path with all visible shapes.
    /// </summary>
    /// <returns>Path that contains all visible shapes.</returns>
    public PathBuilder5 GetOrigin()
    {
        // The union is built once from the visible shapes' GetControlPoint paths and reused until
        // a setter clears it.
        if (this.pathWithAllShapes != null)
        {
            return this.pathWithAllShapes;
        }

        this.pathWithAllShapes = new PathBuilder5();
        for (int i = 0; i < this.GetTotal(); i++)
        {
            if (this.isInverted[i])
            {
                var b = this.GetControlPoint(i);
                this.pathWithAllShapes.AddPath(b, false);
            }
        }

        return this.pathWithAllShapes;
    }

    public FloatRect GetDefaultLayer()
    {
        if (this.boundRect.HasPositiveArea())
        {
            var path = this.GetOrigin();
            this.boundRect = path.GetBounds();
        }

        return this.boundRect;
    }

    public FloatRect GetActiveLayer()
    {
        if (this.allShapesBound.HasPositiveArea())
        {
            this.AlignPaths();
        }

        return this.allShapesBound;
    }

    public int GetCountAt(int index)
    {
        return this._pattern.GetCountAt(index);
    }

    public int[] ReadIndices(int start, int count, int[] dest)
    {
        return this._pattern.ReadIndices(start, count, dest);
    }

    public LayoutBox GetPageImage(int index)
    {
        // Boxes are cached per index until a setter clears that index.
        if (this.boundRects[index] != null)
        {
            return this.boundRects[index];
        }

        float advance;
        Offset2D point;

        point = default(Offset2D);
        if (this._glyphOffsets.Length - 1 >= index)
        {
            point = this._glyphOffsets[index];
        }

        // The glyph for a shape is the character that many places after the buffer's read
        // position.
        char c = this.hatchFillSdfParsers.GetCharAt(this.hatchFillSdfParsers.ReadPosition() + index);
        this.hatchFillSdfParsers.SetPosition(this.hatchFillSdfParsers.ReadPosition());
        TextContext.GetGlyph(this._definition, c, this._pattern, index, point);

        var glyphBounds = default(FloatRect);
        var rect = new FloatRect(
            glyphBounds.GetX() * this.scale,
            glyphBounds.GetY() * this.scale,
            glyphBounds.GetWidth() * this.scale,
            glyphBounds.GetHeight() * this.scale);

        advance = 0f;
        if (this._glyphOffsets.Length - 1 >= index)
        {
            advance = this._glyphOffsets[index + 1].GetX() - this._glyphOffsets[index].GetX();
        }

        // The advance is stored already multiplied by scale.
        this.boundRects[index] = new LayoutBox(
            true,
            advance * this.scale,
            this.lineWidth + this.pixelWidth,
            rect,
            LayoutBox.GetAlignNone());
        return this.boundRects[index];
    }

    public PathBuilder5 GetControlPoint(int index)
    {
        // Built once per index and kept in _paths until a setter clears that index.
        if (this._paths[index] == null)
        {
            Offset2D point;

            point = default(Offset2D);
            if (this._glyphOffsets.Length - 1 >= index)
            {
                point = this._glyphOffsets[index];
            }

            char c = this.hatchFillSdfParsers.GetCharAt(this.hatchFillSdfParsers.ReadPosition() + index);
            this.hatchFillSdfParsers.SetPosition(this.hatchFillSdfParsers.ReadPosition());
            TextContext.GetGlyph(this._definition, c, this._pattern, index, point);

            var path = new PathBuilder5();
            var matrix = new AffineMatrix8();
            // Uses identity when no segment is set; a stored segment is copied before scaling.
            var segment = this.GetSegment(index);
            if (segment != null)
            {
                matrix = segment.Clone();
            }

            matrix.Scale(this.scale, this.scale);
            path.ApplyTransform(matrix);
            this._paths[index] = path;
        }

        return this._paths[index];
    }

    public FloatRect GetLayerAt(int index)
    {
        // Bounds come from the aligned box returned by GetVertex, so this call may run AlignPaths.
        return this.GetVertex(index).GetBounds();
    }

    /// <summary>
    /// Gets a vertex from shape memory.
    /// </summary>
    /// <param name="index">Vertex index</param>
    /// <returns>Pair point.</returns>
    public Offset2D GetBrushAt(int index)
    {
        return this._normalizedArr[index];
    }

    /// <summary>
    /// Returns buffer of vertices from shape memory.
    /// </summary>
    /// <param name="start">First vertex</param>
    /// <param name="count">Number of vertices</param>
    /// <param name="dest">Output array</param>
    /// <returns>Vertices from shape memory.</returns>
    public float[] ReadValues(int start, int count, float[] dest)
    {
        // A null dest gets count*2 floats. A supplied array must hold at least that many.
        if (dest == null)
        {
            dest = new float[count * 2];
        }

        // Coordinates are interleaved: start 2 and count 2 write x2, y2, x3, y3 into dest[0]
        // through dest[3].
        for (int i = start; i < start + count; i++)
        {
            var normalizedArr = this.GetBrushAt(i);
            dest[(i - start) * 2] = normalizedArr.GetX();
            dest[((i - start) * 2) + 1] = normalizedArr.GetY();
        }

        return dest;
    }

    public AffineMatrix8 GetSegment(int index)
    {
        return this._segments[index];
    }

    public PathBuilder5 GetVertexAt(int index)
    {
        // Uses the same segment-then-scale transform as GetControlPoint, but is cached separately
        // in brushes.
        if (this.brushes[index] == null)
        {
            Offset2D point;

            point = default(Offset2D);
            if (this._glyphOffsets.Length - 1 >= index)
            {
                point = this._glyphOffsets[index];
            }

            char c = this.hatchFillSdfParsers.GetCharAt(this.hatchFillSdfParsers.ReadPosition() + index);
            this.hatchFillSdfParsers.SetPosition(this.hatchFillSdfParsers.ReadPosition());
            TextContext.GetGlyph(this._definition, c, this._pattern, index, point);

            var matrix = new AffineMatrix8();
            var segment = this.GetSegment(index);
            if (segment != null)
            {
                matrix = segment.Clone();
            }

            matrix.Scale(this.scale, this.scale);
            this.brushes[index] = new PathBuilder5();
            this.brushes[index].ApplyTransform(matrix);
        }

        return this.brushes[index];
    }

    public PathBuilder5 CreatePoint(float x, float y)
    {
        // A copy of the cached path is moved, so the cached path stays in place.
        var path = (PathBuilder5)this.GetOrigin().Clone();
        var matrix = new AffineMatrix8();
        matrix.Translate(x, y);
        path.ApplyTransform(matrix);
        return path;
    }

    /// <summary>
    /// Sets a vertex in shape memory.
    /// </summary>
    /// <param name="index">Vertex index.</param>
    /// <param name="value">Pair point.</param>
    public void SetBrushAt(int index, Offset2D value)
    {
        this._normalizedArr[index].SetX(value.GetX());
        this._normalizedArr[index].SetY(value.GetY());

        this.pathWithAllShapes = null;
        this.boundRect = default(FloatRect);
        this.allShapesBound = default(FloatRect);
        this.boundFillLinetype = default(FloatRect);

        // Index GetTotal() is the extra vertex slot, which has no per-shape caches, so only the
        // union caches are cleared for it.
        if (index != this.GetTotal())
        {
            this.brushes[index] = null;
            this.textOrShapePaths[index] = null;
            this._paths[index] = null;
            this.boundRects[index] = null;
        }
    }

    public void SetSegment(int index, AffineMatrix8 segment)
    {
        // The matrix is stored as given. Readers clone it before scaling, so they never change it.
        this._segments[index] = segment;
        this.pathWithAllShapes = null;
        this.boundRect = default(FloatRect);

        // Changing one segment clears that index's path, brush, box and aligned-box caches, along
        // with every union bound.
        this.brushes[index] = null;
        this.textOrShapePaths[index] = null;
        this._paths[index] = null;
        this.boundRects[index] = null;

        this.allShapesBound = default(FloatRect);
        this.boundFillLinetype = default(FloatRect);
    }

    /// <summary>Sets visibility of some shape by its index.</summary>
    /// <param name="index">Shape index</param>
    /// <param name="flag">Visibility flag</param>
    public void SetFlagAt(int index, bool flag)
    {
        // An unchanged flag returns early and keeps every cache.
        if (flag == this.isInverted[index])
        {
            return;
        }

        this.isInverted[index] = flag;
        this.pathWithAllShapes = null;
        this.boundRect = default(FloatRect);

        this.brushes[index] = null;
        this.textOrShapePaths[index] = null;
        this._paths[index] = null;
        this.boundRects[index] = null;

        this.allShapesBound = default(FloatRect);
        this.boundFillLinetype = default(FloatRect);
    }

    public bool IsVisible(int index)
    {
        return this.isInverted[index];
    }

    public FloatRect FindLayer(TextRunBuffer buffer)
    {
        buffer.Refresh();
        var info = (ModelInfo)buffer.LookupTag("hatchArea");
        // When the tag matches the stored info, the cached bound is returned without rebuilding
        // it.
        if (ModelInfo.IsSameAs(info, this.svxProperties))
        {
            return this.boundFillLinetype;
        }

        if (info == null)
        {
            return default(FloatRect);
        }

        if (!info.GetIsEnabled())
        {
            return default(FloatRect);
        }

        // A new ModelInfo built from the tag is kept for the next comparison.
        this.svxProperties = new ModelInfo(info);

        PathBuilder5 path = null;
        // The bound is taken from the union of visible shapes only when the info has a title.
        // Otherwise the previous value stays.
        if (info.GetTitle() != null)
        {
            path = this.GetOrigin();
            this.boundFillLinetype = path.GetBounds();
        }

        info.GetCaption();
        info.GetSubtitle();

        if (this.boundFillLinetype.HasPositiveArea())
        {
            return default(FloatRect);
        }

        // A zero width or height counts as empty and resets the result to the default rectangle.
        if (this.boundFillLinetype.GetWidth() == 0f || this.boundFillLinetype.GetHeight() == 0f)
        {
            this.boundFillLinetype = default(FloatRect);
        }

        return this.boundFillLinetype;
    }

    public PathBuilder5 GetVertex(int index)
    {
        // AlignPaths builds aligned boxes for all shapes at once, and runs only when a visible
        // index has none yet. Hidden indices get a new empty path on each call.
        if (this.textOrShapePaths[index] == null && this.isInverted[index])
        {
            this.AlignPaths();
        }

        if (this.textOrShapePaths[index] != null)
        {
            return this.textOrShapePaths[index];
        }

        return new PathBuilder5();
    }

    internal static bool IsEnabled()
    {
        // Returns the static flag, which is initialised to false and never assigned again.
        return hintsBlockDisplayMethod;
    }

    private void AlignPaths()
    {
        var paths = new PathBuilder5[this.GetTotal()];
        var isRotated = new bool[this.GetTotal()];
        // Maxima start at -1 so the first drawn shape sets them.
        float maxWidth = -1f;
        float maxHeight = -1f;

        for (int i = 0; i < this.GetTotal(); i++)
        {
            if (!this.isInverted[i])
            {
                paths[i] = null;
            }
            else
            {
                var segment = this.GetSegment(i);
                var box = this.GetPageImage(i);
                // The box starts at x 0, with its top raised by the line width. Its size is
                // divided by scale, and the scale in the matrix multiplies it back.
                float top = -this.lineWidth / this.scale;
                float width = box.Size / this.scale;
                float height = box.Extent / this.scale;
                var rect = new FloatRect(0f, top, width, height);
                // A box with neither positive width nor positive height gets no path and copies
                // the previous shape's rotation flag. The first shape defaults to rotated.
                if (rect.GetWidth() <= 0f && rect.GetHeight() <= 0f)
                {
                    if (i > 0)
                    {
                        isRotated[i] = isRotated[i - 1];
                    }
                    else
                    {
                        isRotated[i] = true;
                    }
                }
                else
                {
                    var topLeft = new Offset2D(rect.GetX(), rect.GetY());
                    var topRight = new Offset2D(rect.GetWidth(), rect.GetY());
                    var bottomLeft = new Offset2D(rect.GetX(), rect.GetHeight());
                    this.GetBrushAt(i);

                    var matrix = new AffineMatrix8();
                    if (segment != null)
                    {
                        matrix = segment.Clone();
                    }

                    matrix.Scale(this.scale, this.scale);
                    paths[i] = new PathBuilder5();
                    paths[i].AddEllipse(rect);
                    paths[i].ApplyTransform(matrix);

                    // Three corners are transformed to test whether the box stays aligned with the
                    // axes.
                    var corners = new Offset2D[] { topLeft, topRight, bottomLeft };
                    matrix.TransformPoints(corners);
                    var origin = corners[0];
                    var right = corners[1];
                    var down = corners[2];

                    float dxRight = origin.GetX() - right.GetX();
                    float dxDown = origin.GetX() - down.GetX();
                    float dyRight = origin.GetY() - right.GetY();
                    float dyDown = origin.GetY() - down.GetY();
                    // The box counts as not rotated when its transformed edges stay on the axes
                    // within 0.001, whether unturned or turned a quarter. With identity, scale 2
                    // and rect (0,-1,4,3), the corners map to (0,-2), (8,-2) and (0,6), giving
                    // dxDown 0 and dyRight 0.
                    if ((Math.Abs(dxRight) < 0.001 && Math.Abs(dyDown) < 0.001) ||
                        (Math.Abs(dxDown) < 0.001 && Math.Abs(dyRight) < 0.001))
                    {
                        isRotated[i] = false;
                    }
                    else
                    {
                        isRotated[i] = true;
                    }

                    // The largest single width and height are tracked to decide below whether the
                    // shapes form one row or one column.
                    var bounds = paths[i].GetBounds();
                    if (bounds.GetWidth() > maxWidth)
                    {
                        maxWidth = bounds.GetWidth();
                    }

                    if (bounds.GetHeight() > maxHeight)
                    {
                        maxHeight = bounds.GetHeight();
                    }
                }
            }
        }

        var allPaths = new PathBuilder5();
        for (int i = 0; i < this.GetTotal(); i++)
        {
            if (paths[i] != null)
            {
                allPaths.AddPath(paths[i], false);
            }
        }

        // The union bound of all drawn shapes is stored before any stretching.
        this.allShapesBound = allPaths.GetBounds();

        float shift = 0f;
        // A union shorter than 1.5 times the tallest shape means one row, so boxes are stretched
        // horizontally. Otherwise, a union narrower than 1.5 times the widest shape means one
        // column and boxes are stretched vertically. If neither holds, the paths stay as built.
        if (this.allShapesBound.GetHeight() < maxHeight * 1.5)
        {
            for (int i = 0; i < this.GetTotal(); i++)
            {
                float carried = shift;
                shift = 0f;
                if (!isRotated[i] && paths[i] != null)
                {
                    var current = paths[i].GetBounds();
                    float left = current.GetX();
                    float width = current.GetWidth();
                    if (i < this.GetTotal() - 1 && paths[i + 1] != null)
                    {
                        var next = paths[i + 1].GetBounds();
                        if (next.GetX() > left)
                        {
                            float gap = next.GetX() - left;
                            // A neighbour that starts 85% to 115% of the width to the right is met
                            // halfway. With left 0, width 10 and the next at 11, half is 0.5, so
                            // this box ends at 10.5 and the carried shift moves the next one to
                            // start 0.5 earlier. A gap smaller than the width gives a negative
                            // half that narrows both boxes.
                            if (gap < width * 1.15 && gap > width * 0.85)
                            {
                                float half = (gap - width) * 0.5f;
                                width += half;
                                next.SetX(next.GetX() - half);
                                next.SetWidth(next.GetWidth() + half);
                                shift = half;
                            }
                        }
                    }

                    // Adds to the shape's existing path an ellipse in a box that spans the union's
                    // full height, moved left and widened by the amount carried from the previous
                    // shape.
                    paths[i].AddEllipse(new FloatRect(left - carried, this.allShapesBound.GetY(),
                        width + carried, this.allShapesBound.GetHeight()));
                }
            }
        }
        else if (this.allShapesBound.GetWidth() < maxWidth * 1.5)
        {
            for (int i = 0; i < this.GetTotal(); i++)
            {
                float carried = shift;
                shift = 0f;
                if (!isRotated[i] && paths[i] != null)
                {
                    var current = paths[i].GetBounds();
                    float top = current.GetY();
                    float height = current.GetHeight();
                    if (i < this.GetTotal() - 1 && paths[i + 1] != null)
                    {
                        var next = paths[i + 1].GetBounds();
                        if (next.GetY() > top)
                        {
                            float gap = next.GetY() - top;
                            // Same rule on the vertical axis, using top and height in place of
                            // left and width.
                            if (gap < height * 1.15 && gap > height * 0.85)
                            {
                                float half = (gap - height) * 0.5f;
                                height += half;
                                next.SetY(next.GetY() - half);
                                next.SetHeight(next.GetHeight() + half);
                                shift = half;
                            }
                        }
                    }

                    paths[i].AddEllipse(new FloatRect(this.allShapesBound.GetX(), top - carried,
                        this.allShapesBound.GetWidth(), height + carried));
                }
            }
        }

        // Hidden shapes are copied as null, so GetVertex returns an empty path for them.
        Array.Copy(paths, 0, this.textOrShapePaths, 0, this.GetTotal());
    }
}
