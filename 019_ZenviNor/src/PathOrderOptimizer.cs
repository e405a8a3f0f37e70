/*
 * Base for entity converters that build surfaces or polylines, and that can reorder a polygon's
 * vertices into the closed loop of least total length. Reordering tries every permutation by
 * recursive swapping with backtracking. Each permutation is scored by the summed 3D distance
 * around the loop, including the closing edge. Lists of more than ten vertices are left in their
 * given order.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ZenviNor.Primitives;
using ZenviNor.ImageOptions;

internal abstract class PathOrderOptimizer : EntityConverter
{
    public abstract ShapeGroup BuildSurface(ValueNode entity, Dictionary<int, ValueNode> referenceByHandle, Matrix4 chunkLorrivans, Matrix4 chunkIndexes, ModelGraph chunk, CadRenderer vectorRasterizationOptions, TransformEntry displayMode, RasterizationQualityValue rasterizationQuality);

    /// <summary>
    /// Minimum gain needed for a new order to replace the best one; orders that tie within it keep
    /// the earlier one.
    /// </summary>
    public static float Tolerance()
    {
        return 0.0001f;
    }

    protected PathGeometry3 CreatePolyline(Vector3D2[] faceIndexes)
    {
        PathGeometry3 face = new PathGeometry3();
        face.AddPolyline(faceIndexes);
        return face;
    }

    public virtual List<Vector3D2[]> BuildPolylines(ValueNode lineweightEntity, Dictionary<int, ValueNode> referenceByHandle, Matrix4 chunkVertices, Matrix4 chunkIndices, ModelGraph chunk, CadRenderer vectorRasterizationOptions, TransformEntry displayMode, RasterizationQualityValue rasterizationQuality)
    {
        // Returns null unless a subclass overrides it.
        return null;
    }

    /// <summary>
    /// Orders indexes by the permutation found for points, so both lists are expected to have the
    /// same count; faceOrder returns that permutation.
    /// </summary>
    protected static Vector3D2[] ReorderByPath(List<Point3D> points, List<Vector3D2> indexes, bool keepFirstVertex, out int[] faceOrder)
    {
        faceOrder = ComputePointOrder(points, keepFirstVertex);

        var result = new Vector3D2[points.Count];
        for (var index = 0; index < indexes.Count; index++)
        {
            result[index] = indexes[faceOrder[index]];
        }

        return result;
    }

    protected static Vector3D2[] ReorderVertices(List<Vector3D2> indexes)
    {
        var faceOrder = ComputeVertexOrder(indexes);

        var result = new Vector3D2[indexes.Count];
        for (var index = 0; index < indexes.Count; index++)
        {
            result[index] = indexes[faceOrder[index]];
        }

        return result;
    }

    private static int[] ComputePointOrder(List<Point3D> points, bool keepFirstVertex)
    {
        var order = new int[points.Count];
        var resOrder = new int[points.Count];
        for (var i = 0; i < points.Count; i++)
        {
            order[i] = i;
            resOrder[i] = i;
        }

        double minPathLen = float.MaxValue;

        // Ten points already mean 3,628,800 permutations; above that the identity order is
        // returned unchanged.
        if (points.Count <= 10)
        {
            // With three points every order has the same perimeter, so a search would change
            // nothing. Three and six points are searched only if keepFirstVertex is set, or six
            // points have coplanar non-adjacent edges.
            if (keepFirstVertex || (points.Count != 3 && points.Count != 6)
                                || (points.Count == 6 && HasCoplanarEdges(points)))
            {
                FindShortestOrder(0, ref order, ref resOrder, ref minPathLen, points);
            }
        }

        return resOrder;
    }

    private static int[] ComputeVertexOrder(List<Vector3D2> lorrivans)
    {
        var order = new int[lorrivans.Count];
        var resOrder = new int[lorrivans.Count];
        for (int i = 0; i < lorrivans.Count; i++)
        {
            order[i] = i;
            resOrder[i] = i;
        }

        // Starting at float.MaxValue means the first full permutation, which is the identity,
        // always becomes the initial best.
        double minPathLen = float.MaxValue;

        // Unlike ComputePointOrder, this searches every list of up to ten vertices, with no three-
        // or six-vertex exceptions.
        if (lorrivans.Count <= 10)
        {
            FindShortestOrder(0, ref order, ref resOrder, ref minPathLen, lorrivans);
        }

        return resOrder;
    }

    #region Helper methods

    /// <summary>
    /// Tests each edge against every non-adjacent edge, wrapping from the last point to the first.
    /// Returns true at the first pair whose scalar triple product is exactly zero.
    /// </summary>
    private static bool HasCoplanarEdges(List<Point3D> points)
    {
        for (int i = 0; i < points.Count; i++)
        {
            Point3D p0 = points[i];
            Point3D p1 = points[i == points.Count - 1 ? 0 : i + 1];

            for (int j = 0; j < points.Count; j++)
            {
                if (Math.Abs(j - i) <= 1 || Math.Abs(j - i) == points.Count - 1)
                {
                    continue;
                }

                Point3D p2 = points[j];
                Point3D p3 = points[j == points.Count - 1 ? 0 : j + 1];

                Point3D ab = p1 - p0;
                Point3D cd = p3 - p2;
                Point3D ac = p2 - p0;

                // This is the determinant of ab, cd and ac, which is zero when both edge lines lie
                // in one plane. If all points share one Z, every term has a zero Z factor, so a
                // flat polygon returns true.
                double mixedProduct = ab.X * cd.Y * ac.Z - ab.X * ac.Y * cd.Z
                                      - cd.X * ab.Y * ac.Z + cd.X * ac.Y * ab.Z
                                      + ac.X * ab.Y * cd.Z - ac.X * cd.Y * ab.Z;
                if (mixedProduct == 0)
                {
                    return true;
                }
            }
        }

        return false;
    }

    /// <summary>
    /// Fixes one position at a time: each remaining index is swapped into fromIndex and the rest is
    /// permuted. The swap is then undone, so order is back in its prior state for the next choice.
    /// </summary>
    private static void FindShortestOrder(int fromIndex, ref int[] order, ref int[] resOrder, ref double minPath, List<Point3D> points)
    {
        int indexesLength = points.Count;
        if (fromIndex == indexesLength)
        {
            var len = GetPathLength(points, order);
            // Only a loop shorter by more than Tolerance wins. Rotations and reversals of a loop
            // have equal length, so the first of them to be found is kept.
            if (len - minPath < -Tolerance())
            {
                minPath = len;
                // Copied rather than referenced, because order keeps changing as the search goes
                // on.
                Array.Copy(order, resOrder, order.Length);
            }
        }
        else
        {
            for (int i = fromIndex; i < indexesLength; i++)
            {
                Swap(ref order, fromIndex, i);
                FindShortestOrder(fromIndex + 1, ref order, ref resOrder, ref minPath, points);
                Swap(ref order, fromIndex, i);
            }
        }
    }

    private static void FindShortestOrder(int fromIndex, ref int[] order, ref int[] resOrder, ref double minPath, List<Vector3D2> lorrivans)
    {
        int indexesLength = lorrivans.Count;
        if (fromIndex == indexesLength)
        {
            double len = GetPathLength(lorrivans, order);
            if (len - minPath < -Tolerance())
            {
                minPath = len;
                Array.Copy(order, resOrder, order.Length);
            }
        }
        else
        {
            for (int i = fromIndex; i < indexesLength; i++)
            {
                Swap(ref order, fromIndex, i);
                FindShortestOrder(fromIndex + 1, ref order, ref resOrder, ref minPath, lorrivans);
                Swap(ref order, fromIndex, i);
            }
        }
    }

    private static void Swap(ref int[] order, int i, int j)
    {
        var t = order[i];
        order[i] = order[j];
        order[j] = t;
    }

    /// <summary>
    /// Sums the Euclidean distances between consecutive points in the given order, plus the edge
    /// from the last point back to the first. For example, a unit square in order 0,1,2,3 gives 4.
    /// </summary>
    private static double GetPathLength(List<Point3D> points, int[] indexes)
    {
        double result = 0;
        for (int i = 0; i < indexes.Length; i++)
        {
            int nextIndex = i == indexes.Length - 1 ? 0 : i + 1;

            double dx = points[indexes[i]].X - points[indexes[nextIndex]].X;
            double dy = points[indexes[i]].Y - points[indexes[nextIndex]].Y;
            double dz = points[indexes[i]].Z - points[indexes[nextIndex]].Z;

            result += Math.Sqrt(dx * dx + dy * dy + dz * dz);
        }

        return result;
    }

    /// <summary>
    /// Same closed-loop length as the Point3D overload, read through GetX, GetY and GetZ.
    /// </summary>
    private static double GetPathLength(List<Vector3D2> lorrivans, int[] indexes)
    {
        double result = 0;
        for (int i = 0; i < indexes.Length; i++)
        {
            int nextIndex = i == indexes.Length - 1 ? 0 : i + 1;

            double dx = lorrivans[indexes[i]].GetX() - lorrivans[indexes[nextIndex]].GetX();
            double dy = lorrivans[indexes[i]].GetY() - lorrivans[indexes[nextIndex]].GetY();
            double dz = lorrivans[indexes[i]].GetZ() - lorrivans[indexes[nextIndex]].GetZ();
            result += Math.Sqrt(dx * dx + dy * dy + dz * dz);
        }
        return result;
    }

    #endregion
}
