/*
 * Runs a depth-first walk over triangle corner indexes with an IntStack. It marks triangles
 * visited and edges completed through VisitTracker state, and registers each newly completed edge
 * with TableWriter. Contains returns true for an already visited group or once the stack drains,
 * and false as soon as any edge lookup gives -1. Trim and Clear do nothing.
 */
using ZenviNor.FileFormats.Cad;

internal sealed class ClauseSolver : VisitTracker<TriangleMeshTopology>
{
    public ClauseSolver(TriangleMeshTopology topology, ResourceRegistrar<TriangleMeshTopology> registrar)
    {
        this.Initialize(topology, registrar);
    }

    public override bool Contains(int index)
    {
        if (this.IsVisitedGroup(index))
        {
            return true;
        }

        // The stack is reset with bwwf and seeded with the start index. Both edges of that corner
        // are resolved first, and either lookup returning -1 ends the call with false.
        this.stack.bwwf();
        this.stack.bwwd(index);
        int firstEdge = this.EdgeTable.GetItemSize(this.EdgeTable.AdjustToMultipleOfThree(index));
        int secondEdge = this.EdgeTable.GetItemSize(this.EdgeTable.ComputeOffset(index));
        if (firstEdge == -1 || secondEdge == -1)
        {
            return false;
        }

        // The completed mark ensures each edge is registered with TableWriter at most once.
        if (!this.IsCompleted(firstEdge))
        {
            this.MarkCompleted(firstEdge);
            this.TableWriter.Register(firstEdge, this.EdgeTable.AdjustToMultipleOfThree(index));
        }

        if (!this.IsCompleted(secondEdge))
        {
            this.MarkCompleted(secondEdge);
            this.TableWriter.Register(secondEdge, this.EdgeTable.ComputeOffset(index));
        }

        while (this.stack.bwwa() > 0)
        {
            index = this.stack[this.stack.bwwa() - 1];
            // Corners group by three, so index 7 belongs to triangle 2. The explicit -1 test is
            // needed because -1 / 3 is 0 in C#.
            int triangle = index / 3;
            if (index == -1 || this.IsVisited(triangle))
            {
                this.stack.bwwg(this.stack.bwwa() - 1);
                continue;
            }

            int edge;
            int previous;
            int next;
            bool popped = false;
            while (true)
            {
                this.MarkVisited(triangle);
                this.TableWriter.ResetIndex(triangle);
                edge = this.EdgeTable.GetItemSize(index);
                if (edge == -1)
                {
                    return false;
                }

                if (!this.IsCompleted(edge))
                {
                    // When the edge is newly completed and __n493f8eefad6935a5089c6b75 reports
                    // false, the walk steps to ComputePrevious(index) and repeats in that
                    // triangle.
                    bool flag = this.EdgeTable.__n493f8eefad6935a5089c6b75(edge);
                    this.MarkCompleted(edge);
                    this.TableWriter.Register(edge, index);
                    if (!flag)
                    {
                        index = this.EdgeTable.ComputePrevious(index);
                        triangle = index / 3;
                        continue;
                    }
                }

                previous = this.EdgeTable.ComputePrevious(index);
                next = this.EdgeTable.ScaleValue(index);
                int previousTriangle = (previous == -1) ? (-1) : (previous / 3);
                int nextTriangle = (next == -1) ? (-1) : (next / 3);
                // If one neighbour is unvisited, the walk moves into it. If both are visited, the
                // top entry is removed. If neither is visited, the loop exits so the branch can be
                // split below.
                if (this.IsVisited(previousTriangle))
                {
                    if (this.IsVisited(nextTriangle))
                    {
                        this.stack.bwwg(this.stack.bwwa() - 1);
                        popped = true;
                        break;
                    }

                    index = next;
                    triangle = nextTriangle;
                }
                else
                {
                    if (!this.IsVisited(nextTriangle))
                    {
                        break;
                    }

                    index = previous;
                    triangle = previousTriangle;
                }
            }

            // The top entry is overwritten with next and previous is added, so both sides are
            // explored later.
            if (!popped)
            {
                this.stack[this.stack.bwwa() - 1] = next;
                this.stack.bwwd(previous);
            }
        }

        return true;
    }

    public override void Trim()
    {
    }

    public override void Clear()
    {
    }

    private IntStack stack = new IntStack();
}
