/*
 * Combines two closed contours into their union or intersection, and merges a list of contours
 * into one by bridging nearest pairs. Both boolean paths share one pipeline. First each contour is
 * prepared. Then FindIntersections splices crossing and touching vertices into both contours,
 * ordered by distance along each edge. Then TraceContour walks from a start vertex and switches to
 * the other contour at each non-normal vertex, until it returns to the start or reaches a step
 * limit. With no crossings, ResolveNested counts the vertices inside each contour to decide
 * containment. The union splices into its inputs, while the intersection splices into copies.
 */
using System.Collections.Generic;
using System.Drawing;

internal sealed class PolygonClipper
{
	public PolygonClipper()
	{
	}

	/// <summary>
	/// Null or empty operands short-circuit: two nulls give an empty list, and one null or empty
	/// operand returns a list holding the other operand as given.
	/// </summary>
	internal static ContourList UnionPolygons(Contour2 first, Contour2 second)
	{
		if (first == null && second == null)
		{
			return new ContourList();
		}
		if (second == null || second.GetCount() == 0)
		{
			return new ContourList(first);
		}
		if (first == null || first.GetCount() == 0)
		{
			return new ContourList(second);
		}
		return MergeTwo(first, second);
	}

	/// <summary>
	/// Zero contours give a new empty contour and a single contour is returned as is; two or more
	/// are bridged together by MergeAll.
	/// </summary>
	internal static Contour2 MergePolygons(ContourList contours)
	{
		switch (contours.GetCount())
		{
		case 0:
			return new Contour2();
		case 1:
			return contours[0];
		default:
			return MergeAll(contours);
		}
	}

	/// <summary>
	/// Any null or empty operand gives a new empty contour.
	/// </summary>
	internal static Contour2 IntersectPolygons(Contour2 first, Contour2 second)
	{
		if (first == null && second == null)
		{
			return new Contour2();
		}
		if (second == null || second.GetCount() == 0)
		{
			return new Contour2();
		}
		if (first == null || first.GetCount() == 0)
		{
			return new Contour2();
		}
		return IntersectTwo(first, second);
	}

	private static ContourList MergeTwo(Contour2 first, Contour2 second)
	{
		first.Prepare(true);
		second.Prepare(true);
		bool hasIntersections = FindIntersections(first, second);
		return BuildUnion(first, second, hasIntersections);
	}

	private static bool FindIntersections(Contour2 first, Contour2 second)
	{
		// Contours with fewer than three vertices report no crossings and are left unspliced.
		if (first.GetCount() < 3 || second.GetCount() < 3)
		{
			return false;
		}
		// The state holds both contours plus, per vertex, a list of pending crossing vertices and
		// their distances. Each edge of the first contour is tested against every edge of the
		// second, so the work grows with the product of the two vertex counts.
		LinkLayoutState state = new LinkLayoutState(first, second);
		int index = 0;
		int count = first.GetCount();
		while (index < count)
		{
			state.SetSourceOrigin(first[index].GetPoint());
			state.SetAnchorX(index);
			state.SetAnchorY(first.WrapIndex(index + 1));
			LineSegment2 edge = GetEdge(first, index);
			int otherIndex = 0;
			int otherCount = second.GetCount();
			while (otherIndex < otherCount)
			{
				state.SetOffsetX(otherIndex);
				ProcessEdge(state, edge);
				otherIndex++;
			}
			index++;
		}
		// Pending vertices are spliced in only after both loops finish, so edge indices stay
		// stable during the scan; the flag records whether any crossing or touch was found.
		if (state.GetIsFlipped())
		{
			InsertIntersections(state, true);
			InsertIntersections(state, false);
		}
		return state.GetIsFlipped();
	}

	private static void ProcessEdge(LinkLayoutState state, LineSegment2 edge)
	{
		state.SetTargetOrigin(state.GetTargetGraph()[state.GetOffsetX()].GetPoint());
		state.SetOffsetY(state.GetTargetGraph().WrapIndex(state.GetOffsetX() + 1));
		LineSegment2 otherEdge = GetEdge(state.GetTargetGraph(), state.GetOffsetX());
		// Touches take precedence: a proper crossing is recorded only when neither edge's start
		// vertex lies on the other edge.
		if (!HandleTouchingPoints(edge, otherEdge, state))
		{
			PointF[] crossing = new PointF[1];
			bool intersects = LineSegment2.Intersect(edge, otherEdge, crossing, true);
			state.SetCenterPoint(crossing[0]);
			// A crossing at either edge's end point is skipped, because that point is the next
			// edge's start and the touching check handles it there.
			if (intersects && !GeometryHelper3.AreEqual(state.GetCenterPoint(), otherEdge.EndPoint()) && !GeometryHelper3.AreEqual(state.GetCenterPoint(), edge.EndPoint()))
			{
				InsertIntersection(state.GetSourceLinks(state.GetAnchorX()), state.GetSourcePort(state.GetAnchorX()), state.GetSourceOrigin(), crossing[0]);
				InsertIntersection(state.GetTargetLinks(state.GetOffsetX()), state.GetTargetPort(state.GetOffsetX()), state.GetTargetOrigin(), crossing[0]);
				state.SetIsFlipped(true);
			}
		}
	}

	private static bool HandleTouchingPoints(LineSegment2 edge, LineSegment2 otherEdge, LinkLayoutState state)
	{
		bool handled = false;
		if (HandleTouchingPoint(edge, state, true))
		{
			handled = (handled || true);
		}
		if (HandleTouchingPoint(otherEdge, state, false))
		{
			handled = (handled || true);
		}
		return handled;
	}

	private static bool HandleTouchingPoint(LineSegment2 edge, LinkLayoutState state, bool isSource)
	{
		if (edge.ContainsPoint(isSource ? state.GetTargetOrigin() : state.GetSourceOrigin()))
		{
			MarkTouchingPoint(edge, state, isSource);
			return true;
		}
		return false;
	}

	private static void MarkTouchingPoint(LineSegment2 edge, LinkLayoutState state, bool isSource)
	{
		state.SetIsFlipped(true);
		// The vertex lying on the edge is marked as a crossing. If it equals one of the edge's
		// ends, that end is marked and snapped to it; otherwise a new crossing vertex is queued on
		// the edge.
		PointSegment vertex = (isSource ? state.GetTargetGraph()[state.GetOffsetX()] : state.GetSourceGraph()[state.GetAnchorX()]);
		vertex.SetKind(VertexKind.Intersection);
		if (!TryMarkEndpoint(edge, state, isSource, true, vertex) && !TryMarkEndpoint(edge, state, isSource, false, vertex))
		{
			InsertIntersection(isSource ? state.GetSourceLinks(state.GetAnchorX()) : state.GetTargetLinks(state.GetOffsetX()), isSource ? state.GetSourcePort(state.GetAnchorX()) : state.GetTargetPort(state.GetOffsetX()), isSource ? state.GetSourceOrigin() : state.GetTargetOrigin(), isSource ? state.GetTargetOrigin() : state.GetSourceOrigin());
		}
	}

	private static bool TryMarkEndpoint(LineSegment2 edge, LinkLayoutState state, bool isSource, bool atStart, PointSegment vertex)
	{
		if (GeometryHelper3.AreEqual(atStart ? edge.StartPoint() : edge.EndPoint(), vertex.GetPoint()))
		{
			PointSegment endpoint = (isSource ? state.GetSourceGraph()[atStart ? state.GetAnchorX() : state.GetAnchorY()] : state.GetTargetGraph()[atStart ? state.GetOffsetX() : state.GetOffsetY()]);
			endpoint.SetKind(VertexKind.Intersection);
			endpoint.SetPoint(vertex.GetPoint());
			return true;
		}
		return false;
	}

	private static LineSegment2 GetEdge(Contour2 contour, int index)
	{
		return new LineSegment2(contour[index].GetPoint(), contour[contour.WrapIndex(index + 1)].GetPoint());
	}

	/// <summary>
	/// Keeps pending vertices sorted by distance from the edge start, and drops a new point whose
	/// distance exactly equals an existing one. Example: with distances [2, 5], a new 3 is inserted
	/// at index 1, giving [2, 3, 5].
	/// </summary>
	private static void InsertIntersection(IList<PointSegment> vertices, IntersectionList distances, PointF origin, PointF point)
	{
		float distance = GeometryHelper3.Distance(origin, point);
		bool found = false;
		int index = 0;
		int count = distances.GetCount();
		while (index < count)
		{
			if (distance < distances[index])
			{
				vertices.Insert(index, new PointSegment(point, VertexKind.Intersection));
				distances.Insert(index, distance);
				found = true;
			}
			if (distance == distances[index])
			{
				found = true;
			}
			if (found)
			{
				break;
			}
			index++;
		}
		if (!found)
		{
			vertices.Add(new PointSegment(point, VertexKind.Intersection));
			distances.Add(distance);
		}
	}

	private static void InsertIntersections(LinkLayoutState state, bool useSource)
	{
		// The offset starts at one so each list lands right after its own vertex, and it grows by
		// each inserted count. For example, lists of sizes 2 and 1 for vertices 0 and 1 go in at
		// indices 1 and 4.
		int offset = 1;
		Contour2 contour = (useSource ? state.GetSourceGraph() : state.GetTargetGraph());
		int count = contour.GetCount();
		int i = 0;
		while (i < count)
		{
			IList<PointSegment> links = (useSource ? state.GetSourceLinks(i) : state.GetTargetLinks(i));
			contour.InsertRange(i + offset, links);
			offset += links.Count;
			checked
			{
				i++;
			}
		}
	}

	private static bool FindStartVertex(Contour2 first, Contour2 second, int[] start)
	{
		int firstStart = first.GetStartIndex();
		int secondStart = second.GetStartIndex();
		bool startsOnFirst;
		// When the first contour's start vertex is a crossing the walk starts on the second, and the
		// other way round; else the vertex with the smaller X, then smaller Y, picks the start.
		if (first[firstStart].GetKind() == VertexKind.Intersection)
		{
			startsOnFirst = false;
		}
		else if (second[secondStart].GetKind() == VertexKind.Intersection)
		{
			startsOnFirst = true;
		}
		else
		{
			PointF firstPoint = first[firstStart].GetPoint();
			PointF secondPoint = second[secondStart].GetPoint();
			// Equal X values fall back to Y, and identical points start the walk on the second
			// contour.
			startsOnFirst = ((firstPoint.X < secondPoint.X || (firstPoint.X == secondPoint.X && firstPoint.Y < secondPoint.Y)) ? true : false);
		}
		start[0] = (startsOnFirst ? firstStart : secondStart);
		return startsOnFirst;
	}

	private static ContourList BuildUnion(Contour2 first, Contour2 second, bool hasIntersections)
	{
		if (!hasIntersections)
		{
			return ResolveNested(first, second);
		}
		int[] start = new int[1];
		bool startsOnFirst = FindStartVertex(first, second, start);
		int startIndex = start[0];
		Contour2 result = TraceContour(first, second, startIndex, startsOnFirst, false);
		first.Reset();
		second.Reset();
		return new ContourList(result);
	}

	private static Contour2 TraceContour(Contour2 first, Contour2 second, int startIndex, bool startsOnFirst, bool skipFirstCheck)
	{
		Contour2 startContour = (startsOnFirst ? first : second);
		Contour2 result = new Contour2();
		int index = startIndex;
		// The limit is the combined vertex count; more steps or more result vertices than that end
		// the walk, so a trace that never returns to its start still stops.
		int limit = first.GetCount() + second.GetCount();
		int steps = 0;
		Contour2 current = startContour;
		PointSegment vertex;
		while (true)
		{
			vertex = current[index];
			// A vertex equal to the last kept point or to the first point is not appended again,
			// which drops repeats where the walk switches contours or closes.
			if (result.GetCount() == 0 || (result[checked(result.GetCount() - 1)].GetPoint() != vertex.GetPoint() && result[0].GetPoint() != vertex.GetPoint()))
			{
				result.Add(vertex);
			}
			if (index == current.GetCount() - 1)
			{
				index = 0;
			}
			else
			{
				index++;
			}
			checked
			{
				steps++;
			}
			// The intersection trace passes skipFirstCheck, so its first step, taken from a
			// crossing vertex, neither stops the walk nor switches contours.
			if (skipFirstCheck)
			{
				skipFirstCheck = false;
				continue;
			}
			if ((index == startIndex && (object)current == startContour) || result.GetCount() > limit || steps > limit + 1)
			{
				break;
			}
			// At a non-normal vertex the walk looks that vertex up in the other contour and
			// continues after it; a vertex that is not found there ends the walk.
			if (vertex.GetKind() != VertexKind.Normal)
			{
				current = (((object)current != first) ? first : second);
				index = current.IndexOf(vertex);
				if ((index == startIndex && (object)current == startContour) || index == -1)
				{
					break;
				}
				if (index == current.GetCount() - 1)
				{
					index = 0;
				}
				else
				{
					index++;
				}
				if (index == startIndex && (object)current == startContour)
				{
					break;
				}
			}
		}
		result.Reset();
		return result;
	}

	private static ContourList ResolveNested(Contour2 first, Contour2 second)
	{
		int contained = CountContainedVertices(first, second);
		// Any vertex of the second contour lying inside the first, not only all of them, returns
		// the first alone. The same test then runs the other way, and only contours with no vertex
		// inside each other come back as a pair.
		if (contained == second.GetCount())
		{
			return new ContourList(first);
		}
		if (contained != 0)
		{
			return new ContourList(first);
		}
		contained = CountContainedVertices(second, first);
		if (contained == first.GetCount())
		{
			return new ContourList(second);
		}
		if (contained != 0)
		{
			return new ContourList(second);
		}
		return new ContourList(first, second);
	}

	private static int CountContainedVertices(Contour2 container, Contour2 contour)
	{
		int contained = 0;
		int index = 0;
		int count = contour.GetCount();
		while (index < count)
		{
			if (container.Contains(contour[index].GetPoint()))
			{
				contained = checked(contained + 1);
			}
			index = checked(index + 1);
		}
		return contained;
	}

	private static Contour2 MergeAll(ContourList contours)
	{
		contours.Prepare(true);
		IList<Contour2> list = contours.GetContours();
		// Walks from the last contour down to index 1, each time bridging it to its nearest
		// contour; the pair is removed and the absorbing contour is reinserted at the front.
		for (int index = checked(list.Count - 1); index > 0; index = checked(index - 1))
		{
			MergeClosest(list, index);
		}
		return list[0];
	}

	private static void MergeClosest(IList<Contour2> contours, int index)
	{
		ClosestPairFinder pair = FindClosestPair(contours, index);
		Contour2 first = contours[pair.GetCountA()];
		Contour2 second = contours[pair.GetCountB()];
		BridgeContours(first, second, pair);
		contours.RemoveAt(pair.GetCountA());
		contours.RemoveAt(pair.GetCountB());
		contours.Insert(0, first);
	}

	private static void BridgeContours(Contour2 first, Contour2 second, ClosestPairFinder pair)
	{
		// The bridge joins the closest vertex pair. Points just past each end along neighbouring
		// edges form a second link; if that link crosses the bridge, the opposite neighbouring
		// edges are used instead. The near points are inserted as vertices, then the second
		// contour's vertex run after its bridge vertex is spliced in after the first's.
		int firstIndex = pair.GetBestIndexA();
		int secondIndex = pair.GetBestIndexB();
		int firstNext;
		int secondNext;
		bool crossed;
		int firstPrevious;
		PointF firstPoint;
		PointF secondPoint;
		LineSegment2 firstEdge;
		checked
		{
			firstPrevious = GetNeighbourIndex(first, firstIndex, false);
			firstNext = GetNeighbourIndex(first, firstIndex, true);
			int secondPrevious = GetNeighbourIndex(second, secondIndex, false);
			secondNext = GetNeighbourIndex(second, secondIndex, true);
			firstEdge = GetEdge(first, firstIndex, firstNext);
			LineSegment2 secondEdge = GetEdge(second, secondIndex, secondPrevious);
			firstPoint = GetNearStartPoint(firstEdge);
			secondPoint = GetNearStartPoint(secondEdge);
			LineSegment2 bridge = new LineSegment2(first[firstIndex].GetPoint(), second[secondIndex].GetPoint());
			LineSegment2 link = new LineSegment2(firstPoint, secondPoint);
			crossed = LineSegment2.Intersect(bridge, link);
		}
		if (crossed)
		{
			checked
			{
				firstEdge = GetEdge(first, firstIndex, firstPrevious);
			}
			LineSegment2 otherEdge = GetEdge(second, secondIndex, secondNext);
			checked
			{
				firstPoint = GetNearStartPoint(firstEdge);
				secondPoint = GetNearStartPoint(otherEdge);
			}
		}
		if (firstPoint != PointF.Empty)
		{
			first.Insert(crossed ? firstIndex : firstNext, new PointSegment(firstPoint));
		}
		if (secondPoint != PointF.Empty)
		{
			second.Insert(crossed ? secondNext : secondIndex, new PointSegment(secondPoint));
		}
		firstNext = GetNeighbourIndex(first, firstIndex, true);
		secondNext = GetNeighbourIndex(second, secondIndex, true);
		first.InsertRange(firstNext, second.GetVertexRun(secondNext));
	}

	private static ClosestPairFinder FindClosestPair(IList<Contour2> contours, int index)
	{
		ClosestPairFinder best = null;
		int otherIndex = 0;
		int count = contours.Count;
		while (otherIndex < count)
		{
			if (index != otherIndex)
			{
				ClosestPairFinder candidate = new ClosestPairFinder(contours[index], contours[otherIndex], index, otherIndex);
				// Keeps the pair with the smallest distance; on a tie the earlier contour wins
				// because the comparison is strict.
				if (best == null || candidate.GetBestDistance() < best.GetBestDistance())
				{
					best = candidate;
				}
			}
			checked
			{
				otherIndex++;
			}
		}
		return best;
	}

	/// <summary>
	/// Wraps at both ends: the previous index of 0 is the last index, and the next index after the
	/// last is 0.
	/// </summary>
	private static int GetNeighbourIndex(Contour2 contour, int index, bool next)
	{
		if (!next)
		{
			if (index == 0)
			{
				return checked(contour.GetCount() - 1);
			}
			return checked(index - 1);
		}
		if (index == checked(contour.GetCount() - 1))
		{
			return 0;
		}
		return checked(index + 1);
	}

	private static LineSegment2 GetEdge(Contour2 contour, int startIndex, int endIndex)
	{
		return new LineSegment2(contour[startIndex].GetPoint(), contour[endIndex].GetPoint());
	}

	private static PointF GetNearStartPoint(LineSegment2 edge)
	{
		return edge.GetPointAt(0.002f);
	}

	private static Contour2 IntersectTwo(Contour2 first, Contour2 second)
	{
		first.Prepare(true);
		second.Prepare(true);
		// The crossings are spliced into copies, so the prepared originals can still be returned
		// when one contour lies inside the other.
		Contour2 firstCopy = first.Copy();
		Contour2 secondCopy = second.Copy();
		bool hasIntersections = FindIntersections(firstCopy, secondCopy);
		return BuildIntersection(firstCopy, secondCopy, hasIntersections, first, second);
	}

	private static Contour2 BuildIntersection(Contour2 firstCopy, Contour2 secondCopy, bool hasIntersections, Contour2 first, Contour2 second)
	{
		if (!hasIntersections)
		{
			ContourList nested = ResolveNested(firstCopy, secondCopy);
			if (nested.GetCount() == 1)
			{
				if ((object)nested[0] != firstCopy)
				{
					return first;
				}
				return second;
			}
			return new Contour2();
		}
		int[] start = new int[1];
		bool startsOnFirst = FindIntersectionStart(firstCopy, secondCopy, start);
		// When no crossing vertex qualifies on either contour, the result is an empty contour.
		if (start[0] == -1)
		{
			return new Contour2();
		}
		Contour2 result = TraceContour(firstCopy, secondCopy, start[0], startsOnFirst, true);
		firstCopy.Reset();
		secondCopy.Reset();
		return result;
	}

	private static bool FindIntersectionStart(Contour2 first, Contour2 second, int[] start)
	{
		// A crossing whose next vertex is also a crossing, or lies inside the other contour, marks
		// the start of the walk; the first contour is searched before the second.
		int index = FindEntryIndex(first, second);
		if (index != -1)
		{
			start[0] = index;
			return true;
		}
		start[0] = FindEntryIndex(second, first);
		return false;
	}

	private static int FindEntryIndex(Contour2 contour, Contour2 other)
	{
		int result = -1;
		int index = 0;
		int count = contour.GetCount();
		while (index < count)
		{
			checked
			{
				if (contour[index].GetKind() == VertexKind.Intersection)
				{
					PointSegment next = contour[contour.WrapIndex(index + 1)];
					if (next.GetKind() == VertexKind.Intersection || other.Contains(next.GetPoint()))
					{
						result = index;
						break;
					}
				}
				index++;
			}
		}
		return result;
	}
}
