/*
 * Presents an STL mesh builder as a drawing group seen through the renderer's view and raster
 * options. Each of the three builders first forms a projection, either identity or copied from the
 * ObserverPoint matrix, and multiplies it by a source transform. The constructor stores the bounds
 * from ComputeBounds2 before anything else runs. EnumerateChildren lazily rebuilds one RenderLayer
 * per source layer, and BuildRenderNode rebuilds the single group from BuildMesh. In UseDrawColor
 * mode both replace per-path colour with one draw colour; otherwise the source images are copied
 * across.
 */
using System;
using System.Collections.Generic;
using cad = ZenviNor;
using ZenviNor.FileFormats.Cad;

internal sealed class SceneViewNode : DrawingGroup
{
    private readonly StlRenderer renderer;

    private StlMeshBuilder meshBuilder;

    internal SceneViewNode(StlRenderer renderer, StlMeshBuilder meshBuilder)
    {
        this.renderer = renderer;
        this.meshBuilder = meshBuilder;

        // Bounds are computed once here and stored, so later GetBounds calls in EnumerateChildren
        // reuse them instead of walking the mesh again.
        SetBounds(ComputeBounds2());
    }

    internal BoundingBox2 ComputeBounds2()
    {
        Matrix4 viewMatrix;
        Matrix42 transform;
        bool initialized;
        Matrix42 proj;

        if (renderer.HasIdentityView())
        {
            proj = Matrix42.Identity();
        }
        else
        {
            viewMatrix = renderer.GetRasterOptions().ObserverPoint.gfxh();
            // The 4x4 matrix is copied element by element in row order, with each value narrowed
            // to float. The same copy appears in EnumerateChildren and BuildRenderNode, so all
            // three must change together to stay consistent.
            proj = new Matrix42((float)viewMatrix.GetElements()[0, 0], (float)viewMatrix.GetElements()[0, 1], (float)viewMatrix.GetElements()[0, 2],
            (float)viewMatrix.GetElements()[0, 3], (float)viewMatrix.GetElements()[1, 0], (float)viewMatrix.GetElements()[1, 1],
            (float)viewMatrix.GetElements()[1, 2], (float)viewMatrix.GetElements()[1, 3], (float)viewMatrix.GetElements()[2, 0],
            (float)viewMatrix.GetElements()[2, 1], (float)viewMatrix.GetElements()[2, 2], (float)viewMatrix.GetElements()[2, 3],
            (float)viewMatrix.GetElements()[3, 0], (float)viewMatrix.GetElements()[3, 1], (float)viewMatrix.GetElements()[3, 2],
            (float)viewMatrix.GetElements()[3, 3]);
        }
        // Starting min at float.MaxValue and max at float.MinValue lets the first expanded point
        // replace both. With no layers or shapes, the returned box stays inverted (min greater
        // than max).
        Vector33 min = new Vector33(float.MaxValue);
        Vector33 max = new Vector33(float.MinValue);
        transform = Matrix42.Identity();
        initialized = false;
        foreach (RenderLayer layer in meshBuilder.EnumerateShapes())
        {
            if (!initialized)
            {
                // Only the first layer's transform is combined with the projection, and that one
                // transform is then applied to the shapes of every later layer as well.
                transform = proj * layer.GetTransform();
                initialized = true;
            }
            foreach (TreeNode10 shape in layer.GetShapes())
            {
                layer.ExpandBounds(shape, transform, ref min, ref max);
            }
        }
        return new BoundingBox2(min, max);
    }

    /// <summary>
    /// Bounds come from the rebuilt child layers rather than from the stored bounds. Because
    /// EnumerateChildren is an iterator, each call rebuilds every layer again.
    /// </summary>
    internal override void Recalculate(ref Vector3D2 min, ref Vector3D2 max, Transform2 docNode, bool includeHidden = false)
    {
        foreach (DrawingGroup child in EnumerateChildren(false))
        {
            child.Recalculate(ref min, ref max, docNode, includeHidden);
        }
    }

    internal IEnumerable<DrawingGroup> EnumerateChildren(bool chainLayers)
    {
        cad::Color color;
        Matrix4 viewMatrix;
        Matrix42 proj;

        if (renderer.HasIdentityView())
        {
            proj = Matrix42.Identity();
        }
        else
        {
            viewMatrix = renderer.GetRasterOptions().ObserverPoint.gfxh();
            proj = new Matrix42((float)viewMatrix.GetElements()[0, 0], (float)viewMatrix.GetElements()[0, 1], (float)viewMatrix.GetElements()[0, 2],
            (float)viewMatrix.GetElements()[0, 3], (float)viewMatrix.GetElements()[1, 0], (float)viewMatrix.GetElements()[1, 1],
            (float)viewMatrix.GetElements()[1, 2], (float)viewMatrix.GetElements()[1, 3], (float)viewMatrix.GetElements()[2, 0],
            (float)viewMatrix.GetElements()[2, 1], (float)viewMatrix.GetElements()[2, 2], (float)viewMatrix.GetElements()[2, 3],
            (float)viewMatrix.GetElements()[3, 0], (float)viewMatrix.GetElements()[3, 1], (float)viewMatrix.GetElements()[3, 2],
            (float)viewMatrix.GetElements()[3, 3]);
        }
        // Holds the layer built in the previous iteration, so the chaining option can link each
        // new layer to the one yielded before it.
        RenderLayer previous = null;
        Matrix42 transform = Matrix42.Identity();
        bool initialized = false;
        ColorRgba drawColor = new ColorRgba(0f);
        int imageIndex = -1;
        Vector33 diffuse = default(Vector33);
        Vector33 ambient = default(Vector33);
        if (renderer.GetRasterOptions() != null && renderer.GetRasterOptions().DrawType == CadDrawTypeMode.UseDrawColor)
        {
            // Each 0..255 channel is scaled into 0..1. For example, a DrawColor of (255, 128, 0,
            // 255) becomes about (1, 0.502, 0, 1).
            drawColor = new ColorRgba((color = renderer.GetRasterOptions().DrawColor).R / 255f, (color = renderer.GetRasterOptions().DrawColor).G / 255f, (color = renderer.GetRasterOptions().DrawColor).B / 255f, (color = renderer.GetRasterOptions().DrawColor).A / 255f);
            diffuse = drawColor.ToVector3();
            // Ambient is a tenth of diffuse. A diffuse of (1, 0.5, 0) gives an ambient of (0.1,
            // 0.05, 0).
            ambient = diffuse * 0.1f;
        }
        foreach (RenderLayer layer in meshBuilder.EnumerateShapes())
        {
            if (!initialized)
            {
                transform = proj * layer.GetTransform();
                initialized = true;
            }
            // When chainLayers is true, each layer receives the one built before it, and the first
            // receives null. When it is false, every layer is built standalone.
            RenderLayer node = new RenderLayer(layer.GetIsVisible(), chainLayers ? previous : null);
            node.SetTransform(transform);
            node.SetFilter(layer.GetFilter());
            // Background is passed to Color2.fgne in A, R, G, B order. Without raster options, the
            // paint falls back to opaque white.
            node.SetPaint(renderer.GetRasterOptions() != null ? new ColorRgba(Color2.fgne(
                    (color = renderer.GetRasterOptions().BackgroundColor).A,
                    (color = renderer.GetRasterOptions().BackgroundColor).R,
                    (color = renderer.GetRasterOptions().BackgroundColor).G,
                    (color = renderer.GetRasterOptions().BackgroundColor).B)) : new ColorRgba(1f, 1f, 1f, 1f));
            // This group's own bounds are used rather than a per-layer value, so every yielded
            // layer carries the same bounds.
            node.SetBounds(GetBounds());
            previous = node;
            RasterizationContextBase.AppendList(previous.GetEffects(), layer.GetEffects());
            if (renderer.GetRasterOptions() != null && renderer.GetRasterOptions().DrawType == CadDrawTypeMode.UseDrawColor)
            {
                // One record is added per layer, and its returned index is stored on every path
                // without notes in that layer.
                imageIndex = previous.IndexOfImage(new NamedSlotRecord(ResourceStrings2.GetString(-923314998), ambient, diffuse, Vector33.Zero(), Vector33.Zero(), 0.0f));
            }
            else
            {
                RasterizationContextBase.AppendList(previous.GetImages(), layer.GetImages());
            }
            // Presizing to the source capacity avoids list growth while every source path is
            // added.
            previous.GetPaths().Capacity = layer.GetPaths().Capacity;
            foreach (ObjectRecord8 path in layer.GetPaths())
            {
                // All changes below go to the clone, so the source layer's paths are left as they
                // were.
                ObjectRecord8 copy = path.Clone();
                if (renderer.GetRasterOptions() != null && renderer.GetRasterOptions().DrawType == CadDrawTypeMode.UseDrawColor)
                {
                    if (path.HasNotes())
                    {
                        // The note count is preserved, but every entry becomes the draw colour, so
                        // three notes become three copies of drawColor.
                        int count = path.Notes.Count;
                        copy.Notes = new List<ColorRgba>(count);
                        for (int i = 0; i < count; ++i)
                        {
                            copy.Notes.Add(drawColor);
                        }
                    }
                    else
                    {
                        copy.Index = imageIndex;
                    }
                }
                previous.GetPaths().Add(copy);
            }
            foreach (TreeNode10 source in layer.GetShapes())
            {
                // Only shapes whose dioh passes the renderer's check are copied. The rest are
                // dropped from the rebuilt layer.
                if (renderer.__n55312f6eceb5ad9fd10f38e0(source.dioh))
                {
                    // A fresh TreeNode10 receives the diok and diol entries appended from the
                    // source, so the rebuilt layer owns its own lists.
                    TreeNode10 shape = new TreeNode10(source.dioh, source.dioi, source.dioj);
                    RasterizationContextBase.AppendList(shape.diok, source.diok);
                    RasterizationContextBase.AppendList(shape.diol, source.diol);
                    previous.GetShapes().Add(shape);
                }
            }
            // The blur and the filter's cozy effect are applied after paths and shapes are filled,
            // just before the layer is handed to the caller.
            previous.ApplyBlur(1.0f);
            previous.AddEffect(previous.GetFilter().cozy());
            yield return previous;
        }
    }

    /// <summary>
    /// Builds the single-group counterpart of EnumerateChildren from BuildMesh. Unlike the bounds
    /// and layer methods, it uses the template's own transform.
    /// </summary>
    internal DrawingGroup BuildRenderNode()
    {
        cad::Color color = default;
        Matrix4 viewMatrix;
        DrawingGroup node;
        DrawingGroup template = meshBuilder.BuildMesh();
        ObjectRecord8 copy;
        int i;
        TreeNode10 shape;
        int count;
        int imageIndex;
        Matrix42 proj;

        if (renderer.HasIdentityView())
        {
            proj = Matrix42.Identity();
        }
        else
        {
            viewMatrix = renderer.GetRasterOptions().ObserverPoint.gfxh();
            proj = new Matrix42((float)viewMatrix.GetElements()[0, 0], (float)viewMatrix.GetElements()[0, 1], (float)viewMatrix.GetElements()[0, 2],
            (float)viewMatrix.GetElements()[0, 3], (float)viewMatrix.GetElements()[1, 0], (float)viewMatrix.GetElements()[1, 1],
            (float)viewMatrix.GetElements()[1, 2], (float)viewMatrix.GetElements()[1, 3], (float)viewMatrix.GetElements()[2, 0],
            (float)viewMatrix.GetElements()[2, 1], (float)viewMatrix.GetElements()[2, 2], (float)viewMatrix.GetElements()[2, 3],
            (float)viewMatrix.GetElements()[3, 0], (float)viewMatrix.GetElements()[3, 1], (float)viewMatrix.GetElements()[3, 2],
            (float)viewMatrix.GetElements()[3, 3]);
        }
        DrawingGroup ret = new DrawingGroup();
        // Projection is applied on the left, so the template transform acts on the geometry first.
        ret.SetTransform(proj * template.GetTransform());
        ret.SetFilter(template.GetFilter());
        ret.SetPaint(renderer.GetRasterOptions() != null ? new ColorRgba(Color2.fgne(
                (color = renderer.GetRasterOptions().BackgroundColor).A,
                (color = renderer.GetRasterOptions().BackgroundColor).R,
                (color = renderer.GetRasterOptions().BackgroundColor).G,
                (color = renderer.GetRasterOptions().BackgroundColor).B)) : new ColorRgba(1f, 1f, 1f, 1f));
        node = ret;
        // Template effects are copied before the blur and the cozy filter effect are added at the
        // end.
        RasterizationContextBase.AppendList(node.GetEffects(), template.GetEffects());
        Vector33 ambient;
        ColorRgba drawColor = new ColorRgba(0f);
        imageIndex = -1;
        if (renderer.GetRasterOptions() != null && renderer.GetRasterOptions().DrawType == CadDrawTypeMode.UseDrawColor)
        {
            drawColor = new ColorRgba((color = renderer.GetRasterOptions().DrawColor).R / 255f, (color = renderer.GetRasterOptions().DrawColor).G / 255f, (color = renderer.GetRasterOptions().DrawColor).B / 255f, (color = renderer.GetRasterOptions().DrawColor).A / 255f);
            var diffuse = drawColor.ToVector3();
            ambient = diffuse * 0.1f;
            // Here the draw-colour record is added once for the whole group, before the paths that
            // use its index are copied.
            imageIndex = node.IndexOfImage(new NamedSlotRecord(ResourceStrings2.GetString(-923314998), ambient, diffuse, Vector33.Zero(), Vector33.Zero(), 0.0f));
        }
        else
        {
            RasterizationContextBase.AppendList(node.GetImages(), template.GetImages());
        }
        node.GetPaths().Capacity = template.GetPaths().Capacity;
        foreach (ObjectRecord8 path in template.GetPaths())
        {
            copy = path.Clone();
            if (renderer.GetRasterOptions() != null && renderer.GetRasterOptions().DrawType == CadDrawTypeMode.UseDrawColor)
            {
                // Same recolouring rule as in EnumerateChildren: paths with notes keep their note
                // count but take drawColor, and the rest point at imageIndex.
                if (path.HasNotes())
                {
                    count = path.Notes.Count;
                    copy.Notes = new List<ColorRgba>(count);
                    for (i = 0; i < count; ++i)
                    {
                        copy.Notes.Add(drawColor);
                    }
                }
                else
                {
                    copy.Index = imageIndex;
                }
            }
            node.GetPaths().Add(copy);
        }
        foreach (TreeNode10 source in template.GetShapes())
        {
            // Shapes are filtered by the same renderer check used for the enumerated layers.
            if (renderer.__n55312f6eceb5ad9fd10f38e0(source.dioh))
            {
                shape = new TreeNode10(source.dioh, source.dioi, source.dioj);
                RasterizationContextBase.AppendList(shape.diok, source.diok);
                RasterizationContextBase.AppendList(shape.diol, source.diol);
                node.GetShapes().Add(shape);
            }
        }
        node.ApplyBlur(1.0f);
        node.AddEffect(node.GetFilter().cozy());
        return node;
    }
}
