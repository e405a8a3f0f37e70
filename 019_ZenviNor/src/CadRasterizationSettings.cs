/*
 * Converts CAD entities into drawable nodes. EntityRendererBase leaves Convert and GetPoints to
 * subclasses and supplies the shared steps. It wraps a conversion as a sequence, flattens
 * untransformed groups and attaches a link rectangle, and GetIsClosed steers both of those. Every
 * ProjectPoint overload goes through one transform-then-quantize path. PathOutlineBuilder smooths
 * each block's insertion points into a B-spline polyline, then joins matching samples across those
 * polylines.
 */
using System;
using System.Collections.Generic;
using ZenviNor.FileFormats.Cad.CadConsts;
using ZenviNor.FileFormats.Cad.CadObjects;
using ZenviNor.ImageOptions;
using ZenviNor.Primitives;
using CadEntityBase = ZenviNor.FileFormats.Cad.CadObjects.CadEntityBase;

/// <summary>
///     Base class of entity converters.
/// </summary>
internal abstract class EntityRendererBase : ICadEntityHandler, IEntityExtractor
{
    /// <summary>
    /// Per-axis tolerance used by IsDistinct; points within this distance on X, Y and Z all at once
    /// count as the same point.
    /// </summary>
    private const float PointTolerance = 0.0001f;

    /// <summary>Entity type.</summary>
    public abstract CadEntityTypeName GetEntityType();

    /// <summary>Converts the entity to a drawable node.</summary>
    public abstract NodeBase5 Convert(CadEntityBase cadObject, CadRenderer context, TransformEntry settings);

    public abstract List<Vector3D2> GetPoints(CadEntityBase cadEntity, CadRenderer context);

    /// <summary>
    /// Default is open; a subclass returning true makes Clone flatten nested groups and makes Apply
    /// cast the node to ContainerElement and link each child.
    /// </summary>
    public virtual bool GetIsClosed()
    {
        return false;
    }

    /// <summary>
    /// Yields the single node from Convert, or an empty sequence when Convert returns null, so the
    /// result can be iterated without a null check.
    /// </summary>
    public virtual IEnumerable<NodeBase5> Enumerate(CadEntityBase cadObject, CadRenderer context,
        TransformEntry settings)
    {
        NodeBase5 entity = Convert(cadObject, context, settings);
        if (entity != null)
        {
            return new[] { entity };
        }

        return Array.Empty<NodeBase5>();
    }

    /// <summary>
    /// A subclass that does not override this hands back null, not an empty list.
    /// </summary>
    public virtual List<Vector3D2[]> GetPointsArrayList(CadEntityBase cadEntity, CadRenderer context)
    {
        return null;
    }

    public virtual CadEntityBase RotateEntity(CadEntityBase cadEntity, CadRenderer context)
    {
        return cadEntity;
    }

    public virtual bool IsClosedAt(List<Vector3D2> points, double lineWidth)
    {
        return false;
    }

    /// <summary>
    /// Returns the input unchanged unless the renderer is closed, the node is non-null and it has
    /// no transform; only then is a new group built from the flattened children, leaving the
    /// original node as is.
    /// </summary>
    public VisitableNode2 Clone(VisitableNode2 entityToOptimize)
    {
        if (!GetIsClosed())
            return entityToOptimize;

        if (entityToOptimize == null)
            return entityToOptimize;

        if (entityToOptimize.GetTransform() != null)
            return entityToOptimize;

        List<NodeBase5> completeEntities = GetCompleteEntities(entityToOptimize);

        VisitableNode2 segment = new VisitableNode2();
        segment.AddChildren(completeEntities.ToArray());
        return segment;
    }

    /// <summary>
    /// Recursively lifts the children of untransformed nested groups into one flat list, keeping
    /// transformed groups and non-group nodes whole. Example: [A, G(B, C), T(D)] with G
    /// untransformed and T transformed gives [A, B, C, T].
    /// </summary>
    private static List<NodeBase5> GetCompleteEntities(VisitableNode2 complexEntity)
    {
        List<NodeBase5> result = new List<NodeBase5>();
        for (int i = 0; i < complexEntity.ChildCount(); i++)
        {
            VisitableNode2 child = complexEntity[i] as VisitableNode2;
            if (child != null && child.GetTransform() == null)
            {
                result.AddRange(GetCompleteEntities(child));
                continue;
            }

            result.Add(complexEntity[i]);
        }

        return result;
    }

    /// <summary>
    /// Add hyperlink to entity
    /// </summary>
    public void Apply(CadEntityBase cadObject, NodeBase5 local)
    {
        if (string.IsNullOrEmpty(cadObject.Hyperlink))
            return;
        if (local == null)
            return;
        // Starting min at the largest float and max at the smallest lets the first point
        // Recalculate reports replace both bounds.
        Vector3D2 minVector = new Vector3D2(float.MaxValue, float.MaxValue);
        Vector3D2 maxVector = new Vector3D2(float.MinValue, float.MinValue);
        local.Recalculate(ref minVector, ref maxVector, null, false);
        // The rectangle is origin plus extent: min (1, 2) and max (4, 6) give x 1, y 2, width 3,
        // height 4.
        LinkTarget linkData =
            new LinkTarget(
                new FloatRect((float)minVector.GetX(), (float)minVector.GetY(), (float)(maxVector.GetX() - minVector.GetX()),
                    (float)(maxVector.GetY() - minVector.GetY())), cadObject.Hyperlink);

        // For closed shapes the link goes on each direct child, not on the container itself; nodes
        // without IValueHolder3 get nothing.
        if (GetIsClosed())
        {
            for (int i = 0; i < ((ContainerElement)local).ChildCount(); i++)
            {
                AddHyperlinkToEntity(((ContainerElement)local)[i], linkData);
            }
        }
        else
        {
            AddHyperlinkToEntity(local, linkData);
        }
    }

    /// <summary>
    /// Add hyperlink to entity
    /// </summary>
    private static void AddHyperlinkToEntity(NodeBase5 entity, LinkTarget hyperlinkData)
    {
        IValueHolder3 holder = entity as IValueHolder3;
        if (holder != null)
            holder.SetHyperlink(hyperlinkData);
    }

    internal static Vector3D2 ProjectPoint(Cad3DPoint point, Matrix4 matrix, RasterizationQualityValue quality)
    {
        return ProjectPoint(new Point3D(point.X, point.Y, point.Z), matrix, quality);
    }

    internal static Vector3D2 ProjectPoint(Vector3D2 point, Matrix4 matrix, RasterizationQualityValue quality)
    {
        return ProjectPoint(new Point3D(point.GetX(), point.GetY(), 0d, 1d), matrix, quality);
    }

    internal static Vector3D2 ProjectPoint(double x, double y, double z, Matrix4 matrix, RasterizationQualityValue quality)
    {
        return ProjectPoint(new Point3D(x, y, z, 1d), matrix, quality);
    }

    /// <summary>
    /// All overloads end here: the matrix is applied to point, and the result is quantized at the
    /// given quality.
    /// </summary>
    internal static Vector3D2 ProjectPoint(Point3D point, Matrix4 matrix, RasterizationQualityValue quality)
    {
        point.Transform(matrix);
        return PointQuantizer2.Quantize(point, quality);
    }

    /// <summary>
    /// Only the Winding fill mode compares coordinates; in any other mode every pair counts as
    /// distinct. Example under Winding: (0, 0, 0) and (0.00005, 0, 0) fall within PointTolerance,
    /// so the result is false.
    /// </summary>
    protected static bool IsDistinct(CadRenderer renderer, Vector3D2 first, Vector3D2 second)
    {
        bool result = true;
        if (renderer.renderBackend == FillMode.Winding)
        {
            if (Math.Abs(first.GetX() - second.GetX()) <= PointTolerance &&
                Math.Abs(first.GetY() - second.GetY()) <= PointTolerance &&
                Math.Abs(first.GetZ() - second.GetZ()) <= PointTolerance)
            {
                result = false;
            }
        }

        return result;
    }
}

/// <summary> Builds smoothed outlines from the insertion points of entity blocks. </summary>
internal sealed class PathOutlineBuilder : PathOrderOptimizer
{
    /// <summary>
    /// Lines come from the loader's entity blocks first, then the graph's anchors. Blocks without
    /// layers add no line, so positions in allLine need not match positions in blocks.
    /// </summary>
    public override ShapeGroup BuildSurface(ValueNode cadObject, Dictionary<int, ValueNode> nodes, Matrix4 transform,
        Matrix4 projection, ModelGraph graph, CadRenderer context, TransformEntry settings,
        RasterizationQualityValue quality)
    {
        CadEntityLoader hach = (CadEntityLoader)cadObject;
        ShapeGroup complexEntity = new ShapeGroup();
        List<List<Vector3D2>> allLine = new List<List<Vector3D2>>();
        List<MatrixBlock> blocks = new List<MatrixBlock>();
        blocks.AddRange(hach.GetEntities());
        blocks.AddRange(graph.GetAnchors());
        foreach (MatrixBlock d in blocks)
        {
            List<Vector3D2> resultPointsArray = BuildPoints(d, transform, projection, context, quality);
            if (resultPointsArray != null && resultPointsArray.Count > 0)
            {
                allLine.Add(resultPointsArray);
                PathGeometry3 a = CreatePolyline(resultPointsArray.ToArray());
                complexEntity.AddChild(a);
            }
        }
        
        // With two or more lines, each pass takes the sample at one index from every line and
        // joins those samples into a cross polyline.
        if (allLine.Count > 1)
        {
            int count = allLine[0].Count;
            int startIndex = 0;
            // Step equals twice the layer count of the first block that gave a line; with 3
            // layers lines are taken every 6 samples.
            int step = blocks.Find(b => b.Layers() != null && b.Layers().Count > 1).Layers().Count * 2;
            // The loop runs while startIndex <= count and clamps the index to count - 1. With
            // count 12 and step 6 it takes indices 0, 6 and then 12 clamped to 11, giving three
            // cross lines.
            while (startIndex <= count)
            {
                List<Vector3D2> a = new List<Vector3D2>();
                foreach (var d in allLine)
                {
                    // Every line is indexed with a bound taken from the first line's length.
                    a.Add(d[Math.Min(startIndex, count - 1)]);
                }

                PathGeometry3 finalPoints = CreatePolyline(a.ToArray());
                complexEntity.AddChild(finalPoints);
                startIndex += step;
            }
        }

        return complexEntity;
    }


    /// <summary>
    /// Returns null for a block without layers. Otherwise each layer is read as a CadInsertEntity,
    /// its insertion point is quantized through transform and projection, and the points are
    /// smoothed at four samples per input point.
    /// </summary>
    private List<Vector3D2> BuildPoints(MatrixBlock block, Matrix4 transform, Matrix4 projection, CadRenderer context,
        RasterizationQualityValue quality)
    {
        if (block.Layers() == null || block.Layers().Count == 0)
            return null;
        List<Vector3D2> points = new List<Vector3D2>();
        foreach (CadInsertEntity point in block.Layers())
        {
            Vector3D2 p = PointQuantizer2.Quantize(
                new Point3D(point.GetInsertionX(), point.GetInsertionY(), point.GetInsertionZ(), 1d), transform,
                projection, quality);
            points.Add(p);
        }

        // Example: 3 insertion points give steps 12 and (3 - 1) × 12 = 24 output points.
        return InterpolateCurve(points.ToArray(), points.Count * 4);
    }


    /// <summary>
    /// Needs at least one point. The first and last points are duplicated as padding, and each pair
    /// of neighbours gets one uniform cubic B-spline segment sampled at t = j / steps for j from 0
    /// to steps - 1. The output has (n - 1) × steps points and t never reaches 1, so a single point
    /// gives an empty list; Z is dropped.
    /// </summary>
    public List<Vector3D2> InterpolateCurve(Vector3D2[] points, int steps)
    {
        // pointList[k] holds points[k - 1], so segment i reads the four neighbours pointList[i -
        // 1] through pointList[i + 2].
        var pointList = new Vector3D2[points.Length + 2];

        pointList[0] = points[0];
        pointList[points.Length + 1] = points[points.Length - 1];
        points.CopyTo(pointList, 1);

        double[] ax, ay;
        var result = new List<Vector3D2>();

        for (int i = 1; i < points.Length; i++)
        {
            // The coefficients of the uniform cubic B-spline segment
            ax = new[]
            {
                (pointList[i - 1].GetX() + 4.0 * pointList[i].GetX() + pointList[i + 1].GetX()) / 6.0,
                (-pointList[i - 1].GetX() + pointList[i + 1].GetX()) / 2.0,
                (pointList[i - 1].GetX() - 2.0 * pointList[i].GetX() + pointList[i + 1].GetX()) / 2.0,
                (-pointList[i - 1].GetX() + 3.0 * pointList[i].GetX() - 3.0 * pointList[i + 1].GetX() + pointList[i + 2].GetX()) / 6.0
            };
            ay = new[]
            {
                (pointList[i - 1].GetY() + 4.0 * pointList[i].GetY() + pointList[i + 1].GetY()) / 6.0,
                (-pointList[i - 1].GetY() + pointList[i + 1].GetY()) / 2.0,
                (pointList[i - 1].GetY() - 2.0 * pointList[i].GetY() + pointList[i + 1].GetY()) / 2.0,
                (-pointList[i - 1].GetY() + 3.0 * pointList[i].GetY() - 3.0 * pointList[i + 1].GetY() + pointList[i + 2].GetY()) / 6.0
            };

            for (int j = 0; j < steps; j++)
            {
                // The parameter t representing the local section 
                float t = (float)j / (float)steps;
                // Horner form of a0 + a1 t + a2 t² + a3 t³, evaluated for both axes.
                var point = new Vector3D2(ax[0] + t * (ax[1] + t * (ax[2] + t * ax[3])),
                    ay[0] + t * (ay[1] + t * (ay[2] + t * ay[3])));
                result.Add(point);
            }
        }

        return result;
    }
}
