/*
 * Builds a Delaunay triangulation of the model's points by sweeping in increasing y: one binary
 * min-heap holds both point events and circle events, ordered by y with x breaking ties. A point
 * event splits the advancing front with two new triangles. A circle event deletes the triangle
 * whose circumcircle top the sweep has reached. After either kind, circle events are queued for
 * the triangles beside the change. A splay tree of randomly sampled front edges, fed about once in
 * ten steps, helps locate the edge above each new point, and nodes whose triangle has changed are
 * purged as Splay meets them. Each event keeps its heap index so a pending circle event can be
 * cancelled in place, and the run ends by walking the hull, releasing the bounding triangles and
 * returning the number of hull steps.
 */
using System;
using System.Collections.Generic;

internal sealed class DelaunayTriangulator
{
    private CadModel model;
    /// <summary>
    /// Holds every splay node created, so Splay can drop stale ones from the list; it is cleared
    /// once the sweep ends.
    /// </summary>
    private List<LayoutNode3> nodes;
    /// <summary>
    /// This x key is given to every circle event and lies below the model's minimum x, which is how
    /// the main loop tells circle events from point events.
    /// </summary>
    private double eventX;

    private static readonly int RandomRange = 10;

    /// <summary>
    /// Static, so the pseudo-random sequence is shared by all instances and continues from one
    /// triangulation to the next.
    /// </summary>
    private static int randomSeed = 1;

    internal int Triangulate(CadModel source)
    {
        model = source;
        // Example: minX 0 and maxX 10 give 10·0 − 9·10 = −90, which is below every point's x.
        eventX = 10d * model.GetBounds().GetMinX() - 9d * model.GetBounds().GetMaxX();
        int count;
        RenderState12 newEvent;
        RenderState12[] heap;
        RoundedPoint2D point;
        LayoutNode3 tree;
        RoundedPoint2D current, first, second, third, start;
        RenderState12 currentEvent;
        MeshCorner hullCorner;
        hullCorner = default(MeshCorner);
        int duplicates;
        RoundedPoint2D previous;
        bool reachedHull;
        MeshCorner leftCorner;
        bool createEvents;
        RoundedPoint2D origin;
        double leftArea, rightArea;
        MeshCorner prevCorner, sideCorner, eventCorner, searchCorner;
        searchCorner = default(MeshCorner);
        leftCorner = default(MeshCorner);
        MeshCorner rightCorner;
        rightCorner = default(MeshCorner);
        MeshCorner nextCorner;
        nextCorner = default(MeshCorner);
        prevCorner = default(MeshCorner);
        sideCorner = default(MeshCorner);

        nodes = new List<LayoutNode3>();
        tree = null;

        // Every point enters the heap first; count then tracks the live heap size and must change
        // by one with each add or remove.
        BuildHeap(out heap);
        count = model.GetPointCount();
        // The two triangles are bonded to each other on all three edge pairs, with left stepping
        // forward and right stepping back, to form the closed starting pair.
        model.AddTriangle(ref leftCorner);
        model.AddTriangle(ref rightCorner);
        leftCorner.LinkOpposite(ref rightCorner);
        leftCorner.MoveNext();
        rightCorner.MovePrevious();
        leftCorner.LinkOpposite(ref rightCorner);
        leftCorner.MoveNext();
        rightCorner.MovePrevious();
        leftCorner.LinkOpposite(ref rightCorner);
        start = heap[0].GetFrame();
        RemoveFromHeap(heap, count, 0);
        count--;
        // Pops points until one differs from the first by more than the tolerance in x or y; each
        // equal point on the way is flagged and counted as a duplicate.
        do
        {
            // The heap ran out before a second distinct point was found, so there are fewer than
            // two distinct points.
            if (count == 0)
            {
                throw new Exception(ResourceStrings2.GetString(-923463660));
            }
            current = heap[0].GetFrame();
            RemoveFromHeap(heap, count, 0);
            count--;
            if (Math.Abs(start.GetX() - current.GetX()) < Geometry2.GetTolerance() && Math.Abs(start.GetY() - current.GetY()) < Geometry2.GetTolerance())
            {
                current.SetStyle(EdgeFlag.Duplicate);
                duplicates = model.GetDuplicateCount();
                model.SetDuplicateCount(duplicates + 1);
            }
        }
        while (Math.Abs(start.GetX() - current.GetX()) < Geometry2.GetTolerance() && Math.Abs(start.GetY() - current.GetY()) < Geometry2.GetTolerance());
        // Both starting triangles now span the edge between start and current, one triangle on
        // each side.
        leftCorner.SetNextVertex(start);
        leftCorner.SetPreviousVertex(current);
        rightCorner.SetNextVertex(current);
        rightCorner.SetPreviousVertex(start);
        leftCorner.GetPrevious(ref hullCorner);
        previous = current;
        while (count > 0)
        {
            currentEvent = heap[0];
            RemoveFromHeap(heap, count, 0);
            count--;
            createEvents = true;
            // Only circle events carry an x key below minX, because eventX is set below it.
            if (currentEvent.GetRatio() < model.GetBounds().GetMinX())
            {
                eventCorner = currentEvent.GetPalette();
                // The neighbours' pending circle events are cancelled because their triangles
                // change once this triangle goes.
                eventCorner.GetOppositeNext(ref nextCorner);
                RemoveCircleEvent(ref nextCorner, heap, ref count);
                eventCorner.GetPreviousOpposite(ref prevCorner);
                RemoveCircleEvent(ref prevCorner, heap, ref count);
                // If the hull corner sits on a neighbour of the removed triangle, it moves to the
                // removed triangle's previous corner.
                if (nextCorner.IsSameCorner(hullCorner))
                {
                    eventCorner.GetPrevious(ref hullCorner);
                }
                model.RemoveTriangle(ref eventCorner);
                eventCorner.SetVertex(null);
                eventCorner.GetPrevious(ref leftCorner);
                eventCorner.GetNext(ref rightCorner);
                leftCorner.GetOpposite(ref nextCorner);
                // Roughly one circle event in ten adds a tree node, keyed by the circumcentre x
                // and the event y.
                if (NextRandom(RandomRange) == 0)
                {
                    eventCorner.MoveToOpposite();
                    first = eventCorner.GetPreviousVertex();
                    second = eventCorner.GetVertex();
                    third = eventCorner.GetNextVertex();
                    tree = InsertCircleNode(tree, leftCorner, first, second, third, currentEvent.GetAngle());
                }
            }
            else
            {
                point = currentEvent.GetFrame();
                // A point within tolerance of the previous point event is only flagged and
                // counted; createEvents is cleared so no circle events follow.
                if (Math.Abs(point.GetX() - previous.GetX()) < Geometry2.GetTolerance() && Math.Abs(point.GetY() - previous.GetY()) < Geometry2.GetTolerance())
                {
                    point.SetStyle(EdgeFlag.Duplicate);
                    duplicates = model.GetDuplicateCount();
                    model.SetDuplicateCount(duplicates + 1);
                    createEvents = false;
                }
                else
                {
                    previous = point;
                    // This call splays the tree toward the point, and the tree it returns replaces
                    // the old one.
                    tree = LocateEdge(tree, hullCorner, point, ref searchCorner, out reachedHull);
                    hullCorner.CopyTo(ref searchCorner);
                    reachedHull = false;
                    // Walks along the front from the hull corner while the point lies past the
                    // current edge, stopping early if the walk comes back to the hull corner.
                    while (!reachedHull && IsPastEdge(ref searchCorner, point))
                    {
                        searchCorner.MovePreviousOpposite();
                        reachedHull = searchCorner.IsSameCorner(hullCorner);
                    }
                    // Any circle event pending on the edge being split is cancelled before the new
                    // triangles replace it.
                    RemoveCircleEvent(ref searchCorner, heap, ref count);
                    searchCorner.CopyTo(ref prevCorner);
                    searchCorner.GetOpposite(ref nextCorner);
                    // Two new triangles span the edge from origin to the new point; they bond to
                    // each other on two edges and to nextCorner and prevCorner on the third.
                    model.AddTriangle(ref leftCorner);
                    model.AddTriangle(ref rightCorner);
                    origin = prevCorner.GetPreviousVertex();
                    leftCorner.SetNextVertex(origin);
                    leftCorner.SetPreviousVertex(point);
                    rightCorner.SetNextVertex(point);
                    rightCorner.SetPreviousVertex(origin);
                    leftCorner.LinkOpposite(ref rightCorner);
                    leftCorner.MoveNext();
                    rightCorner.MovePrevious();
                    leftCorner.LinkOpposite(ref rightCorner);
                    leftCorner.MoveNext();
                    rightCorner.MovePrevious();
                    leftCorner.LinkOpposite(ref nextCorner);
                    rightCorner.LinkOpposite(ref prevCorner);
                    // If the search stopped on the hull corner without wrapping around, the hull
                    // corner moves to the new left triangle.
                    if (!reachedHull && prevCorner.IsSameCorner(hullCorner))
                    {
                        leftCorner.CopyTo(ref hullCorner);
                    }
                    // The first draw inserts the left corner about one time in ten; otherwise a
                    // second draw inserts the right triangle's next corner, so about 19% of points
                    // add a node.
                    if (NextRandom(RandomRange) == 0)
                    {
                        tree = InsertNode(tree, leftCorner, point);
                    }
                    else if (NextRandom(RandomRange) == 0)
                    {
                        rightCorner.GetNext(ref sideCorner);
                        tree = InsertNode(tree, sideCorner, point);
                    }
                }
            }
            if (!createEvents)
            {
                continue;
            }

            // A positive cross product for nextCorner's vertex and the left edge means a
            // circumcircle lies ahead of the sweep, so a circle event is queued at that circle's
            // top.
            first = nextCorner.GetVertex();
            second = leftCorner.GetPreviousVertex();
            third = leftCorner.GetVertex();
            leftArea = Geometry2.CrossProduct(first, second, third);
            if (leftArea > 0d)
            {
                newEvent = new RenderState12();
                newEvent.SetRatio(eventX);
                newEvent.SetAngle(ComputeCircleEventY(first, second, third, leftArea));
                newEvent.SetPalette(leftCorner);
                AddToHeap(heap, count, newEvent);
                count++;
                // The event is stored in the corner's next-vertex slot, where RemoveCircleEvent
                // finds it to cancel it.
                leftCorner.SetNextVertex(new ScopedItem(newEvent, 0));
            }

            // Same check as above for the right side, using prevCorner's vertex.
            first = rightCorner.GetVertex();
            second = rightCorner.GetNextVertex();
            third = prevCorner.GetVertex();
            rightArea = Geometry2.CrossProduct(first, second, third);
            if (!(rightArea > 0d))
            {
                continue;
            }
            newEvent = new RenderState12();
            newEvent.SetRatio(eventX);
            newEvent.SetAngle(ComputeCircleEventY(first, second, third, rightArea));
            newEvent.SetPalette(prevCorner);
            AddToHeap(heap, count, newEvent);
            count++;
            prevCorner.SetNextVertex(new ScopedItem(newEvent, 0));
        }
        // The splay tree is no longer needed once the sweep ends.
        nodes.Clear();
        hullCorner.MovePrevious();
        return FinishTriangulation(ref hullCorner);
    }

    /// <summary>
    /// Sift-up insert into slot size. The caller increments its count afterwards. Every move
    /// updates SetLevel so each event always knows its own heap index.
    /// </summary>
    private void AddToHeap(RenderState12[] heap, int size, RenderState12 item)
    {
        int index;
        bool moving;
        double itemY, itemX = item.GetRatio();
        itemY = item.GetAngle();
        index = size;
        moving = index > 0;
        while (moving)
        {
            // The parent of slot i is (i−1)/2; for example, slot 5 has parent 2.
            int parent = index - 1 >> 1;
            // The parent stays above the item when its y is lower, or when the two y values match
            // within tolerance and the parent's x is not greater.
            if (heap[parent].GetAngle() < itemY || (Math.Abs(heap[parent].GetAngle() - itemY) < Geometry2.GetTolerance() && heap[parent].GetRatio() <= itemX))
            {
                moving = false;
                continue;
            }
            heap[index] = heap[parent];
            heap[index].SetLevel(index);
            index = parent;
            moving = index > 0;
        }
        heap[index] = item;
        item.SetLevel(index);
    }

    /// <summary>
    /// Moves the item at index down to its final slot by swapping it with the smaller child,
    /// comparing y first and then x on a tolerance tie.
    /// </summary>
    private void SiftDown(RenderState12[] heap, int size, int index)
    {
        int smallest;
        int child;
        int sibling;
        RenderState12 item = heap[index];
        bool moving;
        double itemY, itemX = item.GetRatio();
        itemY = item.GetAngle();
        // The children of slot i are 2i+1 and 2i+2; for example, slot 1 has children 3 and 4.
        child = 2 * index + 1;
        moving = child < size;
        while (moving)
        {
            if (heap[child].GetAngle() < itemY || (Math.Abs(heap[child].GetAngle() - itemY) < Geometry2.GetTolerance() && heap[child].GetRatio() < itemX))
            {
                smallest = child;
            }
            else
            {
                smallest = index;
            }
            sibling = child + 1;
            if (sibling < size)
            {
                if (heap[sibling].GetAngle() < heap[smallest].GetAngle() || (Math.Abs(heap[sibling].GetAngle() - heap[smallest].GetAngle()) < Geometry2.GetTolerance() && heap[sibling].GetRatio() < heap[smallest].GetRatio()))
                {
                    smallest = sibling;
                }
            }
            if (smallest == index)
            {
                moving = false;
                continue;
            }
            heap[index] = heap[smallest];
            heap[index].SetLevel(index);
            heap[smallest] = item;
            item.SetLevel(smallest);
            index = smallest;
            child = 2 * index + 1;
            moving = child < size;
        }
    }

    /// <summary>
    /// Fills the removed slot with the last event, sifts it up when the slot is not the root, then
    /// sifts it down over size−1. The caller must decrement its count afterwards.
    /// </summary>
    private void RemoveFromHeap(RenderState12[] heap, int size, int index)
    {
        int parent;
        RenderState12 last = heap[size - 1];
        if (index > 0)
        {
            bool moving;
            double lastY, lastX = last.GetRatio();
            lastY = last.GetAngle();
            do
            {
                parent = index - 1 >> 1;
                if (heap[parent].GetAngle() < lastY || (Math.Abs(heap[parent].GetAngle() - lastY) < Geometry2.GetTolerance() && heap[parent].GetRatio() <= lastX))
                {
                    moving = false;
                    continue;
                }
                heap[index] = heap[parent];
                heap[index].SetLevel(index);
                index = parent;
                moving = index > 0;
            }
            while (moving);
        }
        heap[index] = last;
        last.SetLevel(index);
        SiftDown(heap, size - 1, index);
    }

    private void BuildHeap(out RenderState12[] heap)
    {
        RenderState12 pointEvent;
        int size;
        // Capacity leaves room for circle events alongside the points; for example, 4 points give
        // 6 slots.
        int capacity = 3 * model.GetPointCount() / 2;

        heap = new RenderState12[capacity];
        size = 0;

        foreach (RoundedPoint2D vertex in model.GetPoints())
        {
            pointEvent = new RenderState12();
            pointEvent.SetFrame(vertex);
            pointEvent.SetRatio(vertex.GetX());
            pointEvent.SetAngle(vertex.GetY());
            AddToHeap(heap, size++, pointEvent);
        }
    }

    /// <summary>
    /// Splay step keyed by a point. The GetParentNode link holds nodes whose edge the point is not
    /// past, and the GetNextSibling link holds those it is past. corner receives the last visited
    /// edge the point is past, and the return value is the new root.
    /// </summary>
    private LayoutNode3 Splay(LayoutNode3 node, PointKey2 point, ref MeshCorner corner)
    {
        if (node == null)
        {
            return null;
        }
        LayoutNode3 child, grandChild, leftTree, rightTree, last;

        // A node counts as live only while its corner's previous vertex is still the vertex
        // recorded at insertion; otherwise it is removed at the end of this method.
        if ((PointKey2)node.GetStyle().GetPreviousVertex() == (PointKey2)node.GetTransform())
        {
            MeshCorner nodeCorner = node.GetStyle();
            bool isLeft = IsPastEdge(ref nodeCorner, point);
            node.SetStyle(nodeCorner);
            // The point is past this edge, so the corner is remembered as the best match and the
            // search continues down the GetNextSibling side.
            if (isLeft)
            {
                node.GetStyle().CopyTo(ref corner);
                child = node.GetNextSibling();
            }
            else
            {
                child = node.GetParentNode();
            }
            if (child == null)
            {
                return node;
            }
            // A stale child is splayed first so it is purged; if nothing remains on that side, the
            // link is cut and node stays the root.
            if ((PointKey2)child.GetStyle().GetPreviousVertex() != (PointKey2)child.GetTransform())
            {
                child = Splay(child, point, ref corner);
                if (child == null)
                {
                    if (isLeft)
                    {
                        node.SetNextSibling(null);
                    }
                    else
                    {
                        node.SetParentNode(null);
                    }
                    return node;
                }
            }
            nodeCorner = child.GetStyle();
            bool childIsLeft = IsPastEdge(ref nodeCorner, point);
            child.SetStyle(nodeCorner);
            if (childIsLeft)
            {
                child.GetStyle().CopyTo(ref corner);
                grandChild = Splay(child.GetNextSibling(), point, ref corner);
                child.SetNextSibling(grandChild);
            }
            else
            {
                grandChild = Splay(child.GetParentNode(), point, ref corner);
                child.SetParentNode(grandChild);
            }
            // No grandchild is left, so a single rotation lifts child to the root.
            if (grandChild == null)
            {
                if (isLeft)
                {
                    node.SetNextSibling(child.GetParentNode());
                    child.SetParentNode(node);
                }
                else
                {
                    node.SetParentNode(child.GetNextSibling());
                    child.SetNextSibling(node);
                }
                return child;
            }
            // Double rotation lifting grandChild to the root, in zig-zig form when both steps go
            // the same way and zig-zag form otherwise.
            if (childIsLeft)
            {
                if (isLeft)
                {
                    node.SetNextSibling(child.GetParentNode());
                    child.SetParentNode(node);
                }
                else
                {
                    node.SetParentNode(grandChild.GetNextSibling());
                    grandChild.SetNextSibling(node);
                }
                child.SetNextSibling(grandChild.GetParentNode());
                grandChild.SetParentNode(child);
            }
            else
            {
                if (isLeft)
                {
                    node.SetNextSibling(grandChild.GetParentNode());
                    grandChild.SetParentNode(node);
                }
                else
                {
                    node.SetParentNode(child.GetNextSibling());
                    child.SetNextSibling(node);
                }
                child.SetParentNode(grandChild.GetNextSibling());
                grandChild.SetNextSibling(child);
            }
            return grandChild;
        }
        // Stale node: both subtrees are splayed and the node is dropped. The subtrees are then
        // joined by hanging one root under the other, or by appending the right tree at the end of
        // the left tree's GetNextSibling chain.
        leftTree = Splay(node.GetParentNode(), point, ref corner);
        rightTree = Splay(node.GetNextSibling(), point, ref corner);
        nodes.Remove(node);
        if (leftTree == null)
        {
            return rightTree;
        }
        if (rightTree == null)
        {
            return leftTree;
        }
        if (leftTree.GetNextSibling() == null)
        {
            leftTree.SetNextSibling(rightTree.GetParentNode());
            rightTree.SetParentNode(leftTree);
            return rightTree;
        }
        if (rightTree.GetParentNode() == null)
        {
            rightTree.SetParentNode(leftTree.GetNextSibling());
            leftTree.SetNextSibling(rightTree);
            return leftTree;
        }
        last = leftTree.GetNextSibling();
        while (last.GetNextSibling() != null)
        {
            last = last.GetNextSibling();
        }
        last.SetNextSibling(rightTree);
        return leftTree;
    }

    /// <summary>
    /// Makes a new root for the corner, keyed by the corner's current previous vertex. It splits
    /// the old root to one side by testing point against that root's edge, so the tree should
    /// already be splayed to point.
    /// </summary>
    private LayoutNode3 InsertNode(LayoutNode3 tree, MeshCorner corner, PointKey2 point)
    {
        LayoutNode3 node = new LayoutNode3();
        nodes.Add(node);

        MeshCorner nodeCorner = node.GetStyle();
        corner.CopyTo(ref nodeCorner);
        node.SetStyle(nodeCorner);
        node.SetTransform(corner.GetPreviousVertex());
        if (tree == null)
        {
            node.SetParentNode(null);
            node.SetNextSibling(null);
        }
        else
        {
            nodeCorner = tree.GetStyle();
            bool isLeft = IsPastEdge(ref nodeCorner, point);
            tree.SetStyle(nodeCorner);
            if (isLeft)
            {
                node.SetParentNode(tree);
                node.SetNextSibling(tree.GetNextSibling());
                tree.SetNextSibling(null);
            }
            else
            {
                node.SetParentNode(tree.GetParentNode());
                node.SetNextSibling(tree);
                tree.SetParentNode(null);
            }
        }
        return node;
    }

    /// <summary>
    /// Inserts a node for a circle event, keyed by the circumcentre's x and the event's y, after
    /// splaying the tree to that key.
    /// </summary>
    private LayoutNode3 InsertCircleNode(LayoutNode3 tree, MeshCorner corner, RoundedPoint2D a, RoundedPoint2D b, RoundedPoint2D c, double y)
    {
        double dy1, dy2, dx1;
        PointKey2 center;
        double area, lengthA, lengthB;

        MeshCorner found;
        found = default(MeshCorner);

        area = Geometry2.CrossProduct(a, b, c);
        dx1 = a.GetX() - c.GetX();
        dy1 = a.GetY() - c.GetY();
        double dx2 = b.GetX() - c.GetX();
        dy2 = b.GetY() - c.GetY();
        lengthA = dx1 * dx1 + dy1 * dy1;
        lengthB = dx2 * dx2 + dy2 * dy2;
        // Example: a=(0,0), b=(2,0), c=(0,2) with area 4 give 0 − (−2·8 − (−2)·4)/8 = 1, which is
        // the circumcentre x.
        center = new PointKey2(c.GetX() - (dy1 * lengthB - dy2 * lengthA) / (2.0 * area), y);
        return InsertNode(Splay(tree, center, ref found), corner, center);
    }

    /// <summary>
    /// Tests whether the point lies past the front boundary between the edge's endpoints, and adds
    /// one to the Naks counter per call.
    /// </summary>
    private bool IsPastEdge(ref MeshCorner corner, PointKey2 point)
    {
        NetworkCounters.SetNaks(NetworkCounters.Naks() + 1L);
        RoundedPoint2D from = corner.GetPreviousVertex();
        RoundedPoint2D to = corner.GetVertex();

        // When from is the lower endpoint (lower y, or the same y and lower x), a point with x at
        // or beyond to's x is past at once. Otherwise, a point with x at or before from's x is not
        // past.
        if (from.GetY() < to.GetY() || (Math.Abs(from.GetY() - to.GetY()) < Geometry2.GetTolerance() && from.GetX() < to.GetX()))
        {
            if (point.GetX() >= to.GetX())
            {
                return true;
            }
        }
        else if (point.GetX() <= from.GetX())
        {
            return false;
        }
        double fromDy, toDy;
        double fromDx = from.GetX() - point.GetX();
        fromDy = from.GetY() - point.GetY();
        double toDx = to.GetX() - point.GetX();
        toDy = to.GetY() - point.GetY();
        // Example: from=(0,0), to=(2,2), p=(1,0) gives 0·5 > 2·1, which is false, so the point is
        // not past the edge.
        return fromDy * (toDx * toDx + toDy * toDy) > toDy * (fromDx * fromDx + fromDy * fromDy);
    }

    /// <summary>
    /// Returns the y of the circumcircle's top, which is the centre's y plus the radius
    /// √(|ac|²·|bc|²·|ab|²)/(2·area). Each call adds one to the Pings counter.
    /// </summary>
    private double ComputeCircleEventY(RoundedPoint2D a, RoundedPoint2D b, RoundedPoint2D c, double area)
    {
        NetworkCounters.SetPings(NetworkCounters.Pings() + 1L);
        double num = a.GetX() - c.GetX();
        double num2 = a.GetY() - c.GetY();
        double num3 = b.GetX() - c.GetX();
        double num4 = b.GetY() - c.GetY();
        double dif3x = a.GetX() - b.GetX();
        double dif3y = a.GetY() - b.GetY();
        double num5 = num * num + num2 * num2;
        double num6 = num3 * num3 + num4 * num4;
        double num7 = dif3x * dif3x + dif3y * dif3y;
        // Example: a=(0,0), b=(2,0), c=(0,2) with area 4 give 2 + (0 − 8 + √128)/8 ≈ 2.414, which
        // is the centre (1,1) plus √2.
        return c.GetY() + (num * num6 - num3 * num5 + Math.Sqrt(num5 * num6 * num7)) / (2.0 * area);
    }

    /// <summary>
    /// Cancels a pending circle event by reading its heap index from the ScopedItem stored in the
    /// corner's next-vertex slot, then clears the slot so the event cannot be removed twice.
    /// </summary>
    private void RemoveCircleEvent(ref MeshCorner corner, RenderState12[] heap, ref int count)
    {
        ScopedItem item = corner.GetNextVertex() as ScopedItem;
        if ((PointKey2)item != null)
        {
            int index = item.GetContext().GetLevel();
            RemoveFromHeap(heap, count, index);

            count--;
            corner.SetNextVertex(null);
        }
    }

    /// <summary>
    /// Splays the tree toward the point, then walks via MovePreviousOpposite from the corner Splay
    /// found while the point is past the edge, and reports whether the walk returned to the hull.
    /// </summary>
    private LayoutNode3 LocateEdge(LayoutNode3 tree, MeshCorner hull, RoundedPoint2D point, ref MeshCorner corner, out bool reachedHull)
    {
        hull.CopyTo(ref corner);

        tree = Splay(tree, point, ref corner);
        bool flag = false;
        while (!flag && IsPastEdge(ref corner, point))
        {
            corner.MovePreviousOpposite();
            flag = corner.IsSameCorner(hull);
        }
        reachedHull = flag;
        return tree;
    }

    private int FinishTriangulation(ref MeshCorner hull)
    {
        int num = 0;
        RoundedPoint2D vertex;
        // Hull vertices are marked only when the model's options do not ask to skip hull marking.
        bool flag = !model.GetOptions().GetSkipHullMarking();

        MeshCorner outer;
        outer = default;

        MeshCorner walker;
        walker = default;

        MeshCorner next;
        next = default;

        hull.GetPrevious(ref outer);
        outer.MoveToOpposite();
        // Stores the corner just outside the hull as corner 0 of the shared outer triangle.
        CadModel.GetOuterTriangle().GetCorners()[0] = outer;

        hull.CopyTo(ref walker);
        // Steps once around the hull, marking each unflagged vertex on a real triangle with flag
        // 1. The next triangle is read through the opposite link before the current one is
        // released, since a released triangle can no longer be followed. The return value is the
        // number of steps.
        do
        {
            num++;
            walker.GetNext(ref next);
            walker.MovePrevious();
            walker.MoveToOpposite();
            if (flag && !ReferenceEquals(walker.Triangle, CadModel.GetOuterTriangle()))
            {
                vertex = walker.GetNextVertex();
                if (vertex.GetFlags() == 0)
                {
                    vertex.SetFlags(1);
                }
            }
            walker.Detach();
            next.GetOpposite(ref walker);
            model.ReleaseTriangle(next.Triangle);
        }
        while (!walker.IsSameCorner(hull));
        return num;
    }

    /// <summary>
    /// Linear congruential generator returning 0 to range−1; for example, the first call moves the
    /// seed from 1 to 152255, and 152255 / (71402+1) gives 2.
    /// </summary>
    private int NextRandom(int range)
    {
        randomSeed = (randomSeed * 1366 + 150889) % 714025;
        return randomSeed / (714025 / range + 1);
    }
}
