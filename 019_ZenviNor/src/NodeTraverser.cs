/*
 * Walks outward from a start node through neighbouring nodes, calling a visitor once per node
 * reached; the one-argument Traverse's visitor copies the start node's revision onto each. The
 * pending list serves as the queue and is emptied after every walk.
 */
using System;
using System.Collections.Generic;

internal sealed class NodeTraverser
{
    private readonly List<Curve2> pending;

    internal NodeTraverser()
    {
        this.pending = new List<Curve2>();
    }

    internal void Traverse(Curve2 node)
    {
        NodeTraverser.TraversalContext context = new NodeTraverser.TraversalContext();
        context.source = node;
        this.Traverse(context.source, new Action<Curve2>(context.VisitNode));
    }

    internal void Traverse(Curve2 node, Action<Curve2> visitor)
    {
        // The empty node and nodes MeshCorner reports as unlinked start no walk; the pending list
        // is still cleared.
        bool flag = (object)node != (object)CadModel.GetEmptyNode() && !MeshCorner.IsUnlinked(node);
        if (flag)
        {
            node.SetClosed(true);
            this.pending.Add(node);
            this.ProcessPending(visitor);
        }
        this.pending.Clear();
    }

    private void ProcessPending(Action<Curve2> visitor)
    {
        MeshCorner corner = default(MeshCorner);
        MeshCorner opposite = default(MeshCorner);
        // An index loop is used because nodes are appended while iterating; a foreach over the
        // list would throw on that change.
        for (int i = 0; i < this.pending.Count; i++)
        {
            corner.Node = this.pending[i];
            corner.ClearVisited();
            visitor(corner.Node);
            corner.Index = 0;
            // Each node has three corners; a neighbour is queued only if it is not the empty node,
            // not yet visited, and its link's owner is the root owner.
            while (corner.Index < 3)
            {
                corner.GetOpposite(ref opposite);
                TreeLink link = default(TreeLink);
                corner.GetPayload(out link);
                bool flag = (object)opposite.Node != (object)CadModel.GetEmptyNode() && !opposite.IsVisited() && (object)link.GetOwner() == (object)CadModel.GetRootOwner();
                if (flag)
                {
                    // Marking before queuing keeps a node reachable from several corners from
                    // being added twice.
                    opposite.MarkVisited();
                    this.pending.Add(opposite.Node);
                }
                corner.Index++;
            }
            corner.MarkVisited();
        }
        foreach (Curve2 node in this.pending)
        {
            node.SetClosed(false);
        }
        this.pending.Clear();
    }

    private sealed class TraversalContext
    {
        public Curve2 source;

        internal void VisitNode(Curve2 node)
        {
            node.SetRevision(this.source.GetRevision());
        }
    }
}
