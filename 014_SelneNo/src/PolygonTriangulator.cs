/*
 * Turns bundles of flagged point arrays into holder objects and carries geometry helpers for
 * working on those contours. BuildPolygons copies each item array of a usable bundle into a
 * ContourNode, closes it when the rule in CloseContour allows, and wraps the points with the
 * bundle's owner in an ItemHolder2. The private helpers do three jobs: triangulating a contour by
 * repeatedly cutting the vertex with the smallest interior angle, grouping marked contours whose
 * bounding boxes overlap, and joining a group into one contour by splicing along the shortest
 * vertex-to-vertex bridges. Bridge and point indices are state shared by ComputeBridges,
 * FindShortestBridge and MergeContours, so the splice layout and the index remapping must stay in
 * step.
 */
using System;
using System.Collections.Generic;

[Tag]
internal sealed class PolygonTriangulator
{
  public ItemHolder2[] BuildPolygons(ItemBundle[] bundles)
  {
    List<ItemHolder2> holders = new List<ItemHolder2>();
    foreach (ItemBundle bundle in bundles)
    {
      // Null bundles, owners without a scope and scopes with empty content produce no holders. The
      // owner itself is dereferenced unchecked, so a bundle with a null owner throws here.
      if (bundle != null && bundle.GetOwner().GetScope() != null && bundle.GetOwner().GetScope().GetContent().GetCount() != 0)
      {
        foreach (FlaggedArray source in bundle.GetItems())
        {
          // The node builds a new List from the source items, so appending a closing point later
          // does not resize the source array.
          ContourNode contour = new ContourNode(source);
          // Closing must happen before CreateHolder, because the holder takes an array snapshot of
          // the point list.
          CloseContour(contour, bundle);
          holders.Add(CreateHolder(contour, bundle.GetOwner()));
        }
      }
    }
    return holders.ToArray();
  }

  private void CloseContour(ContourNode contour, ItemBundle bundle)
  {
    // Inner contours stay open unless the owner has a binding; outer contours go on to the closing
    // check.
    if (!contour.IsOuterContour() && bundle.GetOwner().GetBinding() == null)
    {
      return;
    }
    // This guard prevents a second closing point. Lists with fewer than two points also count as
    // closed, which keeps the index below from running on an empty list.
    if (contour.IsClosed())
    {
      return;
    }
    // Repeats the first point at the end, so [A,B,C] becomes [A,B,C,A].
    contour.GetPoints().Add(contour.GetPoints()[0]);
  }

  private ItemHolder2 CreateHolder(ContourNode contour, ScopeBinding owner)
  {
    ItemHolder2 holder = new ItemHolder2();
    holder.SetItems(contour.GetPoints().ToArray());
    holder.SetOwner(owner);
    return holder;
  }

  /// <summary>
  /// Clips one triangle per pass, made of the smallest-angle vertex and its two neighbours, until
  /// two points remain. Only the two neighbours' angles change when a vertex is removed, so only
  /// they are recomputed. Points are removed from the contour's own list, so the node is emptied
  /// down to two points.
  /// </summary>
  private List<PointD3[]> Triangulate(ContourNode contour)
  {
    double angleSum = 0d;
    int minIndex;
    int index;
    int previous;
    int next;
    double previousAngle;
    double nextAngle;
    double expectedSum;
    bool inverted = false;
    List<PointD3[]> triangles = new List<PointD3[]>();
    List<PointD3> points = contour.GetPoints();
    for (index = 0; index < points.Count; index++)
    {
      double angle = ComputeAngle(points, index, inverted);
      angleSum += angle;
      points[index].SetAngle(angle);
    }
    // Interior angles of a simple n-gon sum to 180(n-2). For (0,0),(1,0),(1,1),(0,1), ComputeAngle
    // gives 270 at each vertex, so the sum is 1080 against an expected 360. Each angle is
    // therefore replaced by 360 minus itself (90), and the later ComputeAngle calls invert as
    // well.
    expectedSum = 180d * (points.Count - 2);
    if (!AreNearlyEqual(angleSum, expectedSum, 1.0E-05d))
    {
      angleSum = 0d;
      foreach (PointD3 point in points)
      {
        point.SetAngle(360d - point.GetAngle());
        angleSum += point.GetAngle();
        inverted = true;
      }
    }
    do
    {
      double minAngle = double.MaxValue;
      minIndex = -1;
      for (index = 0; index < points.Count; index++)
      {
        if (points[index].GetAngle() < minAngle)
        {
          minAngle = points[index].GetAngle();
          minIndex = index;
        }
      }
      previous = PreviousIndex(minIndex, points.Count);
      next = NextIndex(minIndex, points.Count);
      triangles.Add(new PointD3[3] { points[previous], points[minIndex], points[next] });
      // Keeps the running sum in step without summing all points again.
      angleSum -= points[minIndex].GetAngle();
      points.RemoveAt(minIndex);
      // After RemoveAt, the old previous neighbour sits at PreviousIndex(minIndex) in the shorter
      // list, and the old next neighbour has shifted into the following slot. Example: 5 points
      // with minIndex 4 leave 4 points, so previous is 3 and next is NextIndex(3,4), which is 0.
      previous = PreviousIndex(minIndex, points.Count);
      next = NextIndex(previous, points.Count);
      previousAngle = ComputeAngle(points, previous, inverted);
      nextAngle = ComputeAngle(points, next, inverted);
      expectedSum = 180d * (points.Count - 2);
      // Swaps the neighbours' old angles for their new ones in the running sum.
      angleSum = angleSum - points[previous].GetAngle() - points[next].GetAngle() + previousAngle + nextAngle;
      // If the sum no longer matches, the two new angles are taken as measured from the outside
      // and are reflected to 360 minus themselves.
      if (!AreNearlyEqual(angleSum, expectedSum, 1.0E-05d))
      {
        angleSum = angleSum - previousAngle - nextAngle;
        previousAngle = 360d - previousAngle;
        nextAngle = 360d - nextAngle;
        angleSum = angleSum + previousAngle + nextAngle;
      }
      points[previous].SetAngle(previousAngle);
      points[next].SetAngle(nextAngle);
    }
    while (points.Count > 2);
    return triangles;
  }

  /// <summary>
  /// Relative float comparison. The equality shortcut catches identical values, including equal
  /// infinities. 2.2250738585072014E-308 is the smallest normal double, so values at or near zero
  /// are compared on an absolute scale. Otherwise the difference is divided by the sum of
  /// magnitudes: 360 against 360.001 gives 0.001/720.001, about 1.4E-6, which is under 1E-5, so
  /// they count as equal.
  /// </summary>
  private static bool AreNearlyEqual(double first, double second, double tolerance)
  {
    double absFirst = System.Math.Abs(first);
    double absSecond = System.Math.Abs(second);
    double difference = System.Math.Abs(first - second);
    if (first == second)
    {
      return true;
    }
    if (first == 0d || second == 0d || absFirst + absSecond < 2.2250738585072014E-308)
    {
      return difference < tolerance * 2.2250738585072014E-308;
    }
    // Min caps the divisor when the magnitude sum overflows to infinity.
    return difference / System.Math.Min(absFirst + absSecond, double.MaxValue) < tolerance;
  }

  /// <summary>
  /// Axis-aligned bounding-box overlap in which touching edges count. Example: [0,2]x[0,2] against
  /// [2,3]x[1,4] passes both tests because 2&lt;=2.
  /// </summary>
  private bool BoundsOverlap(ContourNode first, ContourNode second)
  {
    if (!(second.GetMinPoint().GetX() <= first.GetMaxPoint().GetX() && second.GetMinPoint().GetY() <= first.GetMaxPoint().GetY()))
    {
      return false;
    }
    if (second.GetMaxPoint().GetX() >= first.GetMinPoint().GetX() && second.GetMaxPoint().GetY() >= first.GetMinPoint().GetY())
    {
      return true;
    }
    return false;
  }

  /// <summary>
  /// Only marked, unprocessed contours take part, and each node's group index must start at -1.
  /// Each overlapping pair either starts a new group, pulls the other node's whole group into
  /// current's group, or adds the ungrouped node to the existing group. Overlap is therefore
  /// transitive across the whole list.
  /// </summary>
  private void GroupContours(List<List<ContourNode>> groups, ContourNode[] contours)
  {
    for (int i = 0; i < contours.Length; i++)
    {
      ContourNode current = contours[i];
      if (current.IsMarked())
      {
        if (!current.IsProcessed())
        {
          for (int j = i + 1; j < contours.Length; j++)
          {
            ContourNode other = contours[j];
            if (other.IsMarked())
            {
              if (!other.IsProcessed() && BoundsOverlap(current, other))
              {
                if (current.GetGroupIndex() == -1 && other.GetGroupIndex() == -1)
                {
                  List<ContourNode> group = new List<ContourNode>();
                  group.Add(current);
                  group.Add(other);
                  groups.Add(group);
                  int groupIndex = groups.Count - 1;
                  other.SetGroupIndex(groupIndex);
                  current.SetGroupIndex(groupIndex);
                }
                else if (current.GetGroupIndex() != -1 && other.GetGroupIndex() != -1 && current.GetGroupIndex() != other.GetGroupIndex())
                {
                  List<ContourNode> target = groups[current.GetGroupIndex()];
                  List<ContourNode> merged = groups[other.GetGroupIndex()];
                  target.AddRange(merged);
                  foreach (ContourNode node in merged)
                  {
                    node.SetGroupIndex(current.GetGroupIndex());
                  }
                  // The absorbed list is emptied but kept in place, so the group indices stored on
                  // other nodes stay valid. The groups list can therefore contain empty entries.
                  merged.Clear();
                }
                else if (current.GetGroupIndex() == -1 || other.GetGroupIndex() == -1)
                {
                  ContourNode grouped = current.GetGroupIndex() != -1 ? current : other;
                  ContourNode ungrouped = current.GetGroupIndex() == -1 ? current : other;
                  groups[grouped.GetGroupIndex()].Add(ungrouped);
                  ungrouped.SetGroupIndex(grouped.GetGroupIndex());
                }
              }
            }
          }
          // A contour that overlapped nothing still gets its own single-member group.
          if (current.GetGroupIndex() == -1)
          {
            List<ContourNode> single = new List<ContourNode>();
            single.Add(current);
            groups.Add(single);
            current.SetGroupIndex(groups.Count - 1);
            current.SetProcessed(true);
          }
        }
      }
    }
  }

  /// <summary>
  /// Brute-force search, in X and Y only, for the closest vertex pair of every unordered contour
  /// pair. Each Bridge object is stored in both contours' arrays, indexed by the other contour's
  /// position in this list, so the slot for a contour's own index stays null. Because the object is
  /// shared, later in-place updates are seen from both ends.
  /// </summary>
  private List<Bridge> ComputeBridges(List<ContourNode> contours)
  {
    int i;
    int j;
    List<Bridge> bridges = new List<Bridge>();
    for (i = 0; i < contours.Count; i++)
    {
      ContourNode first = contours[i];
      // Arrays are sized to the group only when absent, so an array left from an earlier call
      // keeps its old length.
      if (first.GetBridges() == null)
      {
        first.SetBridges(new Bridge[contours.Count]);
      }
      for (j = i + 1; j < contours.Count; j++)
      {
        ContourNode second = contours[j];
        if (second.GetBridges() == null)
        {
          second.SetBridges(new Bridge[contours.Count]);
        }
        double shortest = double.MaxValue;
        int firstPoint = -1;
        int secondPoint = -1;
        int m;
        for (m = 0; m < first.GetPoints().Count; m++)
        {
          PointD3 firstCandidate = first.GetPoints()[m];
          int n;
          for (n = 0; n < second.GetPoints().Count; n++)
          {
            PointD3 secondCandidate = second.GetPoints()[n];
            // If either contour is empty, shortest stays MaxValue and both point indices stay -1.
            double distance = System.Math.Sqrt(System.Math.Pow(secondCandidate.GetX() - firstCandidate.GetX(), 2d) + System.Math.Pow(secondCandidate.GetY() - firstCandidate.GetY(), 2d));
            if (distance < shortest)
            {
              firstPoint = m;
              secondPoint = n;
              shortest = distance;
            }
          }
        }
        Bridge bridge = new Bridge(shortest, i, firstPoint, j, secondPoint);
        second.GetBridges()[i] = bridge;
        first.GetBridges()[j] = bridge;
        bridges.Add(bridge);
      }
    }
    return bridges;
  }

  /// <summary>
  /// Maps a point index from before a splice to its index in the spliced target, which gains
  /// sourceCount+2 points after insertIndex. With the MergeContours example (insertIndex 1,
  /// sourceStart 2, sourceCount 3), target C maps from 2 to 2+3+2=7, merged R maps from 2 to 2, and
  /// merged P maps from 0 to 1+1+1+0=3.
  /// </summary>
  private int MapPointIndex(int pointIndex, bool inTarget, int insertIndex, int sourceStart, int sourceCount)
  {
    if (inTarget)
    {
      if (pointIndex > insertIndex)
      {
        return pointIndex + sourceCount + 2;
      }
      return pointIndex;
    }
    if (pointIndex >= sourceStart)
    {
      return pointIndex - sourceStart + insertIndex + 1;
    }
    return insertIndex + 1 + (sourceCount - sourceStart) + pointIndex;
  }

  /// <summary>
  /// Returns true when the bridge touches the contour that was just merged, so the caller drops it;
  /// this includes the bridge that was just spliced along. A bridge from the target to another
  /// contour is replaced by the merged contour's bridge to that contour when that one is shorter,
  /// with its merged endpoint renumbered into the target. Otherwise only the target endpoint is
  /// renumbered. On the first pass both contour indices are -1, and nothing changes.
  /// </summary>
  private bool UpdateBridge(Bridge bridge, int targetContour, int mergedContour, int insertIndex, int sourceStart, int sourceCount, Bridge[] mergedBridges)
  {
    if (mergedContour >= 0 && targetContour >= 0)
    {
      if (bridge.GetFirstContour() == mergedContour || bridge.GetSecondContour() == mergedContour)
      {
        return true;
      }
      if (bridge.GetFirstContour() == targetContour || bridge.GetSecondContour() == targetContour)
      {
        Bridge alternative;
        int otherContour = bridge.GetFirstContour() == targetContour ? bridge.GetSecondContour() : bridge.GetFirstContour();
        // Indexed by the other contour's position, matching how ComputeBridges filled the arrays.
        alternative = mergedBridges[otherContour];
        if (alternative.GetLength() < bridge.GetLength())
        {
          bridge.SetLength(alternative.GetLength());
          int otherPoint = alternative.GetFirstContour() == otherContour ? alternative.GetFirstPoint() : alternative.GetSecondPoint();
          int mappedPoint;
          int mergedPoint = alternative.GetFirstContour() == mergedContour ? alternative.GetFirstPoint() : alternative.GetSecondPoint();
          mappedPoint = MapPointIndex(mergedPoint, false, insertIndex, sourceStart, sourceCount);
          if (bridge.GetFirstContour() == targetContour)
          {
            bridge.SetFirstPoint(mappedPoint);
            bridge.SetSecondPoint(otherPoint);
          }
          if (bridge.GetSecondContour() == targetContour)
          {
            bridge.SetFirstPoint(otherPoint);
            bridge.SetSecondPoint(mappedPoint);
          }
        }
        else
        {
          if (bridge.GetFirstContour() == targetContour)
          {
            bridge.SetFirstPoint(MapPointIndex(bridge.GetFirstPoint(), true, insertIndex, sourceStart, sourceCount));
          }
          if (bridge.GetSecondContour() == targetContour)
          {
            bridge.SetSecondPoint(MapPointIndex(bridge.GetSecondPoint(), true, insertIndex, sourceStart, sourceCount));
          }
        }
      }
    }
    return false;
  }

  /// <summary>
  /// Updates and prunes every bridge, then selects the shortest survivor in the same pass. i--
  /// keeps the loop from skipping the element that shifts into the removed slot. If no bridge
  /// survives, shortestIndex stays -1 and the indexer throws ArgumentOutOfRangeException.
  /// </summary>
  private Bridge FindShortestBridge(List<Bridge> bridges, int targetContour, int mergedContour, int insertIndex, int sourceStart, int sourceCount, Bridge[] mergedBridges)
  {
    int shortestIndex = -1;
    double shortest = double.MaxValue;
    for (int i = 0; i < bridges.Count; i++)
    {
      Bridge bridge = bridges[i];
      if (UpdateBridge(bridge, targetContour, mergedContour, insertIndex, sourceStart, sourceCount, mergedBridges))
      {
        bridges.RemoveAt(i);
        i--;
      }
      else if (bridge.GetLength() < shortest)
      {
        shortest = bridge.GetLength();
        shortestIndex = i;
      }
    }
    return bridges[shortestIndex];
  }

  /// <summary>
  /// Splices the second contour into the first at the bridge. Target [A,B,C], insertIndex 1, merged
  /// [P,Q,R], sourceStart 2 gives inserted [R,P,Q,R] and target [A,B,R,P,Q,R,B,C]. The out values
  /// describe the splice so bridges can be remapped on the next pass.
  /// </summary>
  private void MergeContours(List<ContourNode> contours, Bridge bridge, out int targetContour, out int insertIndex, out int mergedContour, out int sourceStart, out int sourceCount)
  {
    targetContour = bridge.GetFirstContour();
    insertIndex = bridge.GetFirstPoint();
    mergedContour = bridge.GetSecondContour();
    sourceStart = bridge.GetSecondPoint();
    // This is the merged contour's size, read before the target grows; MapPointIndex depends on
    // it.
    sourceCount = contours[bridge.GetSecondContour()].GetPoints().Count;
    ContourNode target = contours[bridge.GetFirstContour()];
    ContourNode merged = contours[bridge.GetSecondContour()];
    List<PointD3> inserted = new List<PointD3>();
    // The two ranges rotate the merged contour so it starts at its bridge point. The merged node's
    // own list is left unchanged at its index.
    inserted.AddRange(merged.GetPoints().GetRange(sourceStart, sourceCount - sourceStart));
    inserted.AddRange(merged.GetPoints().GetRange(0, sourceStart));
    // Returns to the bridge point so the path can go back across the bridge.
    inserted.Add(inserted[0]);
    // Must come before InsertRange, which then pushes the second copy of the bridge point behind
    // the spliced block.
    target.GetPoints().Insert(insertIndex + 1, target.GetPoints()[insertIndex]);
    target.GetPoints().InsertRange(insertIndex + 1, inserted);
  }

  /// <summary>
  /// Needs bridges from ComputeBridges over this same list. Each pass joins one contour into
  /// another, so n contours take n-1 splices. The out values of each splice feed the bridge
  /// remapping on the next pass. With fewer than two contours the loop never runs, targetContour
  /// stays -1, and the final index access throws.
  /// </summary>
  private ContourNode MergeGroup(List<ContourNode> contours, List<Bridge> bridges)
  {
    int remaining = contours.Count;
    int targetContour = -1;
    int mergedContour = -1;
    Bridge[] mergedBridges;
    int sourceStart = -1;
    int insertIndex = -1;
    int sourceCount = -1;
    mergedBridges = null;
    while (remaining > 1)
    {
      Bridge bridge = FindShortestBridge(bridges, targetContour, mergedContour, insertIndex, sourceStart, sourceCount, mergedBridges);
      MergeContours(contours, bridge, out targetContour, out insertIndex, out mergedContour, out sourceStart, out sourceCount);
      remaining--;
      // Bridges of the contour just absorbed serve as the replacement candidates in the next
      // UpdateBridge pass.
      mergedBridges = contours[mergedContour].GetBridges();
    }
    return contours[targetContour];
  }

  /// <summary>
  /// Uses the shoelace formula for triangle area. Zero area, from collinear or repeated points,
  /// counts as degenerate, and so does any array whose length is not 3. Example: (0,0),(1,1),(2,2)
  /// gives 0*(1-2)+1*(2-0)+2*(0-1)=0. The comparison is exact, with no tolerance.
  /// </summary>
  private bool IsDegenerate(PointD3[] triangle)
  {
    if (triangle.Length != 3)
    {
      return true;
    }
    if (System.Math.Abs((triangle[0].GetX() * (triangle[1].GetY() - triangle[2].GetY()) + triangle[1].GetX() * (triangle[2].GetY() - triangle[0].GetY()) + triangle[2].GetX() * (triangle[0].GetY() - triangle[1].GetY())) / 2d) != 0d)
    {
      return false;
    }
    return true;
  }

  /// <summary>
  /// Wraps once, which is enough for index in [0,count). PreviousIndex(0,5) is 4.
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

  /// <summary>
  /// Wraps once. NextIndex(4,5) is 0.
  /// </summary>
  private int NextIndex(int index, int count)
  {
    int result = index + 1;
    if (result >= count)
    {
      result = result - count;
    }
    return result;
  }

  /// <summary>
  /// Atan2 with its arguments swapped gives each edge's bearing from the +Y axis, so the result
  /// reduces to 180 plus the incoming bearing minus the outgoing bearing. A straight run gives 180.
  /// For incoming (1,0) and outgoing (0,1), the bearings are 90 and 0, giving 270.
  /// </summary>
  private double ComputeAngle(List<PointD3> points, int index, bool inverted)
  {
    double angle;
    int previous = PreviousIndex(index, points.Count);
    int next = NextIndex(index, points.Count);
    PointD3 incoming = new PointD3(points[index].GetX() - points[previous].GetX(), points[index].GetY() - points[previous].GetY());
    PointD3 outgoing = new PointD3(points[next].GetX() - points[index].GetX(), points[next].GetY() - points[index].GetY());
    double incomingAngle = 180d - System.Math.Atan2(incoming.GetX(), incoming.GetY()) * (180d / System.Math.PI);
    angle = 180d - System.Math.Atan2(outgoing.GetX(), outgoing.GetY()) * (180d / System.Math.PI) - incomingAngle + 180d;
    // The raw value lies in (-180,540], so a single correction brings it into [0,360].
    if (angle > 360d)
    {
      angle = angle - 360d;
    }
    else if (angle < 0d)
    {
      angle = angle + 360d;
    }
    if (inverted)
    {
      angle = 360d - angle;
    }
    return angle;
  }

  /// <summary>
  /// Parametric segment intersection, with t along the first segment and u along the second. A zero
  /// denominator means the segments are parallel or collinear. Strict bounds exclude touches at
  /// endpoints, so only crossings inside both segments return a point, and that point is computed
  /// on the first segment.
  /// </summary>
  private PointD3 Intersect(PointD3 firstStart, PointD3 firstEnd, PointD3 secondStart, PointD3 secondEnd)
  {
    double u = default(double);
    PointD3 result = null;
    double denominator = (firstStart.GetX() - firstEnd.GetX()) * (secondStart.GetY() - secondEnd.GetY()) - (firstStart.GetY() - firstEnd.GetY()) * (secondStart.GetX() - secondEnd.GetX());
    if (denominator == 0d)
    {
      return null;
    }
    double numerator = (firstStart.GetX() - secondStart.GetX()) * (secondStart.GetY() - secondEnd.GetY()) - (firstStart.GetY() - secondStart.GetY()) * (secondStart.GetX() - secondEnd.GetX());
    double secondParameter = -((firstStart.GetX() - firstEnd.GetX()) * (firstStart.GetY() - secondStart.GetY()) - (firstStart.GetY() - firstEnd.GetY()) * (firstStart.GetX() - secondStart.GetX())) / denominator;
    u = secondParameter;
    double t = numerator / denominator;
    if (u > 0d && u < 1d && t > 0d && t < 1d)
    {
      result = new PointD3(firstStart.GetX() + t * (firstEnd.GetX() - firstStart.GetX()), firstStart.GetY() + t * (firstEnd.GetY() - firstStart.GetY()));
    }
    return result;
  }

  internal sealed class ContourNode
  {
    /// <summary>
    /// Taken from the source flag. It decides whether CloseContour closes the contour regardless of
    /// the owner's binding.
    /// </summary>
    private bool isOuterContour;
    /// <summary>
    /// Bounds are computed once, on the first min or max request. Later changes to the point list,
    /// such as a close or a splice, are not reflected in them.
    /// </summary>
    private bool boundsComputed;
    private PointD3 minPoint;
    private PointD3 maxPoint;
    private List<PointD3> points;
    private bool marked;
    private bool processed;
    /// <summary>
    /// Indexed by the other contour's position in the group list passed to ComputeBridges.
    /// </summary>
    private Bridge[] bridges;
    /// <summary>
    /// -1 means the node is in no group yet; otherwise it is an index into the groups list in
    /// GroupContours.
    /// </summary>
    private int groupIndex = -1;

    public ContourNode(FlaggedArray source)
    {
      isOuterContour = source.GetFlag();
      SetPoints(new List<PointD3>(source.GetItems()));
    }

    public List<PointD3> GetPoints()
    {
      return points;
    }

    public void SetPoints(List<PointD3> value)
    {
      points = value;
    }

    public bool IsMarked()
    {
      return marked;
    }

    public void SetMarked(bool value)
    {
      marked = value;
    }

    public bool IsProcessed()
    {
      return processed;
    }

    public void SetProcessed(bool value)
    {
      processed = value;
    }

    public Bridge[] GetBridges()
    {
      return bridges;
    }

    public void SetBridges(Bridge[] value)
    {
      bridges = value;
    }

    public bool IsOuterContour()
    {
      return isOuterContour;
    }

    public PointD3 GetMinPoint()
    {
      if (!boundsComputed)
      {
        ComputeBounds();
      }
      return minPoint;
    }

    public PointD3 GetMaxPoint()
    {
      if (!boundsComputed)
      {
        ComputeBounds();
      }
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

    public bool IsClosed()
    {
      if (GetPoints().Count < 2)
      {
        return true;
      }
      // Compares the first and last points through PointD3.Equals.
      return GetPoints()[0].Equals((object)GetPoints()[GetPoints().Count - 1]);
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
          {
            minX = GetPoints()[i].GetX();
          }
          if (GetPoints()[i].GetX() > maxX)
          {
            maxX = GetPoints()[i].GetX();
          }
          if (GetPoints()[i].GetY() < minY)
          {
            minY = GetPoints()[i].GetY();
          }
          if (GetPoints()[i].GetY() > maxY)
          {
            maxY = GetPoints()[i].GetY();
          }
        }
        minPoint = new PointD3(minX, minY);
        maxPoint = new PointD3(maxX, maxY);
      }
      else
      {
        // An empty contour gets min and max points from PointD3's parameterless constructor.
        minPoint = new PointD3();
        maxPoint = new PointD3();
      }
      boundsComputed = true;
    }
  }

  /// <summary>
  /// A candidate join between two contours. It holds their indices in the group list, one vertex
  /// index on each, and their distance. It is mutable because UpdateBridge rewrites it in place
  /// after each splice.
  /// </summary>
  internal sealed class Bridge
  {
    private double length;
    private int firstContour;
    private int firstPoint;
    private int secondContour;
    private int secondPoint;

    public Bridge(double length, int firstContour, int firstPoint, int secondContour, int secondPoint)
    {
      SetLength(length);
      SetFirstContour(firstContour);
      SetFirstPoint(firstPoint);
      SetSecondContour(secondContour);
      SetSecondPoint(secondPoint);
    }

    public double GetLength()
    {
      return length;
    }

    public void SetLength(double value)
    {
      length = value;
    }

    public int GetFirstContour()
    {
      return firstContour;
    }

    public void SetFirstContour(int value)
    {
      firstContour = value;
    }

    public int GetFirstPoint()
    {
      return firstPoint;
    }

    public void SetFirstPoint(int value)
    {
      firstPoint = value;
    }

    public int GetSecondContour()
    {
      return secondContour;
    }

    public void SetSecondContour(int value)
    {
      secondContour = value;
    }

    public int GetSecondPoint()
    {
      return secondPoint;
    }

    public void SetSecondPoint(int value)
    {
      secondPoint = value;
    }
  }
}
