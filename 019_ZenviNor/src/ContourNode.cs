/*
 * Holds one piece of a contour between a start point and an end point, linked to neighbouring
 * nodes in a doubly linked list, plus points lying on the piece kept sorted by distance from the
 * start. AddSegment may move the start out to a new point, and BuildChains splits the piece at its
 * disabled points into sets of sub-nodes. The isAscending direction is fixed in the constructor
 * and decides in AddSegment whether a point lies before the start.
 */
using System;
using System.Collections.Generic;

internal sealed class ContourNode
{
    private List<PointWithFlag> segments;

    private ContourNode previous;

    private ContourNode next;

    /// <summary>
    /// True when start comes before end, compared on X first, then Y, then Z; it is set once in the
    /// constructor and never changes.
    /// </summary>
    private bool isAscending;

    private ZenviNor.Primitives.Point3D start;

    private ZenviNor.Primitives.Point3D end;

    private bool hasStartLink;

    private bool hasEndLink;

    internal ContourNode(ZenviNor.Primitives.Point3D start, bool startGrip, ZenviNor.Primitives.Point3D end, bool endGrip)
    {
        SetStart(start);
        SetStartLink(startGrip);
        SetEnd(end);
        SetEndLink(endGrip);
        segments = new List<PointWithFlag>();
        // Example: start (0,1,0) and end (0,-2,0) share X, so Y decides, and 1 > -2 gives false;
        // identical points give true.
        if (Math.Abs(GetStart().X - GetEnd().X) < double.Epsilon)
        {
            if (Math.Abs(GetStart().Y - GetEnd().Y) < double.Epsilon)
            {
                if (Math.Abs(GetStart().Z - GetEnd().Z) < double.Epsilon)
                {
                    isAscending = true;
                }
                else
                {
                    isAscending = GetStart().Z < GetEnd().Z;
                }
            }
            else
            {
                isAscending = GetStart().Y < GetEnd().Y;
            }
        }
        else
        {
            isAscending = GetStart().X < GetEnd().X;
        }
    }

    internal ContourNode GetPrevious()
    {
        return previous;
    }

    internal void SetPrevious(ContourNode vert42)
    {
        if (vert42 == null)
        {
            return;
        }

        // Returning when the link already exists ends the mutual calls between SetPrevious and
        // SetNext after one round.
        if (previous == vert42)
        {
            return;
        }

        previous = vert42;
        if (previous.GetNext() != this)
        {
            previous.SetNext(this);
        }
    }

    internal ContourNode GetNext()
    {
        return next;
    }

    internal void SetNext(ContourNode vert4)
    {
        if (vert4 == null)
        {
            return;
        }

        if (next == vert4)
        {
            return;
        }

        next = vert4;
        if (next.GetPrevious() != this)
        {
            next.SetPrevious(this);
        }
    }

    internal ZenviNor.Primitives.Point3D GetStart()
    {
        return start;
    }

    private void SetStart(ZenviNor.Primitives.Point3D stuff)
    {
        start = stuff;
    }

    internal ZenviNor.Primitives.Point3D GetEnd()
    {
        return end;
    }

    private void SetEnd(ZenviNor.Primitives.Point3D stuff)
    {
        end = stuff;
    }

    internal bool HasStartLink()
    {
        return hasStartLink;
    }

    private void SetStartLink(bool stuff)
    {
        hasStartLink = stuff;
    }

    internal bool HasEndLink()
    {
        return hasEndLink;
    }

    private void SetEndLink(bool stuff)
    {
        hasEndLink = stuff;
    }

    internal bool HasSegments()
    {
        return segments.Count > 0;
    }

    /// <summary>
    /// A point equal to the start goes first. Otherwise, if it lies before the start along the
    /// node's direction, judged on the first axis where the two differ, it becomes the new start.
    /// It is then inserted before the first stored point farther from the start, so the list stays
    /// sorted by distance and ties go after existing points.
    /// </summary>
    internal void AddSegment(PointWithFlag vtxl)
    {
        if (Math.Abs(GetStart().X - vtxl.GetLocation().X) < double.Epsilon)
        {
            if (Math.Abs(GetStart().Y - vtxl.GetLocation().Y) < double.Epsilon)
            {
                if (Math.Abs(GetStart().Z - vtxl.GetLocation().Z) < double.Epsilon)
                {
                    segments.Insert(0, vtxl);
                    return;
                }

                if (GetStart().Z < vtxl.GetLocation().Z && !isAscending || GetStart().Z > vtxl.GetLocation().Z && isAscending)
                {
                    SetStart(vtxl.GetLocation());
                }
            }
            else if (GetStart().Y < vtxl.GetLocation().Y && !isAscending || GetStart().Y > vtxl.GetLocation().Y && isAscending)
            {
                SetStart(vtxl.GetLocation());
            }
        }
        else if (GetStart().X < vtxl.GetLocation().X && !isAscending || GetStart().X > vtxl.GetLocation().X && isAscending)
        {
            SetStart(vtxl.GetLocation());
        }

        // Example: ascending start (0,0,0) and point (-1,0,0) move the start to (-1,0,0), so this
        // point's distance is 0 and it lands ahead of every point farther away.
        double tmp = ZenviNor.Primitives.Point3D.Distance(GetStart(), vtxl.GetLocation());
        for (int i = 0; i < segments.Count; i++)
        {
            if (tmp < ZenviNor.Primitives.Point3D.Distance(GetStart(), segments[i].GetLocation()))
            {
                segments.Insert(i, vtxl);
                return;
            }
        }

        segments.Add(vtxl);
    }

    /// <summary>
    /// Walks the sorted points and returns one set per piece, each holding a single sub-node
    /// between neighbouring points. The last piece may also carry the end link and earlier nodes
    /// that have no points. With no points the result is an empty array.
    /// </summary>
    internal IndexedItemSet[] BuildChains()
    {
        List<IndexedItemSet> polys = new List<IndexedItemSet>();
        List<ContourNode> points = new List<ContourNode>();
        for (int i = 0; i < segments.Count;)
        {
            var segment = segments[i];
            // A disabled point closes a set. The first one links from the start only when
            // hasStartLink is true and otherwise yields an empty set; later ones link from the
            // point before it.
            if (segment.GetEnabled() == false)
            {
                if (polys.Count == 0)
                {
                    if (HasStartLink() == true)
                    {
                        points.Add(new ContourNode(GetStart(), true, segment.GetLocation(), true));
                    }
                }
                else
                {
                    // polys is non-empty here, so an earlier iteration ran and i - 1 is a valid
                    // index.
                    points.Add(new ContourNode(segments[i - 1].GetLocation(), true, segment.GetLocation(), true));
                }

                i++;
                polys.Add(new IndexedItemSet(points.ToArray()));
                points = new List<ContourNode>();
                continue;
            }

            i++;
            if (i >= segments.Count)
            {
                if (HasEndLink() == true)
                {
                    points.Add(new ContourNode(segment.GetLocation(), true, GetEnd(), true));
                    // Appends earlier nodes, walking backwards through the list, for as long as
                    // they hold no points of their own.
                    for (ContourNode polyline = this;
                         polyline.GetPrevious() != null && polyline.GetPrevious().HasSegments() == false;
                         polyline = polyline.GetPrevious())
                    {
                        points.Add(polyline.GetPrevious());
                    }
                }

                polys.Add(new IndexedItemSet(points.ToArray()));
                points = new List<ContourNode>();
            }
            else
            {
                var nextSegment = segments[i];
                points.Add(new ContourNode(segment.GetLocation(), true, nextSegment.GetLocation(), true));
                // A disabled next point has already been used as this sub-node's end, so it is
                // skipped rather than producing a set of its own.
                if (nextSegment.GetEnabled() == false)
                {
                    i++;
                }

                polys.Add(new IndexedItemSet(points.ToArray()));
                points = new List<ContourNode>();
            }
        }

        return polys.ToArray();
    }
}
