/// <summary>
/// Collects segments and finds the closed loops they form.
/// </summary>
internal sealed class CycleFinder
{
    /// <summary>
    /// Maps each endpoint to the indexes in edges of every segment that touches it. Keys are
    /// compared by ToleranceVectorComparer with a tolerance of 1e-6, so points within that distance
    /// share one list of indexes.
    /// </summary>
    private readonly System.Collections.Generic.Dictionary<Vector3D2, System.Collections.Generic.List<int>> edgesByPoint;
    /// <summary>
    /// Segments in the order they were added. A segment's position in this list is its identity in
    /// paths and cycles, so adding the same segment twice gives two separate indexes.
    /// </summary>
    private readonly System.Collections.Generic.List<TablePair> edges;

    public CycleFinder()
    {
        edgesByPoint = new System.Collections.Generic.Dictionary<Vector3D2, System.Collections.Generic.List<int>>(new ToleranceVectorComparer(1e-06));
        edges = new System.Collections.Generic.List<TablePair>();
    }

    /// <summary>
    /// Treats a cycle as already known when a stored cycle has the same edge count and every edge
    /// of the new cycle matches one of its edges. Edge order is ignored, so the same loop found
    /// from another start point or in the other direction is kept only once. For example, a
    /// triangle is found as [0,1,2] from A and as [1,2,0] from B.
    /// </summary>
    private bool ContainsCycle(System.Collections.Generic.List<System.Collections.Generic.List<int>> cycles, System.Collections.Generic.List<int> cycle)
    {
        PointPairComparer comparer = new PointPairComparer(1e-06);
        foreach (System.Collections.Generic.List<int> existing in cycles)
        {
            if (existing.Count != cycle.Count)
                continue;
            bool allFound = true;
            for (int i = 0; i < cycle.Count && allFound; i++)
            {
                bool found = false;
                for (int k = 0; k < existing.Count && !found; k++)
                {
                    // Segments are compared by their geometry through PointPairComparer rather
                    // than by index, so two added segments that match under the comparer count as
                    // the same edge.
                    if (comparer.Equals(edges[cycle[i]], edges[existing[k]]))
                        found = true;
                }
                if (!found)
                    allFound = false;
            }
            if (allFound)
            {
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// Searches for loops that lead back to the start point.
    /// </summary>
    /// <param name="start">The start point.</param>
    /// <param name="current">The current point.</param>
    /// <param name="path">The edges of the current path.</param>
    /// <param name="usedEdges">The edges already used.</param>
    /// <param name="visitedPoints">The points already visited.</param>
    /// <param name="resultSet">The result set.</param>
    private void SearchCycles(Vector3D2 start, Vector3D2 current, System.Collections.Generic.List<int> path, System.Collections.Generic.List<int> usedEdges, System.Collections.Generic.List<Vector3D2> visitedPoints, System.Collections.Generic.List<System.Collections.Generic.List<int>> resultSet)
    {
        System.Collections.Generic.List<int> links;
        // A point with no entry ends this branch and records nothing.
        if (!edgesByPoint.TryGetValue(current, out links))
            return;
        ToleranceVectorComparer comparer = new ToleranceVectorComparer(1e-06);
        for (int i = 0; i < links.Count; i++)
        {
            int key = links[i];
            bool used = false;
            // Each edge is used at most once per path, so the search can't go straight back along
            // the edge it arrived on.
            for (int k = 0; k < usedEdges.Count; k++)
            {
                if (usedEdges[k] == key)
                {
                    used = true;
                    break;
                }
            }
            if (used)
                continue;

            TablePair edge = edges[key];
            // The edge is stored without a direction, so the next point is whichever end is not
            // the current point.
            Vector3D2 next = comparer.Equals(edge.First, current) ? edge.Second : edge.First;
            // Requiring at least one edge already on the path means a loop has at least two edges.
            // For example, from A with path [e0: A-B], a second segment e1: B-A closes the loop
            // [e0, e1]. A segment from A to A is never recorded, because at that point the path is
            // still empty.
            if (comparer.Equals(next, start) && path.Count >= 1)
            {
                // The path is copied because the shared path list is changed again as the search
                // backtracks.
                System.Collections.Generic.List<int> cycle = new System.Collections.Generic.List<int>();
                for (int k = 0; k < path.Count; k++)
                    cycle.Add(path[k]);
                cycle.Add(key);
                if (!ContainsCycle(resultSet, cycle))
                    resultSet.Add(cycle);
            }
            else
            {
                // The visited check keeps paths simple, so no point repeats except the final
                // return to start. The start point is already in visitedPoints, which also stops a
                // segment from A to A on the first step.
                bool visited = false;
                for (int k = 0; k < visitedPoints.Count; k++)
                {
                    if (comparer.Equals(visitedPoints[k], next))
                    {
                        visited = true;
                        break;
                    }
                }
                if (!visited)
                {
                    usedEdges.Add(key);
                    visitedPoints.Add(next);
                    path.Add(key);
                    // The three pushes before the call and the three pops after it must stay
                    // paired and in reverse order. The pops restore the shared lists for the next
                    // sibling edge; without them, later branches would see edges and points from a
                    // branch that has already finished.
                    SearchCycles(start, next, path, usedEdges, visitedPoints, resultSet);
                    path.RemoveAt(path.Count - 1);
                    visitedPoints.RemoveAt(visitedPoints.Count - 1);
                    usedEdges.RemoveAt(usedEdges.Count - 1);
                }
            }
        }
    }

    /// <summary>
    /// Gets the edges.
    /// </summary>
    /// <returns>The edges.</returns>
    internal System.Collections.Generic.List<TablePair> GetEdges()
    {
        // Returns the stored list itself. Edits made through it change what FindCycles reads by
        // index, but they don't update edgesByPoint.
        return edges;
    }

    /// <summary>
    /// Adds the specified edge to the link list.
    /// </summary>
    /// <param name="edge">The edge.</param>
    internal void AddEdge(TablePair edge)
    {
        // The index is read before Add, so it equals the new segment's position in edges.
        int index = edges.Count;
        edges.Add(edge);
        // Lookups go through the tolerance comparer, so an endpoint within 1e-6 of an existing key
        // joins that key's list. For a segment whose two ends match, both Adds below go to the
        // same list, and the index is stored twice.
        if (!edgesByPoint.ContainsKey(edge.First))
            edgesByPoint[edge.First] = new System.Collections.Generic.List<int>();
        if (!edgesByPoint.ContainsKey(edge.Second))
            edgesByPoint[edge.Second] = new System.Collections.Generic.List<int>();
        edgesByPoint[edge.First].Add(index);
        edgesByPoint[edge.Second].Add(index);
    }

    /// <summary>
    /// Collects the loops that are not contained in a longer loop.
    /// </summary>
    /// <returns>List of loops</returns>
    internal System.Collections.Generic.List<System.Collections.Generic.List<TablePair>> FindCycles()
    {
        System.Collections.Generic.List<System.Collections.Generic.List<int>> cycles = new System.Collections.Generic.List<System.Collections.Generic.List<int>>();
        System.Collections.Generic.List<Vector3D2> points = new System.Collections.Generic.List<Vector3D2>();
        foreach (Vector3D2 point in edgesByPoint.Keys)
            points.Add(point);

        // A full depth-first search runs from every point, so each loop is found again from each
        // of its points. ContainsCycle discards these repeats. The work grows quickly as points
        // gain more edges.
        for (int i = 0; i < points.Count; i++)
        {
            Vector3D2 point = points[i];
            System.Collections.Generic.List<int> usedEdges = new System.Collections.Generic.List<int>();
            System.Collections.Generic.List<Vector3D2> visitedPoints = new System.Collections.Generic.List<Vector3D2>() { point };
            SearchCycles(point, point, new System.Collections.Generic.List<int>(), usedEdges, visitedPoints, cycles);
        }

        // A cycle is dropped when some strictly longer cycle contains all of its edges, compared
        // by geometry. For example, with two matching segments e0 and e1 between A and B, and a
        // path B-C-A made of e2 and e3, the loop [e0, e1] is dropped because [e0, e2, e3] contains
        // both e0 and e1.
        System.Collections.Generic.List<System.Collections.Generic.List<TablePair>> result = new System.Collections.Generic.List<System.Collections.Generic.List<TablePair>>();
        for (int i = 0; i < cycles.Count; i++)
        {
            System.Collections.Generic.List<int> cycle = cycles[i];
            bool contained = false;
            for (int k = 0; k < cycles.Count; k++)
            {
                if (i == k)
                    continue;
                System.Collections.Generic.List<int> other = cycles[k];
                // Only strictly longer cycles are checked, so cycles of equal length never remove
                // each other; ContainsCycle has already merged matching loops of equal length.
                if (other.Count > cycle.Count)
                {
                    bool allFound = true;
                    PointPairComparer comparer = new PointPairComparer(1e-06);
                    for (int m = 0; m < cycle.Count; m++)
                    {
                        bool found = false;
                        for (int n = 0; n < other.Count; n++)
                        {
                            if (comparer.Equals(edges[cycle[m]], edges[other[n]]))
                            {
                                found = true;
                                break;
                            }
                        }
                        if (!found)
                        {
                            allFound = false;
                            break;
                        }
                    }
                    if (allFound)
                    {
                        contained = true;
                        break;
                    }
                }
            }
            if (!contained)
            {
                // Indexes are turned back into segments in the order they were walked.
                System.Collections.Generic.List<TablePair> loop = new System.Collections.Generic.List<TablePair>();
                for (int m = 0; m < cycle.Count; m++)
                    loop.Add(edges[cycle[m]]);
                result.Add(loop);
            }
        }
        return result;
    }
}
