/*
 * Walks outward from a starting edge across neighbouring triangles, using an explicit integer
 * stack instead of recursion. Each edge index maps to triangle edge / 3. Each triangle is marked
 * visited once, and the registrar's index is reset for it. The first time an item value is
 * reached, it is marked completed and registered with the edge that reached it. Clear and Trim do
 * nothing.
 */
using System;

internal sealed class CellWalker2<T0> : VisitTracker<T0>
    where T0 : ValueSource2
{
    private ResourceRegistrar<T0> registrar;

    private IntStack stack = new IntStack();

    public CellWalker2(T0 values, ResourceRegistrar<T0> resourceRegistrar)
    {
        registrar = resourceRegistrar;
        Initialize(values, resourceRegistrar);
    }

    /// <summary>
    /// This overload takes the value source from the registrar instead of receiving it as an
    /// argument.
    /// </summary>
    public CellWalker2(ResourceRegistrar<T0> resourceRegistrar)
    {
        source = resourceRegistrar.GetItem();
        registrar = resourceRegistrar;
        Initialize(source, resourceRegistrar);
    }

    public override bool Contains(int edge)
    {
        stack.Clear();
        stack.Push(edge);
        int triangle, target, previous, next;
        // Both items of the starting edge are registered before the walk, so they are recorded
        // even though the loop below may reach them again.
        int first = source.GetItemSize(source.AdjustToMultipleOfThree(edge));
        int second = source.GetItemSize(source.ComputeOffset(edge));

        if (!IsCompleted(first))
        {
            MarkCompleted(first);
            registrar.Register(first, source.AdjustToMultipleOfThree(edge));
        }

        if (!IsCompleted(second))
        {
            MarkCompleted(second);
            registrar.Register(second, source.ComputeOffset(edge));
        }

        while (stack.Count() > 0)
        {
            edge = stack[stack.Count() - 1];
            triangle = edge / 3;

            // Negative edges and edges in triangles already visited are popped without further
            // work.
            if (edge < 0 || IsVisited(triangle))
            {
                stack.RemoveAt(stack.Count() - 1);
                continue;
            }

            while (true)
            {
                triangle = edge / 3;
                MarkVisited(triangle);
                registrar.ResetIndex(triangle);
                target = source.GetItemSize(edge);
                bool boundary;
                boundary = source.IsBoundary(target);

                // Registering a new item that is not on a boundary moves the walk to the previous
                // edge within the same loop, so the walk keeps circling that item before it
                // branches.
                if (!IsCompleted(target))
                {
                    MarkCompleted(target);
                    registrar.Register(target, edge);

                    if (!boundary)
                    {
                        edge = source.ComputePrevious(edge);
                        continue;
                    }
                }

                previous = source.ComputePrevious(edge);
                next = source.ScaleValue(edge);
                int previousTriangle;
                // A negative neighbour edge maps to triangle -1 instead of being divided.
                previousTriangle = previous < 0 ? -1 : previous / 3;
                int nextTriangle;
                nextTriangle = next < 0 ? -1 : next / 3;

                // If exactly one neighbour triangle is unvisited, the walk continues into it
                // without touching the stack. If both are visited, the walk ends here and its
                // stack entry is popped.
                if (IsVisited(previousTriangle))
                {
                    if (IsVisited(nextTriangle))
                    {
                        stack.RemoveAt(stack.Count() - 1);
                        break;
                    }

                    edge = next;
                }
                else
                {
                    if (!IsVisited(nextTriangle))
                    {
                        // If both neighbours are unvisited, the current entry is replaced by next
                        // and previous is pushed on top. The previous side is therefore explored
                        // first, and next is resumed later.
                        stack[stack.Count() - 1] = next;
                        stack.Push(previous);
                        break;
                    }

                    edge = previous;
                }
            }
        }

        // The result is true for every input.
        return true;
    }

    public override void Clear()
    {
    }

    public override void Trim()
    {
    }
}
