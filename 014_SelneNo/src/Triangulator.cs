/*
 * Turns symbol paths into polylines and holds geometry for triangulating and merging contours.
 * ConvertShapes skips null or empty scopes, copies each stop set into a Contour, closes it when
 * required and wraps its points with the scope in a PaletteHolder. The helpers cut polygons into
 * triangles by smallest interior angle, group contours with overlapping bounding boxes, and splice
 * a group into one contour along its closest vertex pairs, which CandidateEdge records.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using SelneNo;

[Label]
internal sealed class Triangulator
{
    /// <summary>
    /// Smallest positive normal double; AreEpsilonEqual uses it as the cut-off for values too small
    /// to compare relatively.
    /// </summary>
    private const double MinNormal = 2.2250738585072014E-308;

    public Triangulator()
    {

    }

    public PaletteHolder[] ConvertShapes(SymbolScope[] paths)
    {
        List<PaletteHolder> gPolylines = new List<PaletteHolder>();
        foreach (SymbolScope path in paths)
        {
            // Scopes that are null, lack a first entry, or whose first entry's path has no
            // elements produce no polylines.
            if (path == null) continue;
            if (path.GetScope().GetFirst() == null) continue;
            if (path.GetScope().GetFirst().GetPath().GetCount() == 0) continue;

            foreach (ColorStopSet path_chunk in path.GetSymbols())
            {
                Contour path_splitter = new Contour(path_chunk);
                FlattenClip(path_splitter, path);
                gPolylines.Add(CreatePolyline(path_splitter, path.GetScope()));
            }
        }
        return gPolylines.ToArray();
    }

    private void FlattenClip(Contour path_splitter, SymbolScope path)
    {
        //Repeat the first point to create a closed polygon if not closed already
        // | or there is a clip path too
        if (path_splitter.IsClosed() == true || path.GetScope().GetSecond() != null)
        {
            // Only appends when first and last points differ by Point3D.Equals. Example: A,B,C
            // becomes A,B,C,A, while A,B,C,A stays as is.
            if (path_splitter.IsClosedRing() == false)
                path_splitter.GetPoints().Add(path_splitter.GetPoints()[0]);
        }
    }

    private PaletteHolder CreatePolyline(Contour path, ObjectPair gstate)
    {
        PaletteHolder pPolyline = new PaletteHolder();
        pPolyline.SetPalette(path.GetPoints().ToArray());
        pPolyline.SetTarget(gstate);
        return pPolyline;
    }

    /// <summary>
    /// Cuts a polygon of at least three points into triangles by repeatedly removing the vertex
    /// with the smallest interior angle, kept in each point's Z. The contour is consumed down to
    /// two points, and each triangle is (left neighbour, vertex, right neighbour) at the moment of
    /// the cut.
    /// </summary>
    private List<Point3D[]> FindPolyParts(Contour path)
    {
        double value = 0;
        int ind_min;
        int left, right;
        double leftAngle = 0;
        double rightAngle = 0;
        bool flipAngle = false;
        double angleSum = 0;
        List<Point3D[]> ls = new List<Point3D[]>();

        //Sum all the angles of the points, while computing
        for (int i = 0; i < path.GetPoints().Count; i++)
        {
            double angle = FindInteriorAngle(path.GetPoints(), i, flipAngle);

            angleSum += angle;
            path.GetPoints()[i].SetZ(angle);
        }

        //Check if all the angles sum to 180 * (n - 2), otherwise flip them
        double theMaybe = 180 * (path.GetPoints().Count - 2);

        // A simple polygon's angles sum to 180*(n-2); a miss means the other winding, so every
        // angle becomes 360 minus itself and flipAngle flips later calls too. Example: square
        // (0,0),(1,0),(1,1),(0,1) first gives 270 per corner, 1080 against 360, so each becomes
        // 90.
        if (!AreEpsilonEqual(angleSum, theMaybe, 1E-05))
        {
            angleSum = 0;
            foreach (Point3D pF in path.GetPoints())
            {
                pF.SetZ(360 - pF.GetZ());
                angleSum += pF.GetZ();
                flipAngle = true;
            }
        }

        do
        {
            value = Double.MaxValue;
            ind_min = -1;
            //Find the minimum interAngle available
            for (int i = 0; i < path.GetPoints().Count; i++)
            {
                if (path.GetPoints()[i].GetZ() < value)
                {
                    value = path.GetPoints()[i].GetZ();
                    ind_min = i;
                }
            }

            //Compute the indices of the neighbours
            left = GetLeftIndex(ind_min, path.GetPoints().Count);
            right = GetRightIndex(ind_min, path.GetPoints().Count);

            ls.Add(new Point3D[] { path.GetPoints()[left], path.GetPoints()[ind_min], path.GetPoints()[right] });

            //Remove already computed points from sum
            angleSum -= path.GetPoints()[ind_min].GetZ();

            //Remove the center point from the list
            path.GetPoints().RemoveAt(ind_min);

            //Recompute the indices again
            left = GetLeftIndex(ind_min, path.GetPoints().Count);
            // The old right neighbour has moved into slot ind_min, so left is the old left
            // neighbour and right = left+1 the old right one. Example: removing index 2 of 5 gives
            // left 1, right 2; removing index 0 gives left 3, right 0.
            right = GetRightIndex(left, path.GetPoints().Count);

            //Find new interAngles for the adjacent pnts
            leftAngle = FindInteriorAngle(path.GetPoints(), left, flipAngle);
            rightAngle = FindInteriorAngle(path.GetPoints(), right, flipAngle);

            //Apply flip if angles are reversed
            theMaybe = 180 * (path.GetPoints().Count - 2);
            // angleSum tracks the sum of stored Z values: the neighbours' old angles are swapped
            // for the recomputed ones and the total is checked against 180*(n-2) for the smaller
            // polygon.
            angleSum = angleSum - path.GetPoints()[left].GetZ() - path.GetPoints()[right].GetZ() + leftAngle + rightAngle;
            // A miss takes both new neighbour angles from the other side, 360 minus each, and
            // updates the sum to match.
            if (!AreEpsilonEqual(angleSum, theMaybe, 1E-05))
            {
                angleSum = angleSum - leftAngle - rightAngle;
                leftAngle = 360 - leftAngle;
                rightAngle = 360 - rightAngle;
                angleSum = angleSum + leftAngle + rightAngle;
            }

            //Replace the angles
            path.GetPoints()[left].SetZ(leftAngle);
            path.GetPoints()[right].SetZ(rightAngle);

        } while (path.GetPoints().Count > 2);

        // An n-point input yields n-2 triangles, since each pass removes one point and the loop
        // stops at two.
        return ls;
    }

    /// <summary>
    /// Relative comparison: the difference divided by |a|+|b| must be below epsilon. Example with
    /// 1E-05: 1080 against 360 gives 720/1440 = 0.5, unequal; 360.000001 against 360 gives about
    /// 1.4E-09, equal.
    /// </summary>
    private static bool AreEpsilonEqual(double a, double b, double epsilon)
    {
        // shortcut
        if (a == b)
            return true;

        double absA = Math.Abs(a);
        double absB = Math.Abs(b);
        double diff = Math.Abs(a - b);

        // Against zero or near-subnormal values a ratio is meaningless, so the absolute difference
        // must be under epsilon times MinNormal, far below any normal double.
        if (a == 0 || b == 0 || (absA + absB) < MinNormal)
        {
            return diff < (epsilon * MinNormal);
        }
        else
        {
            return diff / (Math.Min((absA + absB), Double.MaxValue)) < epsilon;
        }
    }

    /// <summary>
    /// The test holds only when both corner comparisons pass, that is when the two bounding boxes
    /// overlap.
    /// </summary>
    private bool IsContained(Contour lContext, Contour rContext)
    {
        // Example: boxes [0,2]x[0,2] and [1,3]x[1,3] pass; [0,1]x[0,1] and [2,3]x[0,1] fail since
        // 2 exceeds 1. Touching edges count because the tests use <= and >=.
        if ((rContext.GetMinPoint().GetX() <= lContext.GetMaxPoint().GetX() && rContext.GetMinPoint().GetY() <= lContext.GetMaxPoint().GetY()) &&
            (rContext.GetMaxPoint().GetX() >= lContext.GetMinPoint().GetX() && rContext.GetMaxPoint().GetY() >= lContext.GetMinPoint().GetY()))
            return true;
        else
            return false;
    }

    /// <summary>
    /// Partitions marked, unvisited contours into transitively joined groups of overlapping boxes;
    /// groupIndex is a contour's slot in subLists and must start at -1. Example: if A overlaps C
    /// and B overlaps C, A's pass makes group 0 {A, C} and B's pass adds B.
    /// </summary>
    private void CreateSubLists(List<List<Contour>> subLists, Contour[] areaCtx)
    {
        for (int i = 0; i < areaCtx.Length; i++)
        {
            Contour lContext = areaCtx[i];
            if (lContext.IsMarked() == true && lContext.IsVisited() == false)
            {
                for (int j = i + 1; j < areaCtx.Length; j++)
                {
                    Contour rContext = areaCtx[j];
                    if (rContext.IsMarked() == true && rContext.IsVisited() == false)
                    {
                        if (IsContained(lContext, rContext))
                        {
                            //Got a contained area, number them
                            //Start building the sub list
                            if (lContext.GetGroupIndex() == -1 && rContext.GetGroupIndex() == -1)
                            {
                                List<Contour> subCtx = new List<Contour>();
                                subCtx.Add(lContext);
                                subCtx.Add(rContext);
                                subLists.Add(subCtx);
                                rContext.SetGroupIndex(subLists.Count - 1);
                                lContext.SetGroupIndex(subLists.Count - 1);
                            }
                            else if (lContext.GetGroupIndex() != -1 && rContext.GetGroupIndex() != -1)
                            {
                                List<Contour> subDst = subLists[lContext.GetGroupIndex()];
                                List<Contour> subSrc = subLists[rContext.GetGroupIndex()];
                                if (subDst == subSrc) continue;

                                subDst.AddRange(subSrc);
                                foreach (Contour pSplit in subSrc)
                                    pSplit.SetGroupIndex(lContext.GetGroupIndex());
                                // Emptied, not removed, so the group indices held by other
                                // contours still point at the right slots.
                                subSrc.Clear();
                            }
                            else
                            {
                                Contour dst = lContext.GetGroupIndex() != -1 ? lContext : rContext;
                                Contour src = lContext.GetGroupIndex() == -1 ? lContext : rContext;
                                subLists[dst.GetGroupIndex()].Add(src);
                                src.SetGroupIndex(dst.GetGroupIndex());
                            }
                        }
                    }
                }

                //Make a list with itself, -1 means unprocessed
                if (lContext.GetGroupIndex() == -1)
                {
                    // A contour still ungrouped after its scan gets a one-element group; this is
                    // the only place that marks a contour visited.
                    List<Contour> ctxPaths = new List<Contour>();
                    ctxPaths.Add(lContext);
                    subLists.Add(ctxPaths);
                    lContext.SetGroupIndex(subLists.Count - 1);
                    lContext.SetVisited(true);
                }
            }

        }

    }

    /// <summary>
    /// Builds one edge per pair of contours, holding the closest vertex pair and its Euclidean
    /// distance found by checking every point pair. Both contours' links arrays share that edge,
    /// indexed by the other contour's position, so g contours give g(g-1)/2 edges.
    /// </summary>
    private List<CandidateEdge> ComputeCandidateEdges(List<Contour> group)
    {
        List<CandidateEdge> edges = new List<CandidateEdge>();
        for (int i = 0; i < group.Count; i++)
        {
            Contour lContour = group[i];
            if (lContour.GetLinks() == null)
                lContour.SetLinks(new CandidateEdge[group.Count]);

            for (int j = i + 1; j < group.Count; j++)
            {
                Contour rContour = group[j];
                if (rContour.GetLinks() == null)
                    rContour.SetLinks(new CandidateEdge[group.Count]);

                //Find the closest pair of points between both contours
                double minDist = Double.MaxValue;
                int lIndex = -1;
                int rIndex = -1;
                for (int p = 0; p < lContour.GetPoints().Count; p++)
                {
                    Point3D lPoint = lContour.GetPoints()[p];
                    for (int q = 0; q < rContour.GetPoints().Count; q++)
                    {
                        Point3D rPoint = rContour.GetPoints()[q];
                        double dist = Math.Sqrt(Math.Pow(rPoint.GetX() - lPoint.GetX(), 2) + Math.Pow(rPoint.GetY() - lPoint.GetY(), 2));
                        // Strict <, so ties keep the first pair; if either contour has no points
                        // the indices stay -1 and the distance MaxValue.
                        if (dist < minDist)
                        {
                            lIndex = p;
                            rIndex = q;
                            minDist = dist;
                        }
                    }
                }

                CandidateEdge edge = new CandidateEdge(minDist, i, lIndex, j, rIndex);
                rContour.GetLinks()[i] = edge;
                lContour.GetLinks()[j] = edge;
                edges.Add(edge);
            }
        }
        return edges;
    }

    /// <summary>
    /// Maps a pre-merge vertex index into the merged target list. MergeContours inserts
    /// sourceCount+2 points after targetVertex, shifting later target indices by that much; a
    /// source index lands at its offset from sourceVertex. Example with targetVertex 3,
    /// sourceVertex 2, sourceCount 5: target 7 gives 14; source 2 gives 4, source 0 gives 7.
    /// </summary>
    private int RemapIndex(int index, bool fromTarget, int targetVertex, int sourceVertex, int sourceCount)
    {
        if (fromTarget)
        {
            if (index <= targetVertex)
                return index;
            return index + sourceCount + 2;
        }

        if (index >= sourceVertex)
            return index - sourceVertex + targetVertex + 1;
        return targetVertex + 1 + sourceCount - sourceVertex + index;
    }

    /// <summary>
    /// Refreshes one edge after the previous merge, returning true when it should be dropped;
    /// before any merge the indices are negative and edges stay as they are. An edge from the
    /// target to a third contour keeps the shorter of itself, remapped, and the absorbed source's
    /// edge to that contour.
    /// </summary>
    private bool UpdateEdge(CandidateEdge edge, int targetPoly, int sourcePoly, int targetVertex, int sourceVertex, int sourceCount, CandidateEdge[] sourceLinks)
    {
        if (sourcePoly >= 0 && targetPoly >= 0)
        {
            //Edges to the merged contour are obsolete
            if (edge.GetPolyA() == sourcePoly || edge.GetPolyB() == sourcePoly)
                return true;

            if (edge.GetPolyA() == targetPoly || edge.GetPolyB() == targetPoly)
            {
                int other = edge.GetPolyA() == targetPoly ? edge.GetPolyB() : edge.GetPolyA();
                // The absorbed contour's edge to the same third contour, found in its links array
                // by that contour's index.
                CandidateEdge sourceEdge = sourceLinks[other];
                if (sourceEdge.GetDistance() < edge.GetDistance())
                {
                    edge.SetDistance(sourceEdge.GetDistance());
                    int otherVertex = sourceEdge.GetPolyA() == other ? sourceEdge.GetVertexA() : sourceEdge.GetVertexB();
                    int movedVertex;
                    int srcVertex = sourceEdge.GetPolyA() == sourcePoly ? sourceEdge.GetVertexA() : sourceEdge.GetVertexB();
                    movedVertex = RemapIndex(srcVertex, false, targetVertex, sourceVertex, sourceCount);
                    if (edge.GetPolyA() == targetPoly)
                    {
                        edge.SetVertexA(movedVertex);
                        edge.SetVertexB(otherVertex);
                    }

                    if (edge.GetPolyB() == targetPoly)
                    {
                        edge.SetVertexA(otherVertex);
                        edge.SetVertexB(movedVertex);
                    }
                }
                else
                {
                    if (edge.GetPolyA() == targetPoly)
                        edge.SetVertexA(RemapIndex(edge.GetVertexA(), true, targetVertex, sourceVertex, sourceCount));

                    if (edge.GetPolyB() == targetPoly)
                        edge.SetVertexB(RemapIndex(edge.GetVertexB(), true, targetVertex, sourceVertex, sourceCount));
                }
            }
        }

        return false;
    }

    /// <summary>
    /// Updates every edge, removing obsolete ones in place, and returns the shortest left; at least
    /// one must remain. The i-- keeps the scan on the element shifted into the freed slot.
    /// </summary>
    private CandidateEdge FindShortestEdge(List<CandidateEdge> edges, int targetPoly, int sourcePoly, int targetVertex, int sourceVertex, int sourceCount, CandidateEdge[] sourceLinks)
    {
        int index = -1;
        double minDist = Double.MaxValue;
        for (int i = 0; i < edges.Count; i++)
        {
            CandidateEdge edge = edges[i];
            if (UpdateEdge(edge, targetPoly, sourcePoly, targetVertex, sourceVertex, sourceCount, sourceLinks))
            {
                edges.RemoveAt(i);
                i--;
            }
            else if (edge.GetDistance() < minDist)
            {
                minDist = edge.GetDistance();
                index = i;
            }
        }
        return edges[index];
    }

    /// <summary>
    /// After the target vertex, inserts the source rotated to start at its bridge vertex, that
    /// vertex again, then a copy of the target vertex, so the path runs out, around the source and
    /// back. Example: t0..t3 with vertex 1 and s0..s2 with vertex 1 give
    /// t0,t1,s1,s2,s0,s1,t1,t2,t3.
    /// </summary>
    private void MergeContours(List<Contour> group, CandidateEdge edge, out int targetPoly, out int targetVertex, out int sourcePoly, out int sourceVertex, out int sourceCount)
    {
        targetPoly = edge.GetPolyA();
        targetVertex = edge.GetVertexA();
        sourcePoly = edge.GetPolyB();
        sourceVertex = edge.GetVertexB();
        sourceCount = group[edge.GetPolyB()].GetPoints().Count;

        Contour target = group[edge.GetPolyA()];
        Contour source = group[edge.GetPolyB()];

        //Rotate the source so it starts at the bridge vertex and close it
        List<Point3D> bridge = new List<Point3D>();
        bridge.AddRange(source.GetPoints().GetRange(sourceVertex, sourceCount - sourceVertex));
        bridge.AddRange(source.GetPoints().GetRange(0, sourceVertex));
        bridge.Add(bridge[0]);

        // The copy goes in first and InsertRange then places the bridge before it, so the copy
        // ends up after the source loop.
        target.GetPoints().Insert(targetVertex + 1, target.GetPoints()[targetVertex]);
        target.GetPoints().InsertRange(targetVertex + 1, bridge);
    }

    /// <summary>
    /// Collapses a group in count-1 merges along the currently shortest edge, passing each merge's
    /// indices and the absorbed contour's links to the next search so edges can be remapped.
    /// </summary>
    private Contour MergeGroup(List<Contour> group, List<CandidateEdge> edges)
    {
        int remaining = group.Count;
        int targetPoly = -1;
        int sourcePoly = -1;
        CandidateEdge[] sourceLinks;
        int sourceVertex = -1;
        int targetVertex = -1;
        int sourceCount = -1;
        sourceLinks = null;

        while (remaining > 1)
        {
            CandidateEdge edge = FindShortestEdge(edges, targetPoly, sourcePoly, targetVertex, sourceVertex, sourceCount, sourceLinks);
            MergeContours(group, edge, out targetPoly, out targetVertex, out sourcePoly, out sourceVertex, out sourceCount);
            remaining--;
            sourceLinks = group[sourcePoly].GetLinks();
        }

        return group[targetPoly];
    }

    /// <summary>
    /// Shoelace formula gives the area; only exactly zero counts, so collinear (0,0),(1,1),(2,2) is
    /// degenerate, as is any array not of three points.
    /// </summary>
    private bool IsDegenerate(Point3D[] triangle)
    {
        if (triangle.Length != 3)
            return true;

        double area = Math.Abs((triangle[0].GetX() * (triangle[1].GetY() - triangle[2].GetY()) +
                                triangle[1].GetX() * (triangle[2].GetY() - triangle[0].GetY()) +
                                triangle[2].GetX() * (triangle[0].GetY() - triangle[1].GetY())) / 2);
        if (area == 0)
            return true;

        return false;
    }

    /// <summary>
    /// Wraps the end back to 0. Example: ind 4, count 5 gives 0.
    /// </summary>
    private int GetRightIndex(int ind, int count)
    {
        int r = ind + 1;
        return r >= count ? r - count : r;
    }

    /// <summary>
    /// Wraps below 0 to the end. Example: ind 0, count 5 gives 4; ind equal to count gives count-1.
    /// </summary>
    private int GetLeftIndex(int ind, int count)
    {
        int l = ind - 1;
        return l < 0 ? count + l : l;
    }

    /// <summary>
    /// Turn angle in degrees, 0 to 360, from the headings into and out of the vertex; Atan2 gets
    /// (x, y), so headings run from +Y toward +X. Example: left (0,0), vertex (1,0), right (1,1):
    /// thetaX 90, then 180 - 0 - 90 + 180 = 270, or 90 with flip.
    /// </summary>
    private double FindInteriorAngle(List<Point3D> points, int index, bool flip)
    {
        int left = GetLeftIndex(index, points.Count);
        int right = GetRightIndex(index, points.Count);

        Point3D toCentre = new Point3D(points[index].GetX() - points[left].GetX(), points[index].GetY() - points[left].GetY());
        Point3D toRight = new Point3D(points[right].GetX() - points[index].GetX(), points[right].GetY() - points[index].GetY());

        double thetaX = 180 - Math.Atan2(toCentre.GetX(), toCentre.GetY()) * 180 / Math.PI;
        double theta = 180 - Math.Atan2(toRight.GetX(), toRight.GetY()) * 180 / Math.PI - thetaX + 180;
        if (theta > 360)
            theta -= 360;
        else if (theta < 0)
            theta += 360;

        if (flip)
            theta = 360 - theta;

        return theta;
    }

    /// <summary>
    /// Crossing of segments p1-p2 and p3-p4; null when parallel or outside either segment's open
    /// interior, so endpoint contact gives null. Example: (0,0)-(2,2) and (0,2)-(2,0) give t = u =
    /// 0.5, so (1,1).
    /// </summary>
    private Point3D FindIntersection(Point3D p1, Point3D p2, Point3D p3, Point3D p4)
    {
        Point3D result = null;
        double denom = (p1.GetX() - p2.GetX()) * (p3.GetY() - p4.GetY()) - (p1.GetY() - p2.GetY()) * (p3.GetX() - p4.GetX());
        if (denom == 0)
            return null;

        double tNum = (p1.GetX() - p3.GetX()) * (p3.GetY() - p4.GetY()) - (p1.GetY() - p3.GetY()) * (p3.GetX() - p4.GetX());
        double u = -((p1.GetX() - p2.GetX()) * (p1.GetY() - p3.GetY()) - (p1.GetY() - p2.GetY()) * (p1.GetX() - p3.GetX())) / denom;
        double t = tNum / denom;

        if (u > 0 && u < 1 && t > 0 && t < 1)
            result = new Point3D(p1.GetX() + t * (p2.GetX() - p1.GetX()), p1.GetY() + t * (p2.GetY() - p1.GetY()));

        return result;
    }

    /// <summary>
    /// Working copy of one path: its points, closed flag, lazily computed box, and the per-contour
    /// state used by grouping and merging.
    /// </summary>
    internal sealed class Contour
    {
        private bool isClosed;
        /// <summary>
        /// Set once ComputeBounds runs; the cached box is not refreshed if the point list changes
        /// afterward.
        /// </summary>
        private bool hasBounds;
        private Point3D minPoint;
        private Point3D maxPoint;
        private List<Point3D> points;
        private bool isMarked;
        private bool isVisited;
        private CandidateEdge[] links;
        private int groupIndex = -1;

        public Contour(ColorStopSet stops)
        {
            isClosed = stops.GetIsReversed();
            SetPoints(new List<Point3D>(stops.GetStops()));
        }

        public List<Point3D> GetPoints()
        {
            return points;
        }

        public void SetPoints(List<Point3D> value)
        {
            points = value;
        }

        public bool IsMarked()
        {
            return isMarked;
        }

        public void SetMarked(bool value)
        {
            isMarked = value;
        }

        public bool IsVisited()
        {
            return isVisited;
        }

        public void SetVisited(bool value)
        {
            isVisited = value;
        }

        public CandidateEdge[] GetLinks()
        {
            return links;
        }

        public void SetLinks(CandidateEdge[] value)
        {
            links = value;
        }

        public bool IsClosed()
        {
            return isClosed;
        }

        public Point3D GetMinPoint()
        {
            if (!hasBounds)
                ComputeBounds();
            return minPoint;
        }

        public Point3D GetMaxPoint()
        {
            if (!hasBounds)
                ComputeBounds();
            return maxPoint;
        }

        public int GetGroupIndex()
        {
            return groupIndex;
        }

        public void SetGroupIndex(int value)
        {
            groupIndex = value;
        }

        public bool IsClosedRing()
        {
            // Fewer than two points counts as closed, so FlattenClip adds nothing to such
            // contours.
            if (GetPoints().Count < 2)
                return true;

            return GetPoints()[0].Equals(GetPoints()[GetPoints().Count - 1]);
        }

        private void ComputeBounds()
        {
            if (GetPoints().Count > 0)
            {
                double minX = GetPoints()[0].GetX();
                double minY = GetPoints()[0].GetY();
                double maxX = GetPoints()[0].GetX();
                double maxY = GetPoints()[0].GetY();
                for (int i = 1; i < GetPoints().Count; i++)
                {
                    if (GetPoints()[i].GetX() < minX)
                        minX = GetPoints()[i].GetX();
                    if (GetPoints()[i].GetX() > maxX)
                        maxX = GetPoints()[i].GetX();
                    if (GetPoints()[i].GetY() < minY)
                        minY = GetPoints()[i].GetY();
                    if (GetPoints()[i].GetY() > maxY)
                        maxY = GetPoints()[i].GetY();
                }

                minPoint = new Point3D(minX, minY);
                maxPoint = new Point3D(maxX, maxY);
            }
            else
            {
                minPoint = new Point3D();
                maxPoint = new Point3D();
            }

            hasBounds = true;
        }
    }

    /// <summary>
    /// Bridge between two contours of a group: poly fields index the group list, vertex fields
    /// index points within each. One instance is shared by both contours' links and the edge list,
    /// so UpdateEdge's changes show through all of them.
    /// </summary>
    internal sealed class CandidateEdge
    {
        private double distance;
        private int polyA;
        private int vertexA;
        private int polyB;
        private int vertexB;

        public CandidateEdge(double distance, int polyA, int vertexA, int polyB, int vertexB)
        {
            SetDistance(distance);
            SetPolyA(polyA);
            SetVertexA(vertexA);
            SetPolyB(polyB);
            SetVertexB(vertexB);
        }

        public double GetDistance()
        {
            return distance;
        }

        public void SetDistance(double value)
        {
            distance = value;
        }

        public int GetPolyA()
        {
            return polyA;
        }

        public void SetPolyA(int value)
        {
            polyA = value;
        }

        public int GetVertexA()
        {
            return vertexA;
        }

        public void SetVertexA(int value)
        {
            vertexA = value;
        }

        public int GetPolyB()
        {
            return polyB;
        }

        public void SetPolyB(int value)
        {
            polyB = value;
        }

        public int GetVertexB()
        {
            return vertexB;
        }

        public void SetVertexB(int value)
        {
            vertexB = value;
        }
    }
}
