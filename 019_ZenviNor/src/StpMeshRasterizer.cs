/*
 * Turns the top-level items of an STP image into drawing geometry, bounding boxes and a
 * flat-shaded 3D mesh. Each item goes to the first converter whose Types() contains its ItemType,
 * and items no converter takes are walked recursively through their children. A bounds query first
 * refreshes the render mode, which also rebuilds the mesh, then resets minPoint and maxPoint to
 * extreme sentinels before converting with intersections enabled. Geometry building falls back to
 * the base renderer when no item yields anything, and the top-level item loops check the
 * cancellation token.
 */
using ZenviNor.FileFormats.Stp;
using ZenviNor.FileFormats.Stp.Items;
using ZenviNor.ImageOptions;
using System;
using System.Collections.Generic;
using System.Linq;

internal sealed class StpMeshRasterizer : ImageRenderer
{
    /// <summary>
    /// Set only by UpdateRenderMode, so it holds its default until a bounds query has run.
    /// </summary>
    private RenderMode3D renderMode;

    /// <summary>
    /// Running minimum and maximum corners of the bounds, reset at the start of every TryGetBounds
    /// call and widened only through ExpandBounds.
    /// </summary>
    private PointD minPoint;

    private PointD maxPoint;

    /// <summary>
    /// Order matters: List.Find returns the first converter whose Types() contains the item type,
    /// so an earlier converter wins any overlap.
    /// </summary>
    private readonly List<ItemConverter> converters = new List<ItemConverter>
    {
        new FaceConverter(),
        new ShapeConverter(),
        new CurveConverter()
    };
    /// <summary>
    /// Passes null as the first base argument; the image must be an StpImage or GetStpImage's cast
    /// will throw.
    /// </summary>
    public StpMeshRasterizer(StpImage image, FillStyle caches) : base(null, image, caches)
    {
    }

    internal RenderMode3D GetRenderMode()
    {
        return renderMode;
    }

    public override bool SupportsThickness() 
    {
        return true;
    }

    internal override void ApplyPenOptions(PenOptions pen)
    {
        // Forwards the pen options to EntityConverter2 rather than keeping them on this instance.
        EntityConverter2.SetPenOptions(pen);
    }

    /// <summary>
    /// Gets the stp file.
    /// </summary>
    /// <returns>The <see cref="StpImage"/>.</returns>
    private StpImage GetStpImage()
    {
        // Direct cast, so a native image of another type raises InvalidCastException here.
        return (StpImage)drawNativeImage();
    }

    private void UpdateRenderMode()
    {
        // The mode is read from rasterOptions only when the rasterization options are
        // CadRasterizationOptions; otherwise Solid is used.
        if (DraftRendererOptions != null && DraftRendererOptions.VectorRasterizationOptions != null &&
            DraftRendererOptions.VectorRasterizationOptions is CadRasterizationOptions)
        {
            var value = rasterOptions.RenderMode3D;
            renderMode = value;
        }
        else
        {
            renderMode = RenderMode3D.Solid;
        }
        
        // Solid and SolidWithEdges both rebuild the mesh, differing only in the flag passed to
        // BuildMesh; every other mode gets an empty MeshData.
        switch (renderMode)
        {
            case RenderMode3D.Solid:
                mesh =
                    BuildMesh(false);
                break;
            case RenderMode3D.SolidWithEdges:
                mesh =
                    BuildMesh(true);
                break;
            default:
                mesh = new MeshData();
                break;
        }
    }

    public void ExpandBounds(List<PointD> points)
    {
        foreach (var a in points)
        {
            // A point with NaN in any coordinate is skipped entirely, so (1, NaN, 3) changes
            // neither corner.
            if (!Double.IsNaN(a.X) && !Double.IsNaN(a.Y) && !Double.IsNaN(a.Z))
            {
                minPoint.X = Math.Min(minPoint.X, a.X);
                minPoint.Y = Math.Min(minPoint.Y, a.Y);
                minPoint.Z = Math.Min(minPoint.Z, a.Z);
                maxPoint.X = Math.Max(maxPoint.X, a.X);
                maxPoint.Y = Math.Max(maxPoint.Y, a.Y);
                maxPoint.Z = Math.Max(maxPoint.Z, a.Z);
            }
        }
    }

    /// <summary>
    /// The get bounding box.
    /// </summary>
    /// <param name="pageNumber">The page number.</param>
    /// <param name="min">The min.</param>
    /// <param name="max">The max.</param>
    /// <returns>The <see cref="bool"/>.</returns> 
    protected override bool TryGetBounds(int pageNumber, out PointD min, out PointD max)
    {
        UpdateRenderMode();
        // Starting min at MaxValue and max at MinValue lets the first real point set both corners;
        // if nothing widens them they stay inverted.
        minPoint = new PointD(Double.MaxValue, Double.MaxValue, Double.MaxValue);
        maxPoint = new PointD(Double.MinValue, Double.MinValue, Double.MinValue);
        var items = GetStpImage().GetTopLevelItems();
        // Conversion runs here for its side effects on the bounds; intersections are enabled only
        // for this bounds pass.
        var bbResult = items.Count > 0 && ConvertItems(items, true) != null;
        min = minPoint;
        max = maxPoint;
        // On failure the base call overwrites min and max, so the sentinel values never escape.
        if (bbResult) return true;
        return base.TryGetBounds(pageNumber, out min, out max);
    }

    /// <summary>
    /// Returns null rather than an empty group when no item converts.
    /// </summary>
    public EntityGroup ConvertItems(IEnumerable<StepRepresentationItem> items, bool bIntersections)
    {
        EntityGroup lstModels = null;
        foreach (var item in items)
        {
            drawerCache.Token.ThrowIfCancellationRequested();

            var xy = ConvertItem(item, bIntersections);
            if (xy != null)
            {
                if (lstModels == null)
                {
                    lstModels = new EntityGroup();
                }

                lstModels.Add(xy);
            }
        }

        return lstModels;
    }
    /// <summary>
    /// Builds the surface mesh.
    /// </summary>
    /// <returns>The <see cref="MeshData"/>.</returns>
    internal MeshData BuildMesh(bool edgesVisibility)
    {
        var scene = new MeshData();
        MeshPart meshNode = null;
        int count = 0;
        // Every vertex gets the same opaque mid-grey colour.
        var colorVertexColorData = new Color2(0.5f, 0.5f, 0.5f, 1f);

        foreach (var item in GetStpImage().GetTopLevelItems())
        {
            // Only FaceSurface and Unknown items are meshed; other top-level item types are
            // skipped.
            if (item.ItemType == StepItemType.FaceSurface || item.ItemType == StepItemType.Unknown)
            {
                var exportModel = converters.Find(x => x.Types().Contains(item.ItemType));
                if (exportModel != null)
                {
                    var vertices = exportModel.GetVertices(item);
                    // Fewer than three vertices cannot define a face or its normal, so such
                    // results are dropped.
                    if (vertices != null && vertices.Count >= 3)
                    {
                        // A single mesh part and its instance node are created lazily on the first
                        // usable face, so a scene with no faces has no meshes or nodes.
                        if (meshNode == null)
                        {
                            meshNode = new MeshPart("Mesh3d_1", -1);
                            var meshIndex = scene.AddMesh(meshNode);
                            var meshInstanceNode = new MeshGroup("MeshInstance3d_1", (MeshGroup)null);
                            meshInstanceNode.Meshes.Add(meshIndex);
                            scene.Nodes.Add(meshInstanceNode);
                        }

                        var wc0 = new Vector3((float)vertices[0].X, (float)vertices[0].Y, (float)vertices[0].Z);
                        var wc1 = new Vector3((float)vertices[1].X, (float)vertices[1].Y, (float)vertices[1].Z);
                        var wc2 = new Vector3((float)vertices[2].X, (float)vertices[2].Y, (float)vertices[2].Z);

                        // The unnormalized cross product of the first two edges is shared by every
                        // vertex of the face, giving flat shading.
                        var normal = Vector3.Cross(wc1 - wc0, wc2 - wc0);

                        var face = new FaceIndices(vertices.Count);
                        // Vertices are not shared between faces; count is a running index, so a
                        // four-vertex face gets indices 0 to 3 and a following triangle gets 4 to
                        // 6.
                        foreach (var vertex in vertices)
                        {
                            meshNode.Lorrivans.Add(new Vector3((float)vertex.X, (float)vertex.Y, (float)vertex.Z));
                            face.Indices.Add(count);
                            meshNode.Normals.Add(normal);
                            meshNode.VertexColorData.Add(colorVertexColorData);
                            count++;
                        }

                        meshNode.Faces.Add(face);
                    }
                }
            }
        }

        return scene;
    }

    /// <summary>
    /// Recursively converts a <see cref="StepRepresentationItem" /> and its children into geometry.
    /// </summary>
    /// <returns>The converted geometry, or null.</returns>
    internal GeometryResult ConvertItem(StepRepresentationItem item, bool bIntersections)
    {
        // A null item or child yields null and is skipped by callers.
        if (item == null)
            return null;

        var entity =
            converters.Find(x => x.Types().Contains(item.ItemType));
        // A matching converter handles the item entirely, so its children are not visited here.
        if (entity != null)
            return entity.WriteToFile(item, this, bIntersections);

        GeometryList result = null;
        foreach (var child in item.GetChildren())
        {
            var subNode = ConvertItem(child, bIntersections);
            if (subNode != null)
            {
                if (result == null)
                {
                    result = new GeometryList();
                }
                result.Add(subNode);
            }
        }

        // Null when no child produced geometry, which lets empty branches vanish from the parent.
        return result;
    }

    public override IEnumerable<GeometryResult> EnumerateGeometry(int pageNumber)
    {
        bool hasGeometry = false;
        foreach (var a in GetStpImage().GetTopLevelItems())
        {
            drawerCache.Token.ThrowIfCancellationRequested();
            var result = ConvertItem(a, false);
            if (result != null)
            {
                hasGeometry = true;
                yield return result;
            }
        }

        // With no converted items, only the first entity of the base geometry is yielded, using
        // the base BuildGeometry rather than this override.
        if (!hasGeometry)
            yield return base.BuildGeometry(pageNumber)[0];
    }

    protected override EntityGroup BuildGeometry(int pageNumber)
    {
        EntityGroup result = null;
        foreach (var a in GetStpImage().GetTopLevelItems())
        {
            drawerCache.Token.ThrowIfCancellationRequested();

            var xy = ConvertItem(a, false);
            if (xy != null)
            {
                if (result == null)
                {
                    result = new EntityGroup();
                }
                result.Add(xy);
            }
        }

        // Falls back to the base geometry only when no top-level item converted.
        if (result != null) return result;
        
        return base.BuildGeometry(pageNumber);
    }
}
