/*
 * Deletes from a CadModel the faces reached from its hull across edges owned by the outer region,
 * along with faces located at hole points, then runs a NodeTraverser from faces located at region
 * seeds. Rebuild first runs CollectExterior, which walks the hull and queues faces into
 * pendingFaces. It then adds the hole faces and locates the seed faces while the mesh is still
 * whole. Only after that does it let RemoveCollected spread outward from the queued faces and
 * delete them. pendingFaces is the shared work list; visited checks keep a face from being queued
 * a second time.
 */
using System;
using System.Collections.Generic;

internal sealed class GeometryConnector
{
    private readonly CadModel model;
    /// <summary>
    /// Work list of faces to delete; RemoveCollected appends to it while iterating over it, and
    /// Rebuild clears it at the end.
    /// </summary>
    private readonly System.Collections.Generic.List<Curve2> pendingFaces;

    internal GeometryConnector(CadModel a)
    {
        model = a;
        pendingFaces = new System.Collections.Generic.List<Curve2>();
    }

    internal void Rebuild()
    {
        Curve2[] seeds;
        int index, count;
        RoundedPoint2D previous;
        MeshCorner corner;
        corner = default(MeshCorner);
        seeds = null;
        // Runs first so that pendingFaces holds the exterior faces before hole faces are appended;
        // a false result later stops the removal.
        bool collected = CollectExterior();
        if (!model.GetConstraintSet().IsEmpty())
        {
            foreach (PointKey2 hole in model.GetHolePoints())
            {
                if (!model.GetBoundary().Contains(hole))
                {
                    continue;
                }

                // Resets corner to the corner across from the sentinel face; this gives Locate a
                // starting corner and gives the orientation test its next and previous vertices.
                corner.Face = CadModel.GetSentinel();
                corner.Index = 0;
                corner.MoveToOpposite();
                RoundedPoint2D next = corner.GetNextVertex();
                previous = corner.GetPreviousVertex();
                // A hole point for which Orient2D(next, previous, hole) is not strictly positive
                // is skipped, including a point where the result is exactly 0.
                if (!(Geometry2.Orient2D(next, previous, hole) > 0d))
                {
                    continue;
                }

                // Locate moves corner onto the face that contains the hole; a face already marked
                // visited is not queued again.
                if (model.GetLocator().Locate(hole, ref corner) != SweepResult.Outside && !corner.IsVisited())
                {
                    corner.MarkVisited();
                    pendingFaces.Add(corner.Face);
                }
            }
        }

        if (model.GetRegionSeeds().Count > 0)
        {
            count = 0;
            // One slot per seed, in seed order. A slot left as the sentinel means no usable face
            // was found for that seed, and the traversal skips it.
            seeds = new Curve2[model.GetRegionSeeds().Count];
            foreach (IndexedPoint2 seed in model.GetRegionSeeds())
            {
                seeds[count] = CadModel.GetSentinel();
                if (model.GetBoundary().Contains(seed.GetPoint()))
                {
                    corner.Face = CadModel.GetSentinel();
                    corner.Index = 0;
                    corner.MoveToOpposite();
                    RoundedPoint2D w = corner.GetNextVertex();
                    previous = corner.GetPreviousVertex();
                    if (Geometry2.Orient2D(w, previous, seed.GetPoint()) > 0d && model.GetLocator().Locate(seed.GetPoint(), ref corner) != SweepResult.Outside && !corner.IsVisited())
                    {
                        seeds[count] = corner.Face;
                        // The seed's own index is stored on the located face through SetRevision.
                        seeds[count].SetRevision(seed.GetIndex());
                    }
                }

                count++;
            }
        }

        // Faces are removed only when the hull walk finished within the iteration limit. Otherwise
        // the queued faces stay in the model and are only dropped from the list below.
        if (collected && pendingFaces.Count > 0) {
            RemoveCollected();
        }

        {
            NodeTraverser traverser;
            if (seeds != null)
            {
                traverser = new NodeTraverser();
                for (index = 0; index < seeds.Length; index++) {
                    // Compares against the sentinel by reference and skips any seed face for which
                    // MeshCorner.IsUnlinked is true.
                    if ((object)seeds[index] != (object)CadModel.GetSentinel() && !MeshCorner.IsUnlinked(seeds[index])) {
                        traverser.Traverse(seeds[index]);
                    }
                }
            }

            pendingFaces.Clear();
        }
    }

    /// <summary>
    /// Walks once around the hull, starting and ending at the corner across from the sentinel face.
    /// An unvisited edge owned by the outer region queues its face. Any other owner with mark 0
    /// gets mark 1, and the edge's two vertices get flag 1 where it was 0. Returns false once the
    /// count reaches MaxIterations(), leaving earlier marks in place. For example, with a limit of
    /// 3, two edges are handled and the third pass returns false.
    /// </summary>
    private bool CollectExterior()
    {
        int iterations;
        RoundedPoint2D next, previous;
        MeshCorner corner;
        corner = default(MeshCorner);
        MeshCorner opposite;
        opposite = default(MeshCorner);
        MeshCorner start;
        start = default(MeshCorner);
        TreeLink link;
        link = default(TreeLink);
        corner.Face = CadModel.GetSentinel();
        corner.Index = 0;
        corner.MoveToOpposite();
        corner.CopyTo(ref start);
        iterations = 0;
        do
        {
            iterations++;

            if (iterations >= Geometry2.MaxIterations())
            {
                return false;
            }

            if (!corner.IsVisited())
            {
                corner.GetPayload(out link);
                if ((object)link.GetOwner() == (object)CadModel.GetOuterRegion())
                {
                    if (!corner.IsVisited())
                    {
                        corner.MarkVisited();
                        pendingFaces.Add(corner.Face);
                    }
                }
                else if (link.GetOwner().GetMark() == 0)
                {
                    link.GetOwner().SetMark(1);
                    next = corner.GetNextVertex();
                    previous = corner.GetPreviousVertex();
                    if (next.GetFlags() == 0)
                    {
                        next.SetFlags(1);
                    }

                    if (previous.GetFlags() == 0)
                    {
                        previous.SetFlags(1);
                    }
                }
            }

            // MoveNext, then following opposite corners until the opposite side is the sentinel,
            // lands on the next corner along the hull.
            corner.MoveNext();
            corner.GetOppositeNext(ref opposite);
            while ((object)opposite.Face != (object)CadModel.GetSentinel()) {
                opposite.CopyTo(ref corner);
                corner.GetOppositeNext(ref opposite);
            }
        }
        while (!corner.IsSameCorner(start));

        return true;
    }

    /// <summary>
    /// Makes three passes over the queued faces: a flood fill that grows the list, a vertex pass
    /// and an edge pass, each face ending in RemoveCurve.
    /// </summary>
    private void RemoveCollected()
    {
        MeshCorner neighbour;
        int counter;
        MeshCorner corner;
        corner = default(MeshCorner);
        neighbour = default(MeshCorner);
        int g;
        bool isolated;
        RoundedPoint2D j, k, vertex;
        TreeLink link;
        link = default(TreeLink);
        // Count is read again on every iteration, so faces appended below are processed as well;
        // this is how removal spreads face by face.
        for (g = 0; g < pendingFaces.Count; g++)
        {
            corner.Face = pendingFaces[g];
            corner.ClearVisited();
            corner.Index = 0;
            while (corner.Index < 3)
            {
                corner.GetOpposite(ref neighbour);
                corner.GetPayload(out link);
                // The edge leads to the sentinel or to a face already being removed. An owner
                // other than the outer region is released in the model, and a real neighbour has
                // its payload cleared and stays marked visited.
                if ((object)neighbour.Face == (object)CadModel.GetSentinel() || neighbour.IsVisited())
                {
                    if ((object)link.GetOwner() != (object)CadModel.GetOuterRegion())
                    {
                        model.ReleaseOwner(link.GetOwner());
                        if ((object)neighbour.Face != (object)CadModel.GetSentinel())
                        {
                            neighbour.ClearVisited();
                            neighbour.ClearPayload();
                            neighbour.MarkVisited();
                        }
                    }
                }
                else if ((object)link.GetOwner() == (object)CadModel.GetOuterRegion())
                {
                    // The edge is owned by the outer region and the neighbour is still live, so
                    // the neighbour is marked and queued and removal crosses this edge.
                    neighbour.MarkVisited();
                    pendingFaces.Add(neighbour.Face);
                }
                else
                {
                    // The edge has another owner, so the neighbour stays; the link is reset, and
                    // the owner and the neighbour's two vertices get the same marks as in
                    // CollectExterior.
                    link.ResetItem();
                    if (link.GetOwner().GetMark() == 0)
                    {
                        link.GetOwner().SetMark(1);
                    }

                    j = neighbour.GetNextVertex();
                    k = neighbour.GetPreviousVertex();
                    if (j.GetFlags() == 0)
                    {
                        j.SetFlags(1);
                    }

                    if (k.GetFlags() == 0)
                    {
                        k.SetFlags(1);
                    }
                }

                corner.Index += 1;
            }

            // The face is marked after its three edges, so neighbours handled later see this edge
            // as one between two removed faces.
            corner.MarkVisited();
        }

        // No faces are added from here on, so enumerating with foreach does not meet a modified
        // collection.
        foreach (Curve2 face in pendingFaces)
        {
            corner.Face = face;
            corner.Index = 0;
            while (corner.Index < 3)
            {
                vertex = corner.GetNextVertex();
                if (vertex != null)
                {
                    isolated = true;
                    // The vertex is set to null on this corner and on every visited corner around
                    // it, so later corners see null and the vertex is handled only once.
                    corner.SetNextVertex(null);
                    corner.GetPreviousOpposite(ref neighbour);
                    while ((object)neighbour.Face != (object)CadModel.GetSentinel() && !neighbour.IsSameCorner(corner)) {
                        if (neighbour.IsVisited())
                        {
                            neighbour.SetNextVertex(null);
                        }
                        else
                        {
                            isolated = false;
                        }

                        neighbour.MovePreviousOpposite();
                    }

                    // Reaching the sentinel means the fan around the vertex is open, so the other
                    // direction is walked from the opposite-next side as well.
                    if ((object)neighbour.Face == (object)CadModel.GetSentinel()) {
                        corner.GetOppositeNext(ref neighbour);
                        while ((object)neighbour.Face != (object)CadModel.GetSentinel()) {
                            if (neighbour.IsVisited())
                            {
                                neighbour.SetNextVertex(null);
                            }
                            else
                            {
                                isolated = false;
                            }

                            neighbour.MoveOppositeNext();
                        }
                    }

                    // No face left around the vertex is outside the removal set, so the vertex
                    // gets EdgeFlag.Boundary and the boundary vertex count rises by one.
                    if (isolated)
                    {
                        vertex.SetStyle(EdgeFlag.Boundary);
                        CadModel s = model;
                        counter = s.GetBoundaryVertexCount();
                        s.SetBoundaryVertexCount(counter + 1);
                    }
                }

                corner.Index += 1;
            }

            corner.Index = 0;
            while (corner.Index < 3)
            {
                corner.GetOpposite(ref neighbour);
                // A hull edge lowers the edge count by one; an edge to another face detaches that
                // neighbour and raises it by one. For example, a face with one hull edge and two
                // other edges changes the count by -1 + 2 = +1.
                if ((object)neighbour.Face == (object)CadModel.GetSentinel())
                {
                    CadModel v = model;
                    counter = v.GetEdgeCount();
                    v.SetEdgeCount(counter - 1);
                }
                else
                {
                    neighbour.Detach();
                    CadModel w = model;
                    counter = w.GetEdgeCount();
                    w.SetEdgeCount(counter + 1);
                }

                corner.Index += 1;
            }

            model.RemoveCurve(corner.Face);
        }

        pendingFaces.Clear();
    }
}
