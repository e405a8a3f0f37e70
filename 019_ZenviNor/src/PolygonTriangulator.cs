/*
 * Triangulates a set of 2D outlines. Every point of each shape with at least three points becomes
 * a vertex with a fresh id, and consecutive distinct vertices are joined by edges. The first
 * closed shape is kept as a reference; a later closed shape that contains it, or is contained in
 * it, has the inner one searched for an interior point, which is added to the graph's arcs. After
 * the triangulator builds, the corners of each triangle are passed through the caller's activator.
 * Containment and interior tests use ray-crossing parity.
 */
using System;
using System.Collections.Generic;
using ZenviNor;

internal static class PolygonTriangulator
{
    /// <summary>
    /// Returns false with the triangulator's message when the build fails, or when no triangles
    /// come out and a message is set; otherwise it returns true with the activator's output for
    /// each non-null triangle corner.
    /// </summary>
    public static bool TryTriangulate<TVertex>(List<Vector3D2[]> parts,
        Func<RoundedPoint2D, TVertex> vertexDataActivator,
        out List<TVertex> indexedVertices, out string message)
    {
        indexedVertices = new List<TVertex>();

        GeometryBuilder graph = new GeometryBuilder();
        Vector3D2[] cntrPt = null;
        int index, nextIndex;
        CadModel triangulator = new CadModel();
        bool hasCentralPoint = false;

        // do the triangulation
        foreach (var shape in parts)
        {
            // shape has at least 3 points
            if (shape.Length >= 3)
            {
                if (IsClosedShape(shape))
                {
                    // The first closed shape becomes the reference and is never replaced; later
                    // closed shapes are only compared with it.
                    if (!hasCentralPoint)
                    {
                        hasCentralPoint = true;
                        cntrPt = shape;
                    }
                    else
                    {
                        // try find outer and inner shape
                        Vector3D2[] curShape = null;
                        // Containment is tested both ways, and the inner shape is the one searched
                        // for an interior point.
                        if (IsContainedIn(shape, cntrPt))
                            curShape = shape;
                        else if (IsContainedIn(cntrPt, shape))
                            curShape = cntrPt;

                        // if shape is cross - add second triangle vertices
                        PointKey2 crossPoint;
                        // The interior point goes into the graph's arc list, alongside the
                        // ordinary vertices.
                        if ((curShape != null) && FindCrossPoint(curShape, out crossPoint))
                            graph.Arcs().Add(crossPoint);
                    }
                }
                index = -1;
                for (int i = 0; i < shape.Length; i++)
                {
                    Vector3D2 v0 = shape[i];

                    // Ids come from the triangulator's counter and increase by one for every
                    // point, including points the graph maps to an existing vertex.
                    int vertexId = triangulator.GetNextVertexId();
                    triangulator.SetNextVertexId(vertexId + 1);
                    nextIndex = graph.AddVertex(v0.GetX(), v0.GetY(), vertexId);

                    // No edge is added when either index is -1 or when the point maps to the
                    // previous vertex, as with repeated consecutive points. The last point is not
                    // joined back to the first, so a closed shape relies on its repeated end
                    // point.
                    if (index != -1 && nextIndex != -1 && index != nextIndex)
                        graph.AddEdge(index, nextIndex);
                    index = nextIndex;
                }
            }
        }

        // check calculation result
        if (!triangulator.TryBuild(graph, out message))
            return false;

        var chunks = triangulator.GetTriangles();
        // Zero triangles with an empty message still counts as success and returns an empty list.
        if (chunks.Count == 0 && !string.IsNullOrEmpty(message))
        {
            return false;
        }

        foreach (var chunk in chunks.Values)
        {
            for (int i = 0; i < 3; i++)
            {
                var v = chunk.GetSample(i);
                if (v != null)
                    indexedVertices.Add(vertexDataActivator(v));
            }
        }

        return true;
    }

    private static bool FindCrossPoint(Vector3D2[] shape, out PointKey2 crossPt)
    {
        crossPt = null;

        double maxX = double.MinValue, maxY = double.MinValue;
        double minX = double.MaxValue, minY = double.MaxValue;
        foreach (var pt in shape)
        {
            minX = Math.Min(minX, pt.GetX());
            minY = Math.Min(minY, pt.GetY());
            maxX = Math.Max(maxX, pt.GetX());
            maxY = Math.Max(maxY, pt.GetY());
        }

        // 2 times greater than any figure
        var ray = new Vector3D2(maxX + (maxX - minX), maxY + (maxY - minY));

        // A triangle, whether open or closed with a repeated first point, gets one candidate: the
        // point midway between vertex 0 and the midpoint of side 1–2. For (0,0), (4,0), (0,4),
        // this gives (2,2) and then (1,1).
        if (shape.Length == 3 || (shape.Length == 4 && shape[0].Equals(shape[3])))
        {
            // can be simple triangle
            var ptX = (shape[1].GetX() + shape[2].GetX()) / 2;
            var ptY = (shape[1].GetY() + shape[2].GetY()) / 2;

            ptX = (shape[0].GetX() + ptX) / 2;
            ptY = (shape[0].GetY() + ptY) / 2;

            var cntr = new Vector3D2(ptX, ptY);
            if (IsInside(cntr, ray, shape))
            {
                crossPt = new PointKey2(ptX, ptY);
                return true;
            }
        }
        else if (shape.Length > 3)
        {
            // iterate shape points
            for (var j = 0; j < shape.Length - 2; j++)
            {
                // Otherwise the method tries midpoints of non-adjacent point pairs, with i
                // stopping before the last point, which repeats the first in a closed shape; the
                // first midpoint found inside is returned.
                for (var i = j + 2; i < shape.Length - 1; i++)
                {
                    var ptX = (shape[j].GetX() + shape[i].GetX()) / 2;
                    var ptY = (shape[j].GetY() + shape[i].GetY()) / 2;
                    var cntr = new Vector3D2(ptX, ptY);
                    if (IsInside(cntr, ray, shape))
                    {
                        crossPt = new PointKey2(ptX, ptY);
                        return true;
                    }
                }
            }
        }

        // No candidate was inside, or the shape had fewer than 3 points.
        return false;
    }

    /// <summary>
    /// Returns true when every point of shape lies inside rayArr by the parity test; an empty shape
    /// gives true.
    /// </summary>
    internal static bool IsContainedIn(Vector3D2[] shape, Vector3D2[] rayArr)
    {
        double maxX = double.MinValue, maxY = double.MinValue;
        double minX = double.MaxValue, minY = double.MaxValue;
        foreach (var pt in rayArr)
        {
            minX = Math.Min(minX, pt.GetX());
            minY = Math.Min(minY, pt.GetY());
            maxX = Math.Max(maxX, pt.GetX());
            maxY = Math.Max(maxY, pt.GetY());
        }

        // 2 times greater than any figure
        var rayMaxX = maxX + (maxX - minX);
        var rayMaxY = maxY + (maxY - minY);
        // The far end of each test ray lies outside the bounding box, at max plus extent; an x
        // range of 0..4, for example, puts it at x = 8.
        foreach (var pt in shape)
        {
            if (!IsInside(pt, new Vector3D2(rayMaxX, rayMaxY), rayArr))
            {
                return false;
            }
        }

        return true;
    }

    private static bool IsInside(Vector3D2 cntr, Vector3D2 ray, Vector3D2[] shape)
    {
        var crossCount = 0;
        // Edges join consecutive points only, so the closing edge is counted only when the last
        // point repeats the first.
        for (var i = 1; i < shape.Length; i++)
        {
            if (GeometryHelper.TryIntersectSegments(cntr.GetX(), cntr.GetY(), ray.GetX(), ray.GetY(),
                    shape[i - 1].GetX(), shape[i - 1].GetY(),
                    shape[i].GetX(), shape[i].GetY(), out PointF p, false))
            {
                // ignore case of the point crossing line being part of area boundary
                // 1.401298464324817E-45f = float.Epsilon
                if ((Math.Abs(p.X - cntr.GetX()) < 1.401298464324817E-45f) &&
                    (Math.Abs(p.Y - cntr.GetY()) < 1.401298464324817E-45f))
                {
                    continue;
                }

                crossCount += 1;
            }
        }

        // An odd number of crossings means inside; for example, a point inside a square crosses
        // one edge, and a point left of it crosses two.
        return (crossCount & 1) != 0;
    }

    private static bool IsClosedShape(Vector3D2[] shape)
    {
        // A null shape or one with fewer than 3 points is not closed; otherwise the last point
        // must equal the first.
        return shape == null || shape.Length < 3
            ? false
            : shape[shape.Length - 1].Equals(shape[0]);
    }
}
