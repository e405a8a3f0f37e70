/*
 * Base for CAD values that carry an owner Vector4 plus geometry helpers. ReorderPoints picks a
 * point order by brute-force search over all visiting orders of up to 10 vectors for the shortest
 * closed path. Equals adds the owner to the base comparison, while GetHashCode keeps the base
 * hash, which stays consistent because equal objects must already be equal to the base.
 */
using System;
using System.Collections.Generic;
using System.Drawing;

[Label]
internal abstract class RouteShapeBase : CadValueBase
{
    private Vector4 owner;

    protected RouteShapeBase()
    {
    }

    public Vector4 GetOwner()
    {
        return owner;
    }

    public void SetOwner(Vector4 value)
    {
        owner = value;
    }

    public float GetTolerance()
    {
        return 0.0001f;
    }

    protected static bool SegmentsIntersect(PointF firstStart, PointF firstEnd, PointF secondStart, PointF secondEnd)
    {
        // The test intersects the infinite lines through both segments. For example, (0,0)-(2,2)
        // has slope 1 and (0,2)-(2,0) has slope -1. The crossing X is 2/(1+1) = 1, which lies in
        // the shared X range 0 to 2, so they intersect.
        double firstSlope = (firstStart.Y - firstEnd.Y) / (firstStart.X - firstEnd.X);
        double secondSlope = (secondStart.Y - secondEnd.Y) / (secondStart.X - secondEnd.X);
        // Slopes differing by less than about 0.0001 count as parallel and return false, even for
        // overlapping collinear segments.
        if (Math.Abs(firstSlope - secondSlope) < 0.00009999999747378752)
        {
            return false;
        }
        double intercept = firstStart.Y - firstSlope * firstStart.X;
        double crossX = (secondStart.Y - secondSlope * secondStart.X - intercept) / (firstSlope - secondSlope);
        double minX = Math.Max(Math.Min(firstStart.X, firstEnd.X), Math.Min(secondStart.X, secondEnd.X));
        double maxX = Math.Min(Math.Max(firstStart.X, firstEnd.X), Math.Max(secondStart.X, secondEnd.X));
        return crossX >= minX && crossX <= maxX;
    }

    protected static bool ArePointsClose(Point3D first, Point3D second)
    {
        float tolerance = 5;
        // Z is ignored; both X and Y must differ by strictly less than 5.
        return Math.Abs(first.GetX() - second.GetX()) < tolerance && Math.Abs(first.GetY() - second.GetY()) < tolerance;
    }

    protected override string AppendValues(string text, List<object> values)
    {
        bool directionWritten = false;

        foreach (object obj in values)
        {
            string part;
            // Only the first Direction2 goes through DirectionName; later ones go through
            // FormatValue, which gives a different string for Forward. Empty parts are skipped.
            if (obj is Direction2 && !directionWritten)
            {
                part = DirectionName((Direction2)obj);
                directionWritten = true;
            }
            else
            {
                part = FormatValue(obj);
            }
            if (!string.IsNullOrEmpty(part))
            {
                text += string.Format(StringTable.GetString(1523000472), part);
            }
        }
        return text;
    }

    protected static string DirectionName(Direction2 direction)
    {
        if (direction != Direction2.Forward)
        {
            return StringTable.GetString(1522679246);
        }
        return StringTable.GetString(1522679178);
    }

    protected override string FormatValue(object value)
    {
        if (value is Direction2)
        {
            if ((Direction2)value != Direction2.Forward)
            {
                return StringTable.GetString(1522679246);
            }
            return StringTable.GetString(1523047406);
        }
        else
        {
            return base.FormatValue(value);
        }
    }

    public override bool Equals(object obj)
    {
        if (!base.Equals(obj))
        {
            return false;
        }
        RouteShapeBase other = obj as RouteShapeBase;
        return other != null && owner == other.owner;
    }

    public override int GetHashCode()
    {
        return base.GetHashCode();
    }

    protected Point3D[] ReorderPoints(List<Vector4> vectors, List<Point3D> points, bool forceSearch, out int[] order)
    {
        order = FindShortestOrder(vectors, forceSearch);
        Point3D[] array = new Point3D[vectors.Count];
        // The result has one slot per vector, and slot i receives points[order[i]], so points must
        // be indexed like vectors.
        for (int i = 0; i < points.Count; i++)
        {
            array[i] = points[order[i]];
        }
        return array;
    }

    private int[] FindShortestOrder(List<Vector4> vectors, bool forceSearch)
    {
        int[] current = new int[vectors.Count];
        int[] best = new int[vectors.Count];
        for (int i = 0; i < vectors.Count; i++)
        {
            current[i] = i;
            best[i] = i;
        }
        double bestLength = 3.4028234663852886E+38;
        // The search runs for at most 10 vectors, which is up to 10! = 3,628,800 orders. Without
        // forceSearch, 3 vectors keep the identity order, and 6 vectors are searched only when
        // HasCoplanarEdges finds a coplanar pair.
        if (vectors.Count <= 10 && (forceSearch || ((vectors.Count != 3 && vectors.Count != 6) || (vectors.Count == 6 && HasCoplanarEdges(vectors)))))
        {
            SearchPermutations(0, ref current, ref best, ref bestLength, vectors);
        }
        return best;
    }

    private bool HasCoplanarEdges(List<Vector4> vectors)
    {
        for (int i = 0; i < vectors.Count; i++)
        {
            Vector4 start = vectors[i];
            // Edges close the polygon, with the last running back to the first; adjacent edges,
            // including last with first, are skipped.
            Vector4 end = vectors[i == vectors.Count - 1 ? 0 : i + 1];
            for (int j = 0; j < vectors.Count; j++)
            {
                if (Math.Abs(j - i) > 1 && Math.Abs(j - i) != vectors.Count - 1)
                {
                    Vector4 otherStart = vectors[j];
                    Vector4 otherEnd = vectors[j == vectors.Count - 1 ? 0 : j + 1];
                    Vector4 edge = end - start;
                    Vector4 otherEdge = otherEnd - otherStart;
                    Vector4 offset = otherStart - start;
                    // This is the 3x3 determinant of edge, otherEdge and offset over their afat,
                    // afav and afax parts. Exactly zero means both edges lie in one plane. For
                    // example, a flat polygon whose afax parts are all zero returns true at its
                    // first non-adjacent pair.
                    if (edge.afat() * otherEdge.afav() * offset.afax() - edge.afat() * offset.afav() * otherEdge.afax() - otherEdge.afat() * edge.afav() * offset.afax() + otherEdge.afat() * offset.afav() * edge.afax() + offset.afat() * edge.afav() * otherEdge.afax() - offset.afat() * otherEdge.afav() * edge.afax() == 0.0)
                    {
                        return true;
                    }
                }
            }
        }
        return false;
    }

    private void SearchPermutations(int position, ref int[] current, ref int[] best, ref double bestLength, List<Vector4> vectors)
    {
        int count = vectors.Count;
        if (position == count)
        {
            double length = PathLength(vectors, current);
            // A permutation replaces the best only if it is shorter by more than 0.0001, so among
            // near-equal lengths the earliest one found is kept.
            if (length - bestLength < -GetTolerance())
            {
                bestLength = length;
                Array.Copy(current, best, current.Length);
                return;
            }
        }
        else
        {
            for (int i = position; i < count; i++)
            {
                Swap(ref current, position, i);
                SearchPermutations(position + 1, ref current, ref best, ref bestLength, vectors);
                Swap(ref current, position, i);
            }
        }
    }

    private void Swap(ref int[] array, int first, int second)
    {
        int temp = array[first];
        array[first] = array[second];
        array[second] = temp;
    }

    private double PathLength(List<Vector4> vectors, int[] order)
    {
        double total = 0;
        for (int i = 0; i < order.Length; i++)
        {
            // The path is a closed loop. For example, a unit square visited as 0,1,2,3 gives 4,
            // while 0,2,1,3 gives about 4.83 because of its two diagonals.
            int next = i == order.Length - 1 ? 0 : i + 1;
            double dx = vectors[order[i]].afat() - vectors[order[next]].afat();
            double dy = vectors[order[i]].afav() - vectors[order[next]].afav();
            double dz = vectors[order[i]].afax() - vectors[order[next]].afax();
            total += Math.Sqrt(dx * dx + dy * dy + dz * dz);
        }
        return total;
    }
}
