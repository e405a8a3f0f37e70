/*
 * Turns a U3D image into 2D drawing groups. It walks the image's logical tree to get named entries
 * with transforms, falling back to one entry per model when the tree yields none. Each entry is
 * matched to a model and to the scene converter whose CreateSceneContext result equals that
 * model's __nf9e20ff37ef223620df512e7 value. The converter's entities are then sorted into one
 * ShapeGroup per material colour. BuildSceneNode gathers those groups under one root, which is
 * either turned into a DrawingGroup by PolygonMeshConverter or measured for page bounds.
 * UpdateRenderMode sets RenderMode before calling CreateRenderResult, which reads it to choose the
 * observer. PrepareScene separately builds a scene node whose camera transform frames a loaded
 * image's bounds.
 */
using System;
using System.Collections.Generic;
using ZenviNor.FileFormats.Cad;
using ZenviNor.FileFormats.U3d;
using ZenviNor.FileFormats.U3d.Elements;
using ZenviNor.ImageOptions;

#pragma warning disable

internal sealed partial class U3dImageRenderer : RasterizationContextBase
{
    /// <summary>
    /// Set by UpdateRenderMode. It decides whether the configured observer point is used and what
    /// cpri holds.
    /// </summary>
    internal ZenviNor.ImageOptions.RenderMode3D RenderMode;

    /// <summary>
    /// Candidate converters. EnumerateShapeGroups takes the first one whose CreateSceneContext
    /// result matches the model, and skips models that match none.
    /// </summary>
    private readonly List<U3dSceneConverter> sceneConverters = new List<U3dSceneConverter>()
    {
        new U3dFaceShader(),
        new U3dMeshRenderer(),
        new MeshModelHandler()
    };

    public U3dImageRenderer(ZenviNor.FileFormats.U3d.U3dImage image, FillMode fillMode) : base(null, image, fillMode)
    {

    }

    /// <summary>
    /// Fraction of width and height left as a margin on each side in PrepareScene. For example,
    /// width 800 gives an inset of 8 and an inner width of 800 * 0.98 = 784.
    /// </summary>
    public static readonly float InsetScale = 0.01f;

    private ZenviNor.FileFormats.U3d.U3dImage GetU3dImage()
    {
        var image = ((ZenviNor.FileFormats.U3d.U3dImage)this.GetSourceImage());
        return image;
    }

    private ZenviNor.FileFormats.ObserverPoint GetObserverPoint()
    {
        // Without rasterization options a new default ObserverPoint is returned.
        if (this.GetRasterizationOptions() != null)
        {
            var observerPoint = (this.GetRasterizationOptions().ObserverPoint);
            return observerPoint;
        }
        return new ZenviNor.FileFormats.ObserverPoint();
    }

    private IEnumerable<NamedEntry> EnumerateNamedEntries()
    {
        // Records whether the tree produced any entry. If it did not, each model is yielded under
        // its own name with a fresh Matrix4.
        bool found = false;
        if (this.GetU3dImage().GetLogicalTree().bpur().Count > 0)
        {
            foreach (var node in this.GetU3dImage().GetLogicalTree().bpur())
            {
                this.GetCancellationToken().ThrowIfCancellationRequested();
                // Only nodes whose Value is empty start an EnumerateNodeInstances walk, each
                // beginning from a fresh Matrix4.
                if (node.Value.Count != 0)
                {
                    continue;
                }

                foreach (NamedEntry entry in this.EnumerateNodeInstances(node.Key, new Matrix4()))
                {
                    this.GetCancellationToken().ThrowIfCancellationRequested();
                    found = true;
                    yield return entry;
                }
            }
        }

        if (!found)
        {
            Matrix4 transform = new Matrix4();
            foreach (var model in this.GetU3dImage().EnumerateModels())
            {
                string modelName = model.Item1;
                this.GetCancellationToken().ThrowIfCancellationRequested();
                yield return new NamedEntry() { Name = modelName, Value = transform };
            }
        }
    }

    private IEnumerable<NodeBase5> EnumerateShapeGroups(ZenviNor.FileFormats.ObserverPoint observer)
    {
        // A null result from gfxh falls back to a fresh Matrix4 as the view.
        Matrix4 view = observer.gfxh();
        if (view == null)
        {
            view = new Matrix4();
        }

        ZenviNor.ImageOptions.CadRasterizationOptions options = this.GetRasterizationOptions();
        // Pens default to mid grey (127, 127, 127). DrawColor is used only when options exist and
        // DrawType is UseDrawColor.
        ArgbColor3 defaultColor = options == null || options.DrawType != CadDrawTypeMode.UseDrawColor ? ArgbColor3.FromRgb(127, 127, 127) : ArgbColor3.FromArgb((int)options.DrawColor.A, (int)options.DrawColor.R, (int)options.DrawColor.G, (int)options.DrawColor.B);
        foreach (NamedEntry entry in this.EnumerateNamedEntries())
        {
            this.GetCancellationToken().ThrowIfCancellationRequested();
            string mappedName;
            // bpus maps an entry name to a model name, and unmapped names are used as they are.
            // BuildMaterialColors still receives the unmapped entry name.
            string targetName = this.GetU3dImage().GetLogicalTree().bpus().TryGetValue(entry.Name, out mappedName) ? mappedName : entry.Name;
            foreach (var model in this.GetU3dImage().EnumerateModels())
            {
                string modelName = model.Item1;
                U3dModel u3dModel = model.Item2;
                if (targetName != modelName)
                {
                    continue;
                }

                U3dSceneConverter converter = this.sceneConverters.Find(candidate => candidate.CreateSceneContext() == u3dModel.__nf9e20ff37ef223620df512e7());
                if (converter == null)
                {
                    continue;
                }

                // Groups are keyed by material index. With no colours, a single group under key 0
                // takes every entity. Each target's Index must be a key present here, or the
                // dictionary indexer throws KeyNotFoundException.
                Dictionary<uint, ShapeGroup> groups = new Dictionary<uint, ShapeGroup>();
                Dictionary<uint, ArgbColor3> colors = converter.BuildMaterialColors(this.GetU3dImage(), entry.Name, modelName);
                if (colors != null && colors.Count > 0)
                {
                    foreach (KeyValuePair<uint, ArgbColor3> color in colors)
                    {
                        ShapeGroup group = new ShapeGroup();
                        group.__n19e5a9addd6a0a6ef4851aa5(new PenSettings(color.Value, 0f));
                        groups.Add(color.Key, group);
                    }
                }
                else
                {
                    ShapeGroup group = new ShapeGroup();
                    group.__n19e5a9addd6a0a6ef4851aa5(new PenSettings(defaultColor, 0f));
                    groups.Add(0, group);
                }

                // Each entity is placed with view * entry.Value, combining the observer view with
                // the entry's own transform.
                foreach (WeightedTarget target in converter.EnumerateEntities(u3dModel, this, view * entry.Value))
                {
                    groups[target.Index].AddChild(target.ezan);
                }

                foreach (KeyValuePair<uint, ShapeGroup> group in groups)
                {
                    yield return group.Value;
                }
            }
        }
    }

    private VisitableNode2 BuildSceneNode(IEnumerable<NodeBase5> nodes)
    {
        // root stays null when no group arrives, so callers can tell an empty scene from one with
        // content.
        VisitableNode2 root = null;
        foreach (NodeBase5 node in nodes)
        {
            this.GetCancellationToken().ThrowIfCancellationRequested();
            if (root == null)
            {
                root = new VisitableNode2();
            }

            root.AddChild(node);
        }
        return root;
    }

    private void UpdateRenderMode()
    {
        // The mode comes from the options only when VectorRasterizationOptions is a
        // CadRasterizationOptions. Otherwise Solid is used.
        this.RenderMode = this.GetOptions2() != null && this.GetOptions2().VectorRasterizationOptions != null && this.GetOptions2().VectorRasterizationOptions is ZenviNor.ImageOptions.CadRasterizationOptions ? this.GetRasterizationOptions().RenderMode3D : ZenviNor.ImageOptions.RenderMode3D.Solid;
        switch (this.RenderMode)
        {
            case ZenviNor.ImageOptions.RenderMode3D.Solid:
              {
                this.cpri = this.CreateRenderResult(false);
                break;
              }

            case ZenviNor.ImageOptions.RenderMode3D.SolidWithEdges:
              {
                this.cpri = this.CreateRenderResult(true);
                break;
              }

            default:
              {
                // Modes other than Solid and SolidWithEdges, such as Wireframe, get an empty
                // DrawingGroup here. GetPageBounds measures the wireframe scene itself.
                this.cpri = new DrawingGroup();
                break;
              }

        }
    }

    public override bool IsEmpty()
    {
        return true;
    }

    internal override void __n51b57cacc4f362c6bf78da86(ZenviNor.ImageOptions.PenOptions penOptions)
    {
DashPatternHelper.SetPenOptions(penOptions);
    }

    protected override bool GetPageBounds(int pageIndex, out Vector3D2 min, out Vector3D2 max)
    {
        // Runs first so RenderMode is current. This also rebuilds cpri as a side effect.
        this.UpdateRenderMode();
        if (this.RenderMode == ZenviNor.ImageOptions.RenderMode3D.Wireframe)
        {
            VisitableNode2 root = this.BuildSceneNode(this.EnumerateShapeGroups(this.GetObserverPoint()));
            if (root != null)
            {
                // Bounds start at opposite extremes, then Recalculate updates them through ref.
                min = new Vector3D2(double.MaxValue, double.MaxValue, double.MaxValue);
                max = new Vector3D2(double.MinValue, double.MinValue, double.MinValue);
                root.Recalculate(ref min, ref max, new Transform2(), false);
                return true;
            }
        }

        // Reached when the mode is not Wireframe or the scene has no groups.
        return base.GetPageBounds(pageIndex, out min, out max);
    }

    internal static void PrepareScene(byte[] data, float width, float height, ZenviNor.Image image, out NodeBase5 scene)
    {
        IRangeSet bounds;
        float distance;
        Vector3D2 center;
        Matrix42 transform = Matrix42.Identity();
        distance = 0f;
        // A null image, null bounds or zero depth leaves the transform as identity and distance as
        // 0.
        if (image != null)
        {
            bounds = ImageHandlerRegistry3.LoadImage(image, 0);
            if (bounds != null)
            {
                float depth = (float)Math.Abs(bounds.GetMinimum().GetZ() - bounds.GetMaximum().GetZ());
                if (!object.Equals(depth, 0f))
                {
                    Matrix42 rotation = Matrix42.RotationY(3.1415927f);
                    center = (bounds.GetMinimum() + bounds.GetMaximum()) * 0.5;
                    Matrix42 translation = Matrix42.FromVector3(new Vector33((float)center.GetX(), (float)center.GetY(), (float)center.GetZ()));
                    float sizeX = (float)Math.Abs(bounds.GetMinimum().GetX() - bounds.GetMaximum().GetX());
                    float sizeY = (float)Math.Abs(bounds.GetMinimum().GetY() - bounds.GetMaximum().GetY());
                    float size = Math.Max(Math.Max(sizeX, sizeY), depth);
                    // Camera distance for a 36-degree view angle: 2 * size / (2 * tan 18°). For
                    // example, size 10 gives 20 / 0.6498 ≈ 30.8.
                    distance = 2f * size / (float)(2.0 * Math.Tan(Math.PI * (36f / 2f) / 180.0));
                    Matrix42 offset = Matrix42.FromVector3(new Vector33(0f, 0f, -distance));
                    // Combines the translation to the bounds centre, a half turn about Y and a
                    // pull-back of distance along -Z. The product is transposed afterwards.
                    transform = translation * rotation * offset;
                    transform.Transpose();
                }
            }
        }

        scene = new MaterialSettings(data, new FloatRect(width * U3dImageRenderer.InsetScale, height * U3dImageRenderer.InsetScale, width * (1f - 2f * U3dImageRenderer.InsetScale), height * (1f - 2f * U3dImageRenderer.InsetScale)), transform, distance);
    }

    internal DrawingGroup CreateRenderResult(bool withEdges)
    {
        // Only Wireframe uses the configured observer. The solid modes render from a default
        // ObserverPoint.
        ZenviNor.FileFormats.ObserverPoint observer = this.RenderMode == ZenviNor.ImageOptions.RenderMode3D.Wireframe ? this.GetObserverPoint() : new ZenviNor.FileFormats.ObserverPoint();
        VisitableNode2 root = this.BuildSceneNode(this.EnumerateShapeGroups(observer));
        if (root != null)
        {
            PolygonMeshConverter converter = new PolygonMeshConverter(this.GetCancellationToken(), withEdges);
            // The converter visits the whole tree before GetDrawing returns its result.
            converter.Accept(root);
            return converter.GetDrawing();
        }
        // An empty scene still yields a non-null, empty DrawingGroup.
        return new DrawingGroup();
    }

    internal bool TryCalculateBounds(int pageIndex, out Vector3D2 min, out Vector3D2 max)
    {
        // Goes through GetPageBounds, so it also refreshes RenderMode and cpri.
        bool result = this.GetPageBounds(pageIndex, out min, out max);
        return result;
    }
}
