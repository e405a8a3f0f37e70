/*
 * Builds a torus for a swept-surface record, either as a group of outlines or as raw quads. The
 * record's start and end parameters are passed as the major and minor radius, and its transform
 * combines position scaling, the parent matrix and the orientation. Both paths sample the torus
 * every 22.5 degrees around the ring and around the tube, giving 16 × 16 = 256 quads.
 * BuildPolylines quantizes every quad's four corners with QuantizeRaw. BuildSurface passes the
 * quads to CreateGroup, which joins neighbouring quads from two consecutive rings into eight-point
 * polylines.
 */
using ZenviNor.ImageOptions;
using ZenviNor.Primitives;
using System;
using System.Collections.Generic;

internal sealed class TorusMeshBuilder : PathOrderOptimizer
{
    public override ShapeGroup BuildSurface(ValueNode node, Dictionary<int, ValueNode> nodes, Matrix4 viewMatrix, Matrix4 parentMatrix, ModelGraph graph, CadRenderer renderer, TransformEntry transformEntry, RasterizationQualityValue quality)
    {
        SweptSurfaceRecord record = (SweptSurfaceRecord)node;
        ShapeGroup group = new ShapeGroup();
        // The order is position scaling, then parent matrix, then orientation; BuildPolylines uses
        // the same order.
        Matrix4 transform = Matrix4.Scaling(record.GetPosition().X, record.GetPosition().Y, record.GetPosition().Z) * parentMatrix * record.GetOrientation();
        group.AddChild(BuildQuads(record.GetStartParameter(), record.GetEndParameter(), viewMatrix, transform, quality));
        return group;
    }

    public override List<Vector3D2[]> BuildPolylines(ValueNode node, Dictionary<int, ValueNode> nodes, Matrix4 viewMatrix, Matrix4 parentMatrix, ModelGraph graph, CadRenderer renderer, TransformEntry transformEntry, RasterizationQualityValue quality)
    {
        SweptSurfaceRecord record = (SweptSurfaceRecord)node;
        Matrix4 transform = Matrix4.Scaling(record.GetPosition().X, record.GetPosition().Y, record.GetPosition().Z) * parentMatrix * record.GetOrientation();
        return BuildQuadPolylines(record.GetStartParameter(), record.GetEndParameter(), viewMatrix, transform, quality);
    }

    /// <summary>
    /// Point on a torus with ringAngle around the main axis and tubeAngle around the tube, both in
    /// degrees. At both angles 0 the point is (0, majorRadius + minorRadius, 0).
    /// </summary>
    private static Point3D TorusPoint(float majorRadius, float minorRadius, float tubeAngle, float ringAngle)
    {
        double tube = GeometryMath.DegreesToRadians(tubeAngle);
        double ring = GeometryMath.DegreesToRadians(ringAngle);
        float x = (float)((majorRadius + minorRadius * Math.Cos(tube)) * Math.Sin(ring));
        float y = (float)((majorRadius + minorRadius * Math.Cos(tube)) * Math.Cos(ring));
        float z = (float)(minorRadius * Math.Sin(tube));
        return new Point3D(x, y, z, 1d);
    }

    private ShapeGroup BuildQuads(float majorRadius, float minorRadius, Matrix4 viewMatrix, Matrix4 transform, RasterizationQualityValue quality)
    {
        List<Point3D[]> quads = new List<Point3D[]>();
        // 22.5 is exact in binary, so the float loops run exactly 16 times each. CreateGroup
        // receives this step and depends on it.
        float step = 22.5f;
        for (float ring = -180f; ring < 180f; ring += step)
        {
            for (float tube = -180f; tube < 180f; tube += step)
            {
                Point3D p1 = TorusPoint(majorRadius, minorRadius, tube, ring);
                Point3D p2 = TorusPoint(majorRadius, minorRadius, tube + step, ring);
                Point3D p3 = TorusPoint(majorRadius, minorRadius, tube + step, ring + step);
                Point3D p4 = TorusPoint(majorRadius, minorRadius, tube, ring + step);
                // Quads are stored ring by ring, 16 per ring, with corners in order around the
                // cell.
                quads.Add(new Point3D[] { p1, p2, p3, p4 });
            }
        }
        return CreateGroup(quads, viewMatrix, transform, quality, step);
    }

    private List<Vector3D2[]> BuildQuadPolylines(float majorRadius, float minorRadius, Matrix4 viewMatrix, Matrix4 transform, RasterizationQualityValue quality)
    {
        List<Vector3D2[]> quads = new List<Vector3D2[]>();
        float step = 22.5f;
        for (float ring = -180f; ring < 180f; ring += step)
        {
            for (float tube = -180f; tube < 180f; tube += step)
            {
                Point3D p1 = TorusPoint(majorRadius, minorRadius, tube, ring);
                Point3D p2 = TorusPoint(majorRadius, minorRadius, tube + step, ring);
                Point3D p3 = TorusPoint(majorRadius, minorRadius, tube + step, ring + step);
                Point3D p4 = TorusPoint(majorRadius, minorRadius, tube, ring + step);
                quads.Add(new Vector3D2[]
                {
                    PointQuantizer2.QuantizeRaw(p1, viewMatrix, transform, quality),
                    PointQuantizer2.QuantizeRaw(p2, viewMatrix, transform, quality),
                    PointQuantizer2.QuantizeRaw(p3, viewMatrix, transform, quality),
                    PointQuantizer2.QuantizeRaw(p4, viewMatrix, transform, quality)
                });
            }
        }
        return quads;
    }

    private ShapeGroup CreateGroup(List<Point3D[]> quads, Matrix4 viewMatrix, Matrix4 transform, RasterizationQualityValue quality, float step)
    {
        ShapeGroup group = new ShapeGroup();
        // Quads per ring: 360 / 22.5 = 16.
        int perRing = (int)(360f / step);
        // Every second ring and every second quad in it start a polyline, giving 8 × 8 = 64
        // polylines. Each takes two neighbouring quads from this ring and the two at the same
        // positions in the ring before.
        for (int ringStart = 0; ringStart < quads.Count; ringStart += perRing * 2)
        {
            for (int i = 1; i < perRing; i += 2)
            {
                int previous = ringStart - perRing + i;
                // The ring before ring 0 wraps to the last ring. With ringStart 0 and i 1,
                // previous is -15, which becomes 241, so quads 240, 241, 0 and 1 are used.
                if (previous < 0)
                {
                    previous = quads.Count + previous;
                }
                Point3D[] previousFirst = quads[previous - 1];
                Point3D[] currentFirst = quads[ringStart + i - 1];
                Point3D[] currentSecond = quads[ringStart + i];
                Point3D[] previousSecond = quads[previous];
                List<Vector3D2> points = new List<Vector3D2>();
                points.Add(PointQuantizer2.Quantize(currentFirst[0], viewMatrix, transform, quality));
                points.Add(PointQuantizer2.Quantize(currentFirst[1], viewMatrix, transform, quality));
                points.Add(PointQuantizer2.Quantize(previousFirst[1], viewMatrix, transform, quality));
                points.Add(PointQuantizer2.Quantize(previousFirst[2], viewMatrix, transform, quality));
                points.Add(PointQuantizer2.Quantize(previousSecond[2], viewMatrix, transform, quality));
                points.Add(PointQuantizer2.Quantize(previousSecond[3], viewMatrix, transform, quality));
                points.Add(PointQuantizer2.Quantize(currentSecond[3], viewMatrix, transform, quality));
                points.Add(PointQuantizer2.Quantize(currentSecond[0], viewMatrix, transform, quality));
                PathGeometry3 path = CreatePolyline(points.ToArray());
                group.AddChild(path);
            }
        }
        return group;
    }
}
