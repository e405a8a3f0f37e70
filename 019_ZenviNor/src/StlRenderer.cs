/*
 * Turns the triangular facets of an STL image into drawing nodes, either as wireframe triangle
 * outlines projected through the observer-point matrix or as a solid scene produced by a mesh
 * wrapper. GetPageBounds calls Init3DData, which chooses the render mode and stores the wrapped
 * mesh in dataSTLHatches. CreatePage, EnumerateCanvases and BuildState then branch on that mode
 * and read that field, so they depend on bounds having been computed first. Wireframe output
 * colours its pens through GetLineColor, and every facet loop checks the cancellation token.
 */
using System;
using System.Collections.Generic;
using ZenviNor.FileFormats.Cad;
using ZenviNor.FileFormats.Stl;
using ZenviNor.FileFormats.Stl.StlObjects;
using ZenviNor.ImageOptions;
using ZenviNor.Primitives;

/// <summary>
/// Renders the STL image.
/// </summary>
internal sealed class StlRenderer : RasterizationContextBase
{
    /// <summary>
    /// Set only by Init3DData; until that runs it holds the enum's default value.
    /// </summary>
    private RenderMode3D _renderMode3D;

    /// <inheritdoc />
    public override bool IsEmpty => true;

    private StlImage AsStlImage()
    {
        return (StlImage)GetSourceImage();
    }

    /// <inheritdoc />
    protected override int GetMaxPixels => 36000000;

    /// <inheritdoc />
    public override void DrawBackground(VisitableNode2 graphics, ImageOptionsBase options)
    {
        base.DrawBackground(graphics, options);
        if (graphics == null)
        {
            return;
        }

        // Only PDF output with 3D content gets a new current transform after the base background
        // is drawn; all other cases keep the state the base call left.
        if (!(options is PdfOptions pdfOptions))
        {
            return;
        }
        if (pdfOptions.Is3DContent)
        {
            graphics.SetCurrent(new Transform2());
        }
    }

    /// <inheritdoc />
    public override IEnumerable<NodeBase5> EnumerateCanvases(int width)
    {
        // Wireframe yields one closed triangle shape per facet, lazily; other modes yield the
        // children of the built scene instead.
        if (_renderMode3D == RenderMode3D.Wireframe)
        {
            foreach (var triangularFacet in AsStlImage().Entities)
            {
                // The matrix and colour are re-read for every facet; a null observer matrix falls
                // back to a new Matrix4.
                var matrixs = GetRasterizationOptions().ObserverPoint.ToMatrix() ?? new Matrix4();
                var color = GetLineColor();
                GetCancellationToken().ThrowIfCancellationRequested();
                yield return CreateFacetShape(triangularFacet, matrixs, color);
            }

            yield break;
        }

        // If the wrapper is not an StlMeshBuilder, or its child node is not a SceneViewNode,
        // nothing is yielded.
        var sceneViewNode = BuildState() as SceneViewNode;
        if (sceneViewNode == null)
        {
            yield break;
        }

        foreach (var child in sceneViewNode.EnumerateChildren(true))
        {
            GetCancellationToken().ThrowIfCancellationRequested();
            yield return child;
        }
    }

    /// <inheritdoc />
    internal override void ApplyOptions(PenOptions options)
    {
        DashPatternHelper.SetPenOptions(options);
    }

    /// <inheritdoc />
    protected override DrawingGroup BuildState()
    {
        // dataSTLHatches is filled by Init3DData; before that, or when it holds another type, null
        // is returned.
        if (dataSTLHatches is StlMeshBuilder meshBuilder)
        {
            return meshBuilder.GetChildNode();
        }

        return null;
    }

    private void Init3DData()
    {
        // The render mode is taken from the options only when the vector rasterization options are
        // CadRasterizationOptions; otherwise Solid is used.
        if (GetOptions2() != null && GetOptions2().VectorRasterizationOptions != null && GetOptions2().VectorRasterizationOptions is CadRasterizationOptions)
        {
            _renderMode3D = GetRasterizationOptions().RenderMode3D;
        }
        else
        {
            this._renderMode3D = RenderMode3D.Solid;
        }

        // Only SolidWithEdges passes true; Wireframe still builds a wrapper with false, although
        // wireframe drawing reads the facets directly.
        switch (_renderMode3D)
        {
            case RenderMode3D.Solid:
                dataSTLHatches = StlImageExtensions.WrapStlImage(AsStlImage(), this, false);
                break;
            case RenderMode3D.SolidWithEdges:
                dataSTLHatches = StlImageExtensions.WrapStlImage(AsStlImage(), this, true);
                break;
            default:
                dataSTLHatches = StlImageExtensions.WrapStlImage(AsStlImage(), this, false);
                break;
        }
    }

    /// <inheritdoc />
    protected override VisitableNode2 CreatePage(int width)
    {
        var image = new VisitableNode2();
        // A non-wireframe page holds at most one child, the scene's render node, and is returned
        // empty when no scene is built.
        if (_renderMode3D != RenderMode3D.Wireframe)
        {
            if (BuildState() is SceneViewNode sceneViewNode)
            {
                image.AddChild(sceneViewNode.BuildRenderNode());
            }

            return image;
        }

        var matrixs = GetRasterizationOptions().ObserverPoint.ToMatrix() ?? new Matrix4();
        var color = GetLineColor();
        foreach (var triangularFacet in AsStlImage().Entities)
        {
            GetCancellationToken().ThrowIfCancellationRequested();
            image.AddChild(CreateFacetShape(triangularFacet, matrixs, color));
        }

        return image;
    }

    /// <inheritdoc />
    protected override bool GetPageBounds(int width, out Vector3D2 minPoint, out Vector3D2 maxPoint)
    {
        // Each bounds query re-runs Init3DData, rebuilding both the mode and the wrapper.
        Init3DData();

        if (_renderMode3D == RenderMode3D.Wireframe)
        {
            // Extremes start at plus or minus float.MaxValue so the first vertex replaces them;
            // with no facets these sentinels are returned and the method still reports true. For
            // example, transformed x values 2, -1 and 5 give minX -1 and maxX 5.
            double minX = float.MaxValue;
            double minY = float.MaxValue;
            double minZ = float.MaxValue;
            double maxX = -float.MaxValue;
            double maxY = -float.MaxValue;
            double maxZ = -float.MaxValue;

            foreach (var triangularFacet in AsStlImage().Entities)
            {
                var matrixs = GetRasterizationOptions().ObserverPoint.ToMatrix() ?? new Matrix4();
                foreach (var vertex in new[] { triangularFacet.Vertex1, triangularFacet.Vertex2, triangularFacet.Vertex3 })
                {
                    var point3D = new Point3D(vertex.X, vertex.Y, vertex.Z, 1d);
                    point3D.Transform(matrixs);
                    minX = Math.Min(minX, point3D.X);
                    minY = Math.Min(minY, point3D.Y);
                    minZ = Math.Min(minZ, point3D.Z);
                    maxX = Math.Max(maxX, point3D.X);
                    maxY = Math.Max(maxY, point3D.Y);
                    maxZ = Math.Max(maxZ, point3D.Z);
                }
            }
            // Z extremes are tracked, but only X and Y go into the returned points.
            minPoint = new Vector3D2(minX, minY);
            maxPoint = new Vector3D2(maxX, maxY);
            return true;
        }

        return base.GetPageBounds(width, out minPoint, out maxPoint);
    }

    private ArgbColor3 GetLineColor()
    {
        var color = ArgbColor3.FromRgb(0, 0, 0);
        // Lines are black unless DrawType is UseDrawColor; then the draw colour's RGB is used and
        // its alpha is dropped.
        if (GetRasterizationOptions().DrawType == CadDrawTypeMode.UseDrawColor)
        {
            color = ArgbColor3.FromRgb(GetRasterizationOptions().DrawColor.R, GetRasterizationOptions().DrawColor.G, GetRasterizationOptions().DrawColor.B);
        }

        return color;
    }

    private static ShapeGroup CreateFacetShape(TriangularFacet triangularFacet, Matrix4 matrixs, ArgbColor3 color)
    {
        var circle = new ShapeGroup();
        circle.SetPen(new PenSettings(color, 0f));
        var points = new List<Vector3D2>();
        points.Add(TransformVertex(triangularFacet.Vertex1.X, triangularFacet.Vertex1.Y, triangularFacet.Vertex1.Z, matrixs));
        points.Add(TransformVertex(triangularFacet.Vertex2.X, triangularFacet.Vertex2.Y, triangularFacet.Vertex2.Z, matrixs));
        points.Add(TransformVertex(triangularFacet.Vertex3.X, triangularFacet.Vertex3.Y, triangularFacet.Vertex3.Z, matrixs));
        // The path is closed, so the third vertex joins back to the first and the triangle outline
        // is complete.
        circle.AddChild(PathGeometry3.FromPointsAndClosed(points.ToArray(), true));
        return circle;
    }

    private static Vector3D2 TransformVertex(double x, double y, double z, Matrix4 matrixs)
    {
        // W is 1 so the translation part of the matrix applies; the result keeps the transformed
        // Z.
        var point3D = new Point3D(x, y, z, 1d);
        point3D.Transform(matrixs);
        return new Vector3D2(point3D.X, point3D.Y, point3D.Z);
    }
}
