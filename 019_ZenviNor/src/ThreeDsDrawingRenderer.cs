/*
 * Renders a 3DS mesh image either as wireframe shapes, one per face, or as a single solid drawing.
 * GetPageBounds runs UpdateRenderMode, which reads the render mode from CAD rasterization options
 * (Solid otherwise) and stores the drawing. The solid modes build that drawing by collecting every
 * face from EnumerateFaces and passing them through PolygonMeshConverter. EnumerateCanvases then
 * branches on the stored mode and streams transformed triangles lazily in wireframe mode.
 * Cancellation is checked for each mesh, each face and each collected node.
 */
using System.Collections.Generic;
using ZenviNor;
using ZenviNor.FileFormats;
using ZenviNor.FileFormats.Cad;
using ZenviNor.FileFormats.ThreeDS;
using ZenviNor.FileFormats.ThreeDS.Elements;
using ZenviNor.ImageOptions;

internal sealed class ThreeDsDrawingRenderer : RasterizationContextBase
{
    /// <summary>
    /// This is assigned only in UpdateRenderMode, so GetPageBounds must run before
    /// EnumerateCanvases or CreateRasterResult rely on it.
    /// </summary>
    private RenderMode3D renderMode;

    private ThreeDSImage GetThreeDsImage()
    {
        return (ThreeDSImage)GetSourceImage();
    }

    private Vector3D2 ToVector(Vector3F vertex)
    {
        return new Vector3D2(vertex.X, vertex.Y, vertex.Z);
    }

    private void TransformPoint(Vector3D2 point, Matrix4 matrix)
    {
        // The point is extended to homogeneous form with w = 1. Only the first three results are
        // written back, the fourth is ignored, and the point is changed in place.
        var array = matrix.Transform(new double[]
        {
            point.GetX(),
            point.GetY(),
            point.GetZ(),
            1.0
        }
        );
        point.SetX(array[0]);
        point.SetY(array[1]);
        point.SetZ(array[2]);
    }

    private ObserverPoint GetObserverPoint()
    {
        // Without rasterization options, a default ObserverPoint is used.
        if (GetRasterizationOptions() == null)
        {
            return new ObserverPoint();
        }
        return GetRasterizationOptions().ObserverPoint;
    }

    private IEnumerable<NodeBase5> EnumerateFaces(ObserverPoint observerPoint)
    {
        Matrix4 transform = observerPoint.GetTransformMatrix();
        if (transform == null)
        {
            transform = new Matrix4();
        }

        var options = GetRasterizationOptions();
        ArgbColor3 defaultColor;
        // The default colour is the options' draw colour under UseDrawColor and black in every
        // other case.
        if (options != null && options.DrawType == CadDrawTypeMode.UseDrawColor)
        {
            Color drawColor = options.DrawColor;
            defaultColor = ArgbColor3.FromArgb(drawColor.A, drawColor.R, drawColor.G, drawColor.B);
        }
        else
        {
            defaultColor = ArgbColor3.FromRgb(0, 0, 0);
        }

        var points = new Vector3D2[3];
        ThreeDSImage image = GetThreeDsImage();
        foreach (ThreeDSMesh mesh in image.Meshes)
        {
            GetCancellationToken().ThrowIfCancellationRequested();
            // Meshes that lack vertices or faces are skipped silently.
            if (!mesh.HasVertices || !mesh.HasFaces)
            {
                continue;
            }

            for (ushort faceIndex = 0; faceIndex < mesh.Faces.Count; faceIndex++)
            {
                GetCancellationToken().ThrowIfCancellationRequested();
                ThreeDSFace face = mesh.Faces[faceIndex];
                ShapeGroup shape = null;
                // A per-face colour is looked up only when there are no options or the draw type
                // is UseObjectColor. A face without a stored colour, or any other draw type, falls
                // back to the default colour.
                if (options == null || options.DrawType == CadDrawTypeMode.UseObjectColor)
                {
                    ColorRgba faceColor;
                    if (image.TryGetFaceColor(mesh, faceIndex, out faceColor))
                    {
                        // Colour components are fractions scaled to 0–255 and truncated, so 0.5
                        // becomes 127.
                        ArgbColor3 color = ArgbColor3.FromArgb(
                            (int)(faceColor.GetAlpha() * 255f),
                            (int)(faceColor.GetRed() * 255f),
                            (int)(faceColor.GetGreen() * 255f),
                            (int)(faceColor.GetBlue() * 255f));
                        shape = new ShapeGroup();
                        shape.SetPenSettings(new PenSettings(color, 0f));
                    }
                }
                if (shape == null)
                {
                    shape = new ShapeGroup();
                    shape.SetPenSettings(new PenSettings(defaultColor, 0f));
                }

                ThreeDSPoly poly = face.Poly;
                points[0] = ToVector(mesh.Vertices[poly.A]);
                points[1] = ToVector(mesh.Vertices[poly.B]);
                points[2] = ToVector(mesh.Vertices[poly.C]);
                foreach (Vector3D2 point in points)
                {
                    TransformPoint(point, transform);
                }

                // Wireframe mode closes the triangle outline; other modes pass the three points as
                // an open path.
                if (renderMode == RenderMode3D.Wireframe)
                {
                    shape.AddChild(PathGeometry3.FromPointsAndClosed(points, true));
                }
                else
                {
                    shape.AddChild(PathGeometry3.FromPoints(points));
                }
                yield return shape;
            }
        }
    }

    private VisitableNode2 BuildContainer(IEnumerable<NodeBase5> nodes)
    {
        // The container is created only when the first node arrives, so an empty sequence yields
        // null.
        VisitableNode2 result = null;
        foreach (NodeBase5 node in nodes)
        {
            GetCancellationToken().ThrowIfCancellationRequested();
            if (result == null)
            {
                result = new VisitableNode2();
            }
            result.AddChild(node);
        }
        return result;
    }

    private void UpdateRenderMode()
    {
        if (GetOptions2() != null && GetOptions2().VectorRasterizationOptions != null && GetOptions2().VectorRasterizationOptions is CadRasterizationOptions)
        {
            renderMode = GetRasterizationOptions().RenderMode3D;
        }
        else
        {
            renderMode = RenderMode3D.Solid;
        }
        var mVar = renderMode;
        // Solid builds the drawing without edges, SolidWithEdges builds it with edges, and
        // Wireframe takes the image's own data.
        if (mVar != RenderMode3D.Solid)
        {
            if (mVar == RenderMode3D.SolidWithEdges)
            {
                drawing = CreateRasterResult(true);
                return;
            }
        }
        else
        {
            drawing = CreateRasterResult(false);
            return;
        }
        drawing = GetThreeDsImage().GetImageData();
    }

    public override bool IsEmpty()
    {
        return true;
    }

    internal override void ApplyPenOptions(PenOptions penOptions)
    {
        DashPatternHelper.SetPenOptions(penOptions);
    }

    protected override bool GetPageBounds(int pageIndex, out Vector3D2 min, out Vector3D2 max)
    {
        UpdateRenderMode();
        // Only wireframe bounds are computed here, by ThreeDsImageExporter from the image and the
        // observer point; other modes use the base bounds.
        if (renderMode != RenderMode3D.Wireframe)
        {
            return base.GetPageBounds(pageIndex, out min, out max);
        }
        ThreeDsImageExporter bounds = new ThreeDsImageExporter(GetThreeDsImage(), GetObserverPoint());
        bounds.Calculate();
        min = new Vector3D2(bounds.GetMinX(), bounds.GetMinY(), bounds.GetMinZ());
        max = new Vector3D2(bounds.GetMaxX(), bounds.GetMaxY(), bounds.GetMaxZ());
        return true;
    }

    public override IEnumerable<NodeBase5> EnumerateCanvases(int pageIndex)
    {
        if (renderMode == RenderMode3D.Wireframe)
        {
            foreach (NodeBase5 node in EnumerateFaces(GetObserverPoint()))
            {
                yield return node;
            }
            yield break;
        }
        // Modes other than wireframe yield only the first node of the base page.
        yield return base.CreatePage(pageIndex)[0];
    }

    internal DrawingGroup CreateRasterResult(bool withEdges)
    {
        // UpdateRenderMode calls this only for the solid modes, so from there a fresh
        // ObserverPoint is used rather than the configured one.
        ObserverPoint observer_point = (renderMode == RenderMode3D.Wireframe) ? GetObserverPoint() : new ObserverPoint();
        var container = BuildContainer(EnumerateFaces(observer_point));
        if (container != null)
        {
            var converter = new PolygonMeshConverter(GetCancellationToken(), withEdges);
            converter.Accept(container);
            return converter.GetDrawing();
        }
        // With no faces at all, the result is an empty DrawingGroup.
        return new DrawingGroup();
    }
}
