/*
 * Locates a point in a mesh by walking from corner to corner. FindNearestEdge picks a start by the
 * squared distance from the point to a corner's next vertex, comparing the caller's corner, the
 * cached activeEdge and corners sampled by keySampler. It checks for a direct vertex or edge hit,
 * then hands off to TraverseEdgesForward. That walk crosses one edge per step until the point
 * matches a vertex or lies on an edge, or the walk is stopped. The cached corner, set by
 * AssignEdge and reset by ClearActiveEdge, is the only state kept between calls.
 */
using System;
using System.Collections.Generic;
using ZenviNor.FileFormats.Cad.CadObjects;
using ZenviNor.FileFormats.Cad.CadObjects.Attributes;
using ZenviNor.FileFormats.Cad.CadObjects.SpatialFilter;
using ZenviNor.FileFormats.Cad.Dwg.CadSpatialFilter;
using ZenviNor.FileFormats.Cad.Dwg.CadSpatialFilter.Geometry;
using ZenviNor.FileFormats.Cad.Dwg.CadSpatialFilter.Meshing;
using ZenviNor.FileFormats.Cad.Dwg.CadSpatialFilter.Secondary;

internal sealed class SegmentIntersector
{
    private readonly KeySampler keySampler;
    private readonly CadModel model;
    /// <summary>
    /// Cached corner that FindNearestEdge tries as a start; a null Node means nothing is cached.
    /// </summary>
    private MeshCorner activeEdge;


    internal SegmentIntersector(CadModel cadModel)
    {
        model = cadModel;
        keySampler = new KeySampler();
    }


    internal void ClearActiveEdge()
    {
        activeEdge.Node = null;
    }


    internal void AssignEdge(ref MeshCorner corner)
    {
        corner.CopyTo(ref activeEdge);
    }


    internal SweepResult TraverseEdgesForward(PointKey2 point, ref MeshCorner corner, bool checkOwner)
    {
        RoundedPoint2D current, left, right;
        double rightSide;
        bool moveBack;
        var leftSide = 0d;
        var neighbor = new MeshCorner();
        var payload = default(TreeLink);
        // The walk starts with left as the next vertex and right as the previous one. Each step
        // replaces one of them with current, so they stay the far ends of the two edges meeting at
        // current.
        left = corner.GetNextVertex();
        right = corner.GetPreviousVertex();
        current = corner.GetVertex();
        while (true)
        {
            // A point within tolerance of current on both axes is reported as OnVertex after
            // stepping the corner to its previous position.
            if (global::System.Math.Abs(current.GetX() - point.GetX()) <
                Geometry2.GetTolerance() &&
                global::System.Math.Abs(current.GetY() - point.GetY()) <
                Geometry2.GetTolerance())
            {
                corner.MovePrevious();
                return SweepResult.OnVertex;
            }
            leftSide = Geometry2.Orientation(left, current, point);
            rightSide = Geometry2.Orientation(current, right, point);
            // A positive leftSide alone steps back through the previous edge, and a positive
            // rightSide alone steps forward through the next edge. When both are positive, the dot
            // product of (current - point) with (right - left) decides, stepping back when it is
            // positive.
            if (leftSide > 0)
            {
                if (rightSide > 0)
                {
                    moveBack = (current.GetX() - point.GetX()) *
                        (right.GetX() -
                         left.GetX()) + (current.GetY() -
                                         point.GetY()) *
                        (right.GetY() -
                         left.GetY()) >
                        0;
                }
                else
                {
                    moveBack = true;
                }
            }
            else if (rightSide > 0)
            {
                moveBack = false;
            }
            else
            {
                // Neither side is positive here. A side within tolerance of zero puts the point on
                // that edge, with the corner moved to match it; otherwise the walk ends with
                // Outside.
                if (global::System.Math.Abs(leftSide) < Geometry2.GetTolerance())
                {
                    corner.MovePrevious();
                    return SweepResult.OnEdge;
                }
                if (global::System.Math.Abs(rightSide) < Geometry2.GetTolerance())
                {
                    corner.MoveNext();
                    return SweepResult.OnEdge;
                }
                return SweepResult.Outside;
            }
            if (moveBack)
            {
                corner.GetPrevious(ref neighbor);
                right = current;
            }
            else
            {
                corner.GetNext(ref neighbor);
                left = current;
            }
            // Crosses the chosen edge by moving corner to the opposite of neighbor, while neighbor
            // keeps the side the walk came from.
            neighbor.GetOpposite(ref corner);
            // With a constrained model and checkOwner set, an edge whose payload owner is not the
            // boundary owner stops the walk with Blocked. Corner is left back on the near side.
            if ((model.IsConstrained() & checkOwner))
            {
                neighbor.GetPayload(out payload);
                if (!((object)payload.GetOwner() ==
                      (object)CadModel.GetBoundaryOwner()))
                {
                    neighbor.CopyTo(ref corner);
                    return SweepResult.Blocked;
                }
            }
            // Landing on the sentinel node also ends the walk with Blocked, and corner is reset to
            // neighbor so it is not left on the sentinel.
            if ((object)corner.Node ==
                (object)CadModel.GetSentinel())
            {
                neighbor.CopyTo(ref corner);
                return SweepResult.Blocked;
            }
            current = corner.GetVertex();
        }
    }


    internal SweepResult FindNearestEdge(PointKey2 point, ref MeshCorner corner)
    {
        RoundedPoint2D vertex;
        double distance;
        RoundedPoint2D otherVertex;
        vertex = corner.GetNextVertex();
        // Distances are squared, which is enough to compare candidates without a square root. The
        // caller's own corner sets the first best value.
        var bestDistance = (point.GetX() -
                            vertex.GetX()) *
                           (point.GetX() -
                            vertex.GetX()) + (point.GetY() -
                                              vertex.GetY()) *
            (point.GetY() -
             vertex.GetY());
        if (activeEdge.Node != null)
        {
            // The cached corner is used only while it is still linked. If its next vertex matches
            // the point within tolerance, it is returned at once as OnVertex.
            if (!MeshCorner.IsUnlinked(activeEdge.Node))
            {
                vertex = activeEdge.GetNextVertex();
                if (global::System.Math.Abs(vertex.GetX() -
                                            point.GetX()) < Geometry2.GetTolerance())
                {
                    if (global::System.Math.Abs(
                            vertex.GetY() -
                            point.GetY()) < Geometry2.GetTolerance())
                    {
                        activeEdge.CopyTo(ref corner);
                        return SweepResult.OnVertex;
                    }
                }
                distance = (point.GetX() -
                            vertex.GetX()) *
                           (point.GetX() -
                            vertex.GetX()) + (point.GetY() -
                                              vertex.GetY()) *
                    (point.GetY() -
                     vertex.GetY());
                if (distance < bestDistance)
                {
                    activeEdge.CopyTo(ref corner);
                    bestDistance = distance;
                }
            }
        }
        keySampler.Prepare(model);
        var candidate = new MeshCorner();
        // Each sampled key indexes model.GetCorners(). One MeshCorner is reused for all samples
        // and copied into corner only when it beats the best distance; unlinked nodes are skipped.
        foreach (var index in keySampler.SampleKeys(model))
        {
            candidate.Node = model.GetCorners()[index];
            if (!MeshCorner.IsUnlinked(candidate.Node))
            {
                vertex = candidate.GetNextVertex();
                distance = (point.GetX() -
                            vertex.GetX()) *
                           (point.GetX() -
                            vertex.GetX()) + (point.GetY() -
                                              vertex.GetY()) *
                    (point.GetY() -
                     vertex.GetY());
                if (distance < bestDistance)
                {
                    candidate.CopyTo(ref corner);
                    bestDistance = distance;
                }
            }
        }
        vertex = corner.GetNextVertex();
        otherVertex = corner.GetPreviousVertex();
        if (global::System.Math.Abs(vertex.GetX() -
                                    point.GetX()) < Geometry2.GetTolerance() &&
            global::System.Math.Abs(vertex.GetY() -
                                    point.GetY()) < Geometry2.GetTolerance())
        {
            return SweepResult.OnVertex;
        }
        if (global::System.Math.Abs(otherVertex.GetX() -
                                    point.GetX()) < Geometry2.GetTolerance() &&
            global::System.Math.Abs(otherVertex.GetY() -
                                    point.GetY()) < Geometry2.GetTolerance())
        {
            corner.MoveNext();
            return SweepResult.OnVertex;
        }
        // A negative orientation against the edge from vertex to otherVertex switches corner to
        // its opposite before walking.
        var orientation = Geometry2.Orientation(vertex, otherVertex, point);
        if (orientation < 0)
        {
            corner.MoveToOpposite();
        }
        else if ((global::System.Math.Abs(orientation) < Geometry2.GetTolerance() && ((vertex.GetX() <
                                                                                       point.GetX()) ==
                                                                                      (point.GetX() <
                                                                                       otherVertex.GetX())) &&
                                                                                    ((vertex.GetY() <
                                                                                      point.GetY()) ==
                                                                                     (point.GetY() <
                                                                                      otherVertex.GetY()))))
        {
            // This case needs the point collinear within tolerance and inside the endpoints on
            // each axis. With vertex (0,0), otherVertex (4,0) and point (2,0), both X tests are
            // true and both Y tests false, so each pair matches and the result is OnEdge. Point
            // (5,0) fails the X pair and goes on to the walk.
            return SweepResult.OnEdge;
        }
        // This walk skips the owner check, so constrained edges do not block it.
        return TraverseEdgesForward(point, ref corner, false);
    }
}
