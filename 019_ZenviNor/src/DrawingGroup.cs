/*
 * Holds a drawing group: trees of shape nodes whose path indices point into a shared path list,
 * plus images, effects, one optional filter, a paint color and a group transform. Bounds come from
 * walking each shape tree, composing transforms downward, and taking per-axis minima and maxima of
 * the bucketed path points. Recalculate folds those bounds into a caller's running box, and
 * RenderToImage rasterizes the group into a texture sized from them.
 */
using System;
using System.Collections.Generic;
using System.IO;

[Serializable]
public class DrawingGroup : NodeBase5
{
    /// <summary>
    /// Null until ComputeBounds or SetBounds fills it; later edits to shapes, paths or the
    /// transform do not clear it, so GetBounds returns the old box until ComputeBounds runs again.
    /// </summary>
    private BoundingBox2? bounds;
    private Matrix42 transform;
    /// <summary>
    /// Roots of the shape trees; every node's PathIndices are positions in paths, so paths must not
    /// be reordered or shrunk while nodes refer to them.
    /// </summary>
    private List<TreeNode10> shapes;
    private List<ObjectRecord8> paths;
    private List<NamedSlotRecord> images;
    private List<SurfaceMaterial> effects;
    private SegmentDescriptor filter;
    private ColorRgba paint;

    /// <summary>
    /// Starts with empty lists, an identity transform and paint from the empty color; filter and
    /// bounds stay null until set.
    /// </summary>
    public DrawingGroup()
    {
        SetShapes(new List<TreeNode10>());
        SetPaths(new List<ObjectRecord8>());
        SetImages(new List<NamedSlotRecord>());
        SetEffects(new List<SurfaceMaterial>());
        SetTransform(Matrix42.Identity());
        SetPaint(new ColorRgba(Color2.GetEmpty()));
    }

    public Matrix42 GetTransform()
    {
        return transform;
    }

    internal void SetTransform(Matrix42 value)
    {
        transform = value;
    }

    public List<TreeNode10> GetShapes()
    {
        return shapes;
    }

    private void SetShapes(List<TreeNode10> value)
    {
        shapes = value;
    }

    public List<ObjectRecord8> GetPaths()
    {
        return paths;
    }

    private void SetPaths(List<ObjectRecord8> value)
    {
        paths = value;
    }

    public List<NamedSlotRecord> GetImages()
    {
        return images;
    }

    private void SetImages(List<NamedSlotRecord> value)
    {
        images = value;
    }

    public List<SurfaceMaterial> GetEffects()
    {
        return effects;
    }

    private void SetEffects(List<SurfaceMaterial> value)
    {
        effects = value;
    }

    public SegmentDescriptor GetFilter()
    {
        return filter;
    }

    internal void SetFilter(SegmentDescriptor value)
    {
        filter = value;
    }

    public ColorRgba GetPaint()
    {
        return paint;
    }

    internal void SetPaint(ColorRgba value)
    {
        paint = value;
    }

    public BoundingBox2 GetBounds()
    {
        if (!bounds.HasValue)
        {
            ComputeBounds();
        }
        return bounds.Value;
    }

    internal void SetBounds(BoundingBox2 value)
    {
        bounds = new BoundingBox2?(value);
    }

    public bool HasEffects()
    {
        return GetEffects().Count > 0;
    }

    public bool HasFilter()
    {
        return GetFilter() != null;
    }

    public BoundingBox2 ComputeBounds()
    {
        // Starting min at float.MaxValue and max at float.MinValue lets the first point set both;
        // with no bucketed points the box stays inverted at those extremes.
        Vector33 min = new Vector33(float.MaxValue);
        Vector33 max = new Vector33(float.MinValue);
        foreach (TreeNode10 shape in GetShapes())
        {
            ExpandBounds(shape, GetTransform(), ref min, ref max);
        }
        bounds = new BoundingBox2?(new BoundingBox2(min, max));
        return bounds.Value;
    }

    public bool HasImage(int index)
    {
        return index >= 0 && index < GetImages().Count;
    }

    public bool HasPath(int index)
    {
        return index >= 0 && index < GetPaths().Count;
    }

    /// <summary>
    /// Does not search: it appends and returns the new index, so the same path passed twice is
    /// stored twice. With three paths stored, the result is 3.
    /// </summary>
    public int IndexOfPath(ObjectRecord8 path)
    {
        return AddAndGetIndex<ObjectRecord8>(path, GetPaths());
    }

    public int IndexOfImage(NamedSlotRecord image)
    {
        return AddAndGetIndex<NamedSlotRecord>(image, GetImages());
    }

    /// <summary>
    /// Only the first filter sticks; ApplyBlur or ApplyShadow does nothing while a filter is
    /// already set.
    /// </summary>
    internal void ApplyBlur(float radius)
    {
        if (!HasFilter())
        {
            SetFilter(CurveSegment2.CreateFromView(this, radius));
        }
    }

    internal void ApplyShadow(float angle, float distance)
    {
        if (!HasFilter())
        {
            SetFilter(BoundsRectangle.CreateFromAngle(this, angle, distance));
        }
    }

    /// <summary>
    /// Adds at most one effect this way, since nothing happens once the list is non-empty; the new
    /// effect's specular color is zeroed.
    /// </summary>
    internal void AddEffect(Vector33 color)
    {
        if (!HasEffects())
        {
            List<SurfaceMaterial> effectList = GetEffects();
            TripleSumCalculator effect = new TripleSumCalculator(color);
            effect.specularColor = new Vector33(0f);
            effectList.Add(effect);
        }
    }

    /// <summary>
    /// Merges this group's bounds into the caller's min and max without resetting them, so callers
    /// start them at the extremes. The 2D affine a..f becomes a 4x4 with rows (a, c, 0, e) and (b,
    /// d, 0, f) plus an identity z row, then is multiplied by the filter area and the group
    /// transform.
    /// </summary>
    internal override void Recalculate(ref Vector3D2 min, ref Vector3D2 max, Transform2 transform, bool force = false)
    {
        Vector33 localMin = new Vector33(float.MaxValue, float.MaxValue, float.MaxValue);
        Vector33 localMax = new Vector33(float.MinValue, float.MinValue, float.MinValue);
        float a = (float)transform.GetA();
        float c = (float)transform.GetC();
        float e = (float)transform.GetE();
        float b = (float)transform.GetB();
        float d = (float)transform.GetD();
        float f = (float)transform.GetF();
        // Needs a filter to be set, because GetFilter() is dereferenced here.
        Matrix42 matrix = new Matrix42(a, c, 0f, e, b, d, 0f, f, 0f, 0f, 1f, 0f, 0f, 0f, 0f, 1f) * GetFilter().GetArea() * GetTransform();
        foreach (TreeNode10 shape in GetShapes())
        {
            ExpandBounds(shape, matrix, ref localMin, ref localMax);
        }
        min.SetX(Math.Min((double)localMin.X, min.GetX()));
        min.SetY(Math.Min((double)localMin.Y, min.GetY()));
        min.SetZ(Math.Min((double)localMin.Z, min.GetZ()));
        max.SetX(Math.Max((double)localMax.X, max.GetX()));
        max.SetY(Math.Max((double)localMax.Y, max.GetY()));
        max.SetZ(Math.Max((double)localMax.Z, max.GetZ()));
    }

    internal override void Visit(VisualNode visitor)
    {
        if (IsEnabled())
        {
            visitor.VisitKlr(this);
        }
    }

    internal virtual BitmapTexture RenderToImage(Transform2 transform, ImageFormatId format)
    {
        if (format == null)
        {
            format = ImageFormatId.GetPng();
        }
        float a = (float)transform.GetA();
        float c = (float)transform.GetC();
        float e = (float)transform.GetE();
        float b = (float)transform.GetB();
        float d = (float)transform.GetD();
        float f = (float)transform.GetF();
        Matrix42 viewMatrix = new Matrix42(a, c, 0f, e, b, d, 0f, f, 0f, 0f, 1f, 0f, 0f, 0f, 0f, 1f);
        float imageWidth = ViewportMath.MeasureWidth(viewMatrix);
        float imageHeight = ViewportMath.MeasureHeight(viewMatrix);
        float halfWidth = imageWidth * 0.5f;
        float halfHeight = imageHeight * 0.5f;
        // With translation in the last column, as in the view matrix, x maps to halfWidth * x +
        // halfWidth; for an image 200 wide, -1 goes to 0 and 1 to 200.
        Matrix42 screenMatrix = new Matrix42(halfWidth, 0f, 0f, halfWidth, 0f, halfHeight, 0f, halfHeight, 0f, 0f, 1f, 0f, 0f, 0f, 0f, 1f);
        using (RasterImage3 raster = new RasterImage3((int)imageWidth, (int)imageHeight))
        {
            RasterCanvas2 canvas = new RasterCanvas2(screenMatrix, new PixelGridAdapter(raster));
            // The canvas gets the paint and is allocated before the node tree is written into it.
            canvas.Present(GetPaint());
            canvas.Allocate();
            NodeDispatcher.WriteRoot(canvas, this);
            // Four bytes per pixel is only the initial capacity; the encoded image may be smaller
            // or larger.
            using (MemoryStream stream = new MemoryStream(raster.GetWidth() * raster.GetHeight() * 4))
            {
                raster.Write6(stream, format);
                Vector3D2 min = new Vector3D2(double.MaxValue, double.MaxValue, double.MaxValue);
                Vector3D2 max = new Vector3D2(double.MinValue, double.MinValue, double.MinValue);
                Recalculate(ref min, ref max, new Transform2(), false);
                float width = (float)Math.Abs(max.GetX() - min.GetX());
                float height = (float)Math.Abs(max.GetY() - min.GetY());
                float aspect = (float)raster.GetWidth() / (float)raster.GetHeight();
                // Grows the short side so width / height equals the raster aspect. Bounds 10 by 2
                // on a 200 by 100 raster: 5 > 2, so height becomes 10 / 2 = 5, giving 10 by 5.
                if (width / height > aspect)
                {
                    height = width / aspect;
                }
                else
                {
                    width = height * aspect;
                }
                // The texture is centered on the origin, with its corner at minus half the size,
                // and takes this group's parent.
                BitmapTexture texture = new BitmapTexture(new Vector3D2((double)(-width / 2f), (double)(-height / 2f)), new FloatPoint(width, height), stream.ToArray());
                texture.SetParent(GetParent());
                return texture;
            }
        }
    }

    private static int AddAndGetIndex<T>(T item, List<T> list)
    {
        list.Add(item);
        return list.Count - 1;
    }

    /// <summary>
    /// Recurses through a node tree; each node uses parent * node.Matrix and passes that product to
    /// its children. Only Items positions listed in each path's buckets count toward the box.
    /// </summary>
    internal void ExpandBounds(TreeNode10 node, Matrix42 parentTransform, ref Vector33 min, ref Vector33 max)
    {
        Matrix42 nodeTransform = parentTransform * node.Matrix;
        foreach (int pathIndex in node.PathIndices)
        {
            // A path index outside paths makes the List indexer throw ArgumentOutOfRangeException.
            ObjectRecord8 path = GetPaths()[pathIndex];
            List<IndexBucket>.Enumerator buckets = path.Metadata.GetBucketEnumerator();
            try
            {
                while (buckets.MoveNext())
                {
                    IndexBucket bucket = buckets.Current;
                    for (int i = 0; i < bucket.indices.Count; i++)
                    {
                        Vector33 point = Vector33.Transform(nodeTransform, path.Items[bucket.indices[i]]);
                        min.X = Math.Min(min.X, point.X);
                        min.Y = Math.Min(min.Y, point.Y);
                        min.Z = Math.Min(min.Z, point.Z);
                        max.X = Math.Max(max.X, point.X);
                        max.Y = Math.Max(max.Y, point.Y);
                        max.Z = Math.Max(max.Z, point.Z);
                    }
                }
            }
            finally
            {
                buckets.Dispose();
            }
        }
        foreach (TreeNode10 child in node.Children)
        {
            ExpandBounds(child, nodeTransform, ref min, ref max);
        }
    }

    /// <summary>
    /// Sets the transform to scale * translate(-center) * transform, then recomputes bounds. With
    /// center (5, 0, 0) and radius 2, a point at (7, 0, 0) goes to (2, 0, 0) and then (1, 0, 0).
    /// Both GetBounds calls return the same cached box.
    /// </summary>
    private void NormalizeToUnit()
    {
        BoundingBox2 current = GetBounds();
        Matrix42 scale = Matrix42.Scale(1f / current.GetRadius());
        current = GetBounds();
        Matrix42 combined = scale * Matrix42.FromVector3(-current.GetCenter()) * GetTransform();
        SetTransform(combined);
        ComputeBounds();
    }
}
