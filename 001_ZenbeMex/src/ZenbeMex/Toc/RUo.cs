/*
 * Walks nested node ranges using a stack of PUF iterators. The constructor pushes the root range,
 * and later pushes stack child ranges on top. MoveNext drains the top iterator before falling back
 * to its parent. Only pushed iterators are ever popped.
 */
using System.Collections.Generic;
using ZenbeMex.Fields;

namespace ZenbeMex.Toc;

internal sealed class RUo
{
    // Stack of iterators.
    private readonly Stack<PUF> iterators = new Stack<PUF>();

    internal RUo(RUF range, kX.d position = null)
    {
        this.iterators.Push(new PUF(range, position));
    }

    internal void Reset()
    {
        while (iterators.Count > 1)
        {
            iterators.Pop();
        }

        Top().b();
    }

    internal bool MoveNext(bool flag)
    {
        bool moved = Top().t(flag);

        // An exhausted child iterator is discarded and its parent resumes, stopping at the root.
        while (!moved && this.iterators.Count > 1)
        {
            this.iterators.Pop();

            moved = Top().t(flag);
        }

        return moved;
    }

    internal void PushNodes(List<Node> nodes)
    {
        // Pushing in reverse leaves nodes[0] on top, so the nodes are walked in list order.
        for (int index = nodes.Count - 1; index >= 0; index--)
        {
            PushRange(nodes[index], nodes[index]);
        }
    }

    internal void PushRange(Node start, Node end)
    {
        RUF range = new RUF(start, end);

        PUF item = new PUF(range, null);
        this.iterators.Push(item);
    }

    internal kX GetCurrent()
    {
        return Top().n();
    }

    private PUF Top()
    {
        return this.iterators.Peek();
    }
}
