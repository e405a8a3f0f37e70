/*
 * Turns shape data into document items. Every glyph run of a visible shape becomes an annotation
 * when its EdgeWrapper exposes an image fragment through bunl(). Otherwise it becomes a polyline
 * exporter holding the run's vertices and the shape's style set, and ids are assigned in order.
 * Alongside sit in-place helpers on EdgeWrapper vertex lists: angle-sum ear-clipping triangulation
 * that stores each vertex's angle in Z, overlap grouping, nearest-vertex links between contours,
 * and a merge loop that splices contours along their shortest links while keeping the remaining
 * links' point indices current.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;

/// <summary>
/// Converts shape data into polylines and image annotations.
/// </summary>
[LabelAttribute]
internal sealed class PolylineConverter
{
    /// <summary>
    /// Degrees per radian, applied to Math.Atan2 results in GetTurnAngle.
    /// </summary>
    private const double RadiansToDegrees = 57.29577951308232;

    /// <summary>
    /// Smallest positive normal double; below it, NearlyEqual compares absolutely instead of
    /// relatively.
    /// </summary>
    private const double MinNormal = 2.2250738585072014E-308;

    /// <summary>
    /// Converts the shapes into document items.
    /// </summary>
    /// <param name="shapes">The shapes.</param>
    /// <returns>The converted items.</returns>
    public IDocumentSettings[] ConvertPolylines(ShapeDataPair[] shapes)
    {
        List<IDocumentSettings> result = new List<IDocumentSettings>();
        // Ids start at 1, and each item advances the counter by its own GetVersion value. Items
        // reporting 1, 3 and 1 get ids 1, 2 and 5.
        int id = 1;
        foreach (ShapeDataPair shape in shapes)
        {
            // A shape is kept when it is non-null and either has no style set or has a first style
            // whose xmd color has nonzero alpha, or a second style whose avlh color does. A style
            // set whose present colors are all fully transparent, or that has neither part, is
            // skipped.
            if (shape != null && (shape.GetStyleSet() == null || (shape.GetStyleSet().GetFirst() != null && shape.GetStyleSet().GetFirst().xmd().GetAlpha() != 0) ||
                (shape.GetStyleSet().GetSecond() != null && shape.GetStyleSet().GetSecond().avlh().GetAlpha() != 0)))
            {
                foreach (GlyphRun run in shape.GetShapes())
                {
                    EdgeWrapper path = new EdgeWrapper(run);
                    RecordHandlerBase2 item;
                    if (path.bunl() != null)
                    {
                        item = GetImageFragmentFromSubpath(path);
                    }
                    else
                    {
                        // Closing runs before GetPathFromSubpath copies the vertices, so any
                        // appended point ends up in the exporter's array.
                        CheckOutline(path, shape);
                        item = GetPathFromSubpath(path, shape.GetStyleSet());
                    }
                    item.SetPageCount(id);
                    id += item.GetVersion();
                    result.Add((IDocumentSettings)item);
                }
            }
        }
        return result.ToArray();
    }

    /// <summary>
    /// Appends the first vertex again when bung() is true or the shape's second style has an avlh
    /// color other than 0x00FFFFFF. This is skipped when bunp() is already true. The vertex list
    /// must hold at least one point here.
    /// </summary>
    private void CheckOutline(EdgeWrapper path, ShapeDataPair shape)
    {
        ArgbColor transparentWhite = ArgbColor.Color00FFFFFF;
        if (path.bung() || shape.GetStyleSet() != null && shape.GetStyleSet().GetSecond() != null && shape.GetStyleSet().GetSecond().avlh() != transparentWhite)
        {
            if (!path.bunp())
            {
                path.bumy().Add(path.bumy()[0]);
            }
        }
    }

    /// <summary>
    /// Fills the annotation from the fragment. The position comes from akwu's csnb applied to dprf.
    /// The key has one string-table substring swapped for another. The caption keeps only the
    /// file-name part via Path.GetFileName. SetTop receives Atan2(dqob, dqnz) of akwu passed
    /// through AngleMath.cwhn.
    /// </summary>
    private RecordHandlerBase2 GetImageFragmentFromSubpath(EdgeWrapper path)
    {
        Point3D position = GetPoint(path.bunl().akwu().csnb(path.bunl().dprf()));
        ShapeAnnotation result = new ShapeAnnotation();
        result.SetText(path.bunl().qni());
        result.SetPosition(position);
        result.SetLeft(path.bunn());
        result.SetColor(path.bunl().dpqw());
        result.SetKey(path.bunl().dpqv().akeh().Replace(StringTable.GetString(1522931482), StringTable.GetString(1522678372)));
        result.SetCaption(Path.GetFileName(path.bunl().dpqv().akeb().coof()));
        result.SetTop(AngleMath.cwhn(Math.Atan2(path.bunl().akwu().dqob, path.bunl().akwu().dqnz)));
        return result;
    }

    /// <summary>
    /// ToArray gives the exporter its own array, so later changes to the vertex list do not reach
    /// it; the Point3D objects themselves are shared.
    /// </summary>
    private PolylineExporter GetPathFromSubpath(EdgeWrapper path, ContextPair2 styleSet)
    {
        PolylineExporter result = new PolylineExporter();
        result.SetVertices(path.bumy().ToArray());
        result.SetOwner(styleSet);
        return result;
    }

    /// <summary>
    /// Gets the point.
    /// </summary>
    /// <param name="point">The source point.</param>
    /// <returns>The converted point.</returns>
    private Point3D GetPoint(PointF point)
    {
        return new Point3D(point.X, point.Y);
    }

    /// <summary>
    /// Ear-clips a polygon by repeatedly cutting off the vertex with the smallest stored angle. It
    /// consumes the contour's own point list until two points remain and overwrites every point's Z
    /// with its current angle. With n ≥ 3 points it returns n − 2 triangles.
    /// </summary>
    private List<Point3D[]> Triangulate(EdgeWrapper contour)
    {
        bool inverted = false;
        double angleSum = 0d;
        List<Point3D[]> triangles = new List<Point3D[]>();
        List<Point3D> points = contour.bumy();
        for (int i = 0; i < points.Count; i++)
        {
            double angle = GetTurnAngle(points, i, inverted);
            angleSum += angle;
            points[i].SetZ(angle);
        }
        // Interior angles of an n-vertex polygon total 180·(n−2), so a mismatch means the contour
        // runs the other way. For a counter-clockwise unit square, GetTurnAngle gives 270 at each
        // corner, a sum of 1080 against the expected 360. Each angle then becomes 90, and inverted
        // makes later angles flip the same way.
        double expectedSum = 180d * (points.Count - 2);
        if (!NearlyEqual(angleSum, expectedSum, 1e-05))
        {
            angleSum = 0d;
            foreach (Point3D point in points)
            {
                point.SetZ(360d - point.GetZ());
                angleSum += point.GetZ();
                inverted = true;
            }
        }
        do
        {
            // On equal angles, the first such index wins.
            double minAngle = double.MaxValue;
            int earIndex = -1;
            for (int i = 0; i < points.Count; i++)
            {
                if (points[i].GetZ() < minAngle)
                {
                    minAngle = points[i].GetZ();
                    earIndex = i;
                }
            }
            int previous = PreviousIndex(earIndex, points.Count);
            int next = NextIndex(earIndex, points.Count);
            triangles.Add(new Point3D[] { points[previous], points[earIndex], points[next] });
            angleSum -= points[earIndex].GetZ();
            points.RemoveAt(earIndex);
            // After RemoveAt, the old neighbours sit at earIndex − 1 and earIndex (with
            // wrap-around). That is why next is derived from the new previous instead of being
            // reused.
            previous = PreviousIndex(earIndex, points.Count);
            next = NextIndex(previous, points.Count);
            double previousAngle = GetTurnAngle(points, previous, inverted);
            double nextAngle = GetTurnAngle(points, next, inverted);
            expectedSum = 180d * (points.Count - 2);
            // Swaps the two neighbours' old Z values in the running sum for their freshly computed
            // angles, keeping angleSum equal to the total of the stored angles.
            angleSum = angleSum - points[previous].GetZ() - points[next].GetZ() + previousAngle + nextAngle;
            // If the total still misses 180·(n−2), both fresh angles are replaced by 360 minus
            // themselves before being stored.
            if (!NearlyEqual(angleSum, expectedSum, 1e-05))
            {
                angleSum = angleSum - previousAngle - nextAngle;
                previousAngle = 360d - previousAngle;
                nextAngle = 360d - nextAngle;
                angleSum = angleSum + previousAngle + nextAngle;
            }
            points[previous].SetZ(previousAngle);
            points[next].SetZ(nextAngle);
        }
        while (points.Count > 2);
        return triangles;
    }

    /// <summary>
    /// Compares the difference relative to the sum of magnitudes. Exact equality returns at once.
    /// When either value is zero, or both are tinier than MinNormal, the difference must fall under
    /// epsilon·MinNormal instead. Example: 360 against 360.001 gives 0.001 / 720.001 ≈ 1.4e-6,
    /// which is under 1e-5, so true.
    /// </summary>
    private static bool NearlyEqual(double a, double b, double epsilon)
    {
        double absA = Math.Abs(a);
        double absB = Math.Abs(b);
        double difference = Math.Abs(a - b);
        if (a == b)
        {
            return true;
        }
        if (a == 0d || b == 0d || absA + absB < MinNormal)
        {
            return difference < epsilon * MinNormal;
        }
        return difference / Math.Min(absA + absB, double.MaxValue) < epsilon;
    }

    /// <summary>
    /// True when second's bunh point is at most first's buni point in both X and Y, or second's
    /// buni is at least first's bunh in both; any other arrangement returns false.
    /// </summary>
    private bool Overlaps(EdgeWrapper first, EdgeWrapper second)
    {
        if (second.bunh().GetX() <= first.buni().GetX() && second.bunh().GetY() <= first.buni().GetY() ||
            second.buni().GetX() >= first.bunh().GetX() && second.buni().GetY() >= first.bunh().GetY())
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// Groups contours for which buna() is true and bunc() is false, using bunj() as the group
    /// index, with −1 meaning ungrouped; bunk sets it. For each overlapping pair, two ungrouped
    /// contours open a new group, two groups are merged into first's group, and a lone contour
    /// joins its partner's group. Example: if A overlaps C and B overlaps C, A and C form group 0
    /// and B is added to it. Contours that overlap nothing get a singleton group and bund(true).
    /// </summary>
    private void GroupContours(List<List<EdgeWrapper>> groups, EdgeWrapper[] contours)
    {
        for (int i = 0; i < contours.Length; i++)
        {
            EdgeWrapper first = contours[i];
            if (first.buna() && !first.bunc())
            {
                for (int j = i + 1; j < contours.Length; j++)
                {
                    EdgeWrapper second = contours[j];
                    if (second.buna() && !second.bunc() && Overlaps(first, second))
                    {
                        if (first.bunj() == -1 && second.bunj() == -1)
                        {
                            List<EdgeWrapper> group = new List<EdgeWrapper>();
                            group.Add(first);
                            group.Add(second);
                            groups.Add(group);
                            int groupIndex = groups.Count - 1;
                            second.bunk(groupIndex);
                            first.bunk(groupIndex);
                        }
                        else if (first.bunj() != -1 && second.bunj() != -1)
                        {
                            if (first.bunj() != second.bunj())
                            {
                                List<EdgeWrapper> target = groups[first.bunj()];
                                List<EdgeWrapper> source = groups[second.bunj()];
                                target.AddRange(source);
                                foreach (EdgeWrapper item in source)
                                {
                                    item.bunk(first.bunj());
                                }
                                // The emptied list stays in groups, so group indices already
                                // stored on other contours remain valid.
                                source.Clear();
                            }
                        }
                        else
                        {
                            EdgeWrapper grouped = first.bunj() != -1 ? first : second;
                            EdgeWrapper single = first.bunj() == -1 ? first : second;
                            groups[grouped.bunj()].Add(single);
                            single.bunk(grouped.bunj());
                        }
                    }
                }
                if (first.bunj() == -1)
                {
                    List<EdgeWrapper> group = new List<EdgeWrapper>();
                    group.Add(first);
                    groups.Add(group);
                    first.bunk(groups.Count - 1);
                    first.bund(true);
                }
            }
        }
    }

    /// <summary>
    /// Builds one link per contour pair (n·(n−1)/2 links) by checking every vertex pair for the
    /// smallest XY distance. A contour with no points leaves its point index at −1 and the distance
    /// at double.MaxValue. Link arrays sized to the contour count are created only where bune() is
    /// still null.
    /// </summary>
    private List<ThresholdSettings> GetLinks(List<EdgeWrapper> contours)
    {
        List<ThresholdSettings> links = new List<ThresholdSettings>();
        for (int first = 0; first < contours.Count; first++)
        {
            EdgeWrapper firstContour = contours[first];
            if (firstContour.bune() == null)
            {
                firstContour.bunf(new ThresholdSettings[contours.Count]);
            }
            for (int second = first + 1; second < contours.Count; second++)
            {
                EdgeWrapper secondContour = contours[second];
                if (secondContour.bune() == null)
                {
                    secondContour.bunf(new ThresholdSettings[contours.Count]);
                }
                double minDistance = double.MaxValue;
                int firstPoint = -1;
                int secondPoint = -1;
                for (int i = 0; i < firstContour.bumy().Count; i++)
                {
                    Point3D a = firstContour.bumy()[i];
                    for (int j = 0; j < secondContour.bumy().Count; j++)
                    {
                        Point3D b = secondContour.bumy()[j];
                        double distance = Math.Sqrt(Math.Pow(b.GetX() - a.GetX(), 2d) + Math.Pow(b.GetY() - a.GetY(), 2d));
                        if (distance < minDistance)
                        {
                            firstPoint = i;
                            secondPoint = j;
                            minDistance = distance;
                        }
                    }
                }
                // The same link object is stored in the returned list and in both contours' bune
                // arrays at each other's index, so updates made through one reference are seen
                // through all. This file uses GetRatio as the distance, GetIndex and GetLength as
                // the two contour indices, and GetOffset and GetLimit as their point indices.
                ThresholdSettings link = new ThresholdSettings(minDistance, first, firstPoint, second, secondPoint);
                secondContour.bune()[first] = link;
                firstContour.bune()[second] = link;
                links.Add(link);
            }
        }
        return links;
    }

    /// <summary>
    /// Shifts a point index from before the last merge to its place in the merged list. For the
    /// merged contour, indices up to insertPoint keep their value, and later ones move by
    /// insertedCount + 2, the number of entries MergeContour adds; with insertPoint 1 and
    /// insertedCount 3, index 2 becomes 7. For the removed contour, with insertPoint 1 and
    /// startPoint 2, index 3 gives 3 − 2 + 1 + 1 = 3 and index 0 gives 1 + 1 + 2 + 0 = 4.
    /// </summary>
    private int MapIndex(int index, bool isMerged, int insertPoint, int startPoint, int insertedCount)
    {
        if (isMerged)
        {
            if (index <= insertPoint)
            {
                return index;
            }
            return index + insertedCount + 2;
        }
        if (index >= startPoint)
        {
            return index - startPoint + insertPoint + 1;
        }
        return insertPoint + 1 + startPoint + index;
    }

    /// <summary>
    /// Updates one link after the previous merge of removedContour into mergedContour; on the first
    /// round both are −1 and nothing changes. Returns true for links that touch the removed
    /// contour, so the caller drops them. For a link touching the merged contour, a shorter link
    /// from the removed contour to the same other contour replaces its distance and endpoints, with
    /// the removed contour's point mapped into the merged list. Otherwise only the merged contour's
    /// own point index is remapped.
    /// </summary>
    private bool UpdateLink(ThresholdSettings link, int mergedContour, int removedContour, int insertPoint, int startPoint, int insertedCount, ThresholdSettings[] removedLinks)
    {
        if (removedContour >= 0 && mergedContour >= 0)
        {
            if (link.GetIndex() == removedContour || link.GetLength() == removedContour)
            {
                return true;
            }
            if (link.GetIndex() == mergedContour || link.GetLength() == mergedContour)
            {
                int other = link.GetIndex() == mergedContour ? link.GetLength() : link.GetIndex();
                ThresholdSettings removedLink = removedLinks[other];
                if (removedLink.GetRatio() < link.GetRatio())
                {
                    link.SetRatio(removedLink.GetRatio());
                    int otherPoint = removedLink.GetIndex() == other ? removedLink.GetOffset() : removedLink.GetLimit();
                    int removedPoint = removedLink.GetIndex() == removedContour ? removedLink.GetOffset() : removedLink.GetLimit();
                    int mappedPoint = MapIndex(removedPoint, false, insertPoint, startPoint, insertedCount);
                    if (link.GetIndex() == mergedContour)
                    {
                        link.SetOffset(mappedPoint);
                        link.SetLimit(otherPoint);
                    }
                    if (link.GetLength() == mergedContour)
                    {
                        link.SetOffset(otherPoint);
                        link.SetLimit(mappedPoint);
                    }
                }
                else
                {
                    if (link.GetIndex() == mergedContour)
                    {
                        link.SetOffset(MapIndex(link.GetOffset(), true, insertPoint, startPoint, insertedCount));
                    }
                    if (link.GetLength() == mergedContour)
                    {
                        link.SetLimit(MapIndex(link.GetLimit(), true, insertPoint, startPoint, insertedCount));
                    }
                }
            }
        }
        return false;
    }

    private ThresholdSettings FindShortestLink(List<ThresholdSettings> links, int mergedContour, int removedContour, int insertPoint, int startPoint, int insertedCount, ThresholdSettings[] removedLinks)
    {
        int shortestIndex = -1;
        double shortestDistance = double.MaxValue;
        for (int i = 0; i < links.Count; i++)
        {
            ThresholdSettings link = links[i];
            if (UpdateLink(link, mergedContour, removedContour, insertPoint, startPoint, insertedCount, removedLinks))
            {
                links.RemoveAt(i);
                // Stepping i back re-examines the link that moved into the removed slot.
                i--;
            }
            else if (link.GetRatio() < shortestDistance)
            {
                shortestDistance = link.GetRatio();
                shortestIndex = i;
            }
        }
        // If no link remains, shortestIndex stays −1 and the indexer throws
        // ArgumentOutOfRangeException.
        return links[shortestIndex];
    }

    /// <summary>
    /// Splices the link's GetLength contour into its GetIndex contour before point insertPoint. The
    /// source points are rotated to start at startPoint and the first of them is repeated at the
    /// end. The target's insertPoint vertex is duplicated, growing the target by insertedCount + 2.
    /// For target [T0,T1,T2], source [S0,S1,S2], insertPoint 1 and startPoint 1, the bridge is
    /// [S1,S2,S0,S1] and the target becomes [T0,S1,S2,S0,S1,T1,T1,T2]. The source list is not
    /// changed.
    /// </summary>
    private void MergeContour(List<EdgeWrapper> contours, ThresholdSettings link, out int mergedContour, out int insertPoint, out int removedContour, out int startPoint, out int insertedCount)
    {
        mergedContour = link.GetIndex();
        insertPoint = link.GetOffset();
        removedContour = link.GetLength();
        startPoint = link.GetLimit();
        insertedCount = contours[link.GetLength()].bumy().Count;
        EdgeWrapper target = contours[link.GetIndex()];
        EdgeWrapper source = contours[link.GetLength()];
        List<Point3D> bridge = new List<Point3D>();
        bridge.AddRange(source.bumy().GetRange(startPoint, insertedCount - startPoint));
        bridge.AddRange(source.bumy().GetRange(0, startPoint));
        bridge.Add(bridge[0]);
        target.bumy().Insert(insertPoint, target.bumy()[insertPoint]);
        target.bumy().InsertRange(insertPoint, bridge);
    }

    /// <summary>
    /// Merges along the current shortest link Count − 1 times, feeding each merge's out values into
    /// the next FindShortestLink so links are refreshed before the next choice. It needs the links
    /// GetLinks built for this same list and at least two contours, since mergedContour is only set
    /// inside the loop.
    /// </summary>
    private EdgeWrapper MergeContours(List<EdgeWrapper> contours, List<ThresholdSettings> links)
    {
        int remaining = contours.Count;
        int mergedContour = -1;
        int removedContour = -1;
        ThresholdSettings[] removedLinks = null;
        int startPoint = -1;
        int insertPoint = -1;
        int insertedCount = -1;
        while (remaining > 1)
        {
            ThresholdSettings link = FindShortestLink(links, mergedContour, removedContour, insertPoint, startPoint, insertedCount, removedLinks);
            MergeContour(contours, link, out mergedContour, out insertPoint, out removedContour, out startPoint, out insertedCount);
            remaining--;
            // The removed contour stays in the list; its link array is kept so the next round can
            // compare against its distances.
            removedLinks = contours[removedContour].bune();
        }
        return contours[mergedContour];
    }

    /// <summary>
    /// Uses the shoelace formula for area. Arrays without exactly three points count as degenerate,
    /// and only an area of exactly zero does, e.g. (0,0), (1,1), (2,2) gives 0 + 2 − 2 = 0. Nearly
    /// collinear points pass.
    /// </summary>
    private bool IsDegenerateTriangle(Point3D[] triangle)
    {
        if (triangle.Length != 3)
        {
            return true;
        }
        double area = (triangle[0].GetX() * (triangle[1].GetY() - triangle[2].GetY())
            + triangle[1].GetX() * (triangle[2].GetY() - triangle[0].GetY())
            + triangle[2].GetX() * (triangle[0].GetY() - triangle[1].GetY())) / 2d;
        if (Math.Abs(area) == 0d)
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// Steps one position with wrap-around, valid for an index from 0 to count. For example,
    /// PreviousIndex(0, 5) is 4 and NextIndex(4, 5) is 0.
    /// </summary>
    private int PreviousIndex(int index, int count)
    {
        int result = index - 1;
        if (result < 0)
        {
            result = count + result;
        }
        return result;
    }

    private int NextIndex(int index, int count)
    {
        int result = index + 1;
        if (result >= count)
        {
            result -= count;
        }
        return result;
    }

    /// <summary>
    /// Returns 180 + dir(incoming) − dir(outgoing), where dir is Atan2(dx, dy) in degrees, wrapped
    /// into 0–360 and then mirrored when isInverted is set. At (1,0), coming from (0,0) and going
    /// to (1,1), the incoming direction is 90 and the outgoing is 0, giving 270. A straight line
    /// gives 180.
    /// </summary>
    private double GetTurnAngle(List<Point3D> points, int index, bool isInverted)
    {
        int previous = PreviousIndex(index, points.Count);
        int next = NextIndex(index, points.Count);
        Point3D incoming = new Point3D(points[index].GetX() - points[previous].GetX(), points[index].GetY() - points[previous].GetY());
        Point3D outgoing = new Point3D(points[next].GetX() - points[index].GetX(), points[next].GetY() - points[index].GetY());
        double incomingAngle = 180d - Math.Atan2(incoming.GetX(), incoming.GetY()) * RadiansToDegrees;
        double angle = 180d - Math.Atan2(outgoing.GetX(), outgoing.GetY()) * RadiansToDegrees - incomingAngle + 180d;
        if (angle > 360d)
        {
            angle -= 360d;
        }
        else if (angle < 0d)
        {
            angle += 360d;
        }
        if (isInverted)
        {
            angle = 360d - angle;
        }
        return angle;
    }

    /// <summary>
    /// Solves both segments parametrically and returns a point only when it lies strictly inside
    /// both, with endpoints excluded. Example: a (0,0)–(2,2) and b (0,2)–(2,0) give d = −8, t = −4
    /// / −8 = 0.5 and u = 0.5, so the point is (1,1).
    /// </summary>
    private Point3D GetIntersection(Point3D a1, Point3D a2, Point3D b1, Point3D b2)
    {
        Point3D intersectionPoint = null;
        double d = (a1.GetX() - a2.GetX()) * (b1.GetY() - b2.GetY()) - (a1.GetY() - a2.GetY()) * (b1.GetX() - b2.GetX());   //  denominator.
        if (d == 0d)
        {
            //  Parallel or Identical lines.
            return null;
        }
        double s = (a1.GetX() - b1.GetX()) * (b1.GetY() - b2.GetY()) - (a1.GetY() - b1.GetY()) * (b1.GetX() - b2.GetX());    //  numerator.
        double u = -((a1.GetX() - a2.GetX()) * (a1.GetY() - b1.GetY()) - (a1.GetY() - a2.GetY()) * (a1.GetX() - b1.GetX())) / d;
        double t = s / d;
        //  Is the intersection strictly inside each line segment?
        if (u > 0d && u < 1d && t > 0d && t < 1d)
        {
            intersectionPoint = new Point3D(a1.GetX() + (t * (a2.GetX() - a1.GetX())), a1.GetY() + (t * (a2.GetY() - a1.GetY())));
        }
        return intersectionPoint;
    }
}
