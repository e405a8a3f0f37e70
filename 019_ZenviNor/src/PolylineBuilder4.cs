/*
 * Assembles an ordered vertex chain from edges or single points and merges vertices that the
 * tolerance comparer treats as equal, so each one has a single index. AddEdge links edges that
 * share an endpoint with the current end pair and records the shared vertex; AddIndex appends a
 * vertex directly. Both update the closed flag, and GetPoints or GetTransformedPoints map the
 * recorded indices back to points.
 */
using System;
using System.Collections.Generic;

internal sealed class PolylineBuilder4
{
    List<Vector3D2> points;

    SortedDictionary<Vector3D2, int> indexLookup;

    List<int> indices;

    int startIndex;

    int endIndex;

    bool isFirst;

    bool closed;

    internal PolylineBuilder4()
    {
        points = new List<Vector3D2>();
        // Vertices that ToleranceComparer2 finds within 1e-5 of an existing key map to the same
        // index.
        indexLookup = new SortedDictionary<Vector3D2, int>(new ToleranceComparer2(1e-5));
        indices = new List<int>();
        startIndex = -1;
        endIndex = -1;
        isFirst = true;
    }

    /// <summary>
    /// Returns the index of a matching vertex, or appends the vertex and gives it the next index,
    /// so points and indexLookup grow together.
    /// </summary>
    private int GetOrAddIndex(Vector3D2 point)
    {
        int i;
        if (indexLookup.ContainsKey(point))
        {
            i = indexLookup[point];
        }
        else
        {
            i = points.Count;
            points.Add(point);
            indexLookup.Add(PointExtensions2.Clone(point), i);
        }

        return i;
    }

    internal bool IsClosed()
    {
        return closed;
    }

    internal void AddEdge(Vector3D2 a, Vector3D2 b)

    {
        // The first edge only sets the start and end indices and records nothing in indices.
        if (startIndex == -1 || endIndex == -1)
        {
            startIndex = GetOrAddIndex(a);
            endIndex = GetOrAddIndex(b);
        }
        else
        {
            int indexA = GetOrAddIndex(a);
            int indexB = GetOrAddIndex(b);

            // Whichever endpoint matches the current pair is recorded, so edges may arrive in
            // either direction; an edge that touches neither end adds nothing and keeps the pair.
            if (indexA == endIndex)
            {
                if (isFirst)
                {

                    indices.Add(startIndex);
                }

                indices.Add(indexA);
            }
            else if (indexB == startIndex)
            {
                if (isFirst)
                {

                    indices.Add(endIndex);
                }

                indices.Add(indexB);
            }
            else if (indexA == startIndex)
            {
                if (isFirst)
                {
                    indices.Add(endIndex);
                }

                indices.Add(indexA);
            }
            else if (indexB == endIndex)
            {
                if (isFirst)
                {
                    indices.Add(startIndex);
                }

                indices.Add(indexB);
            }

            // The shared vertex becomes startIndex and the other one endIndex. Trace: edges P0-P1,
            // P1-P2 and P2-P0 record [1, 2] with endIndex 0, so the chain is not yet closed; a
            // fourth edge P0-P1 records 0, sets endIndex to 1 and closes it.
            if (indexA == endIndex || indexA == startIndex)
            {
                startIndex = indexA;
                endIndex = indexB;
            }
            else if (indexB == startIndex || indexB == endIndex)
            {
                startIndex = indexB;
                endIndex = indexA;
            }
        }

        isFirst = false;
        closed = indices.Count > 0 && (indices[0] == endIndex);
    }

    internal void AddIndex(Vector3D2 a)
    {
        int indexA = GetOrAddIndex(a);
        indices.Add(indexA);
        // A chain counts as closed once a later index repeats the first one.
        closed = indices.Count > 1 && (indices[0] == indexA);
    }

    internal List<Vector3D2> GetPoints(bool forceClose)
    {
        List<Vector3D2> points = new List<Vector3D2>();
        foreach (int i in indices)
        {
            Vector3D2 point = this.points[i];
            points.Add(point);
        }

        // With forceClose the first point is repeated unless the last one already equals it; this
        // needs at least one recorded index.
        if (forceClose && !points[0].Equals(points[points.Count - 1]))
        {
            //add first point to end
            points.Add(points[0]);
        }

        return points;
    }

    internal List<Vector3D2> GetTransformedPoints(Matrix4 xform, bool forceClose)
    {
        List<Vector3D2> points = new List<Vector3D2>();
        foreach (int i in indices)
        {
            Vector3D2 origPoint = this.points[i];
            // Each point is transformed as a homogeneous vector with w = 1, and only the first
            // three results are kept, with no division by w.
            double[] newPoint = xform.Transform(new double[] { origPoint.GetX(), origPoint.GetY(), origPoint.GetZ(), 1 });
            Vector3D2 transformedPoint = new Vector3D2(newPoint[0], newPoint[1], newPoint[2]);
            points.Add(transformedPoint);
        }

        if (forceClose && !points[0].Equals(points[points.Count - 1]))
        {
            //add first point to end
            points.Add(points[0]);
        }

        return points;
    }

    internal bool TryGetPoint(Vector3D2 a, out Vector3D2 found)
    {
        if (indexLookup.ContainsKey(a))
        {
            // Returns the stored vertex, which may differ from the query within the tolerance.
            found = points[indexLookup[a]];
            return true;
        }

        found = null;
        return false;
    }
}
