/*
 * Splits a shape group into two layers around marker containers, those whose ctdb() flags share a
 * bit with the given LineStyle2. SplitAtMarkers first visits the tree, recording markers and leaf
 * drawables; with no markers it returns the node itself and null. Otherwise it detaches each
 * marker from its parent and takes layer 0 from node.aaec(cloneMap). It then removes the recorded
 * leaves from the original tree and hands each marker back to its parent, and the original node
 * becomes layer 1.
 */
using System.Collections.Generic;

internal sealed class NodeSplitVisitor
    : INodeVisitor2
{
    private readonly LineStyle2 flags;
    /// <summary>
    /// A new, empty map for each split, passed only to the second aaec call on the node.
    /// </summary>
    private readonly Dictionary<object, object> cloneMap;
    private readonly List<Drawable> leaves = new List<Drawable>();
    private readonly List<Drawable> markers = new List<Drawable>();

    private NodeSplitVisitor(LineStyle2 flags)
    {
        this.flags = flags;
        cloneMap = new Dictionary<object, object>();
    }

    internal static ShapeGroup[] SplitAtMarkers(ShapeGroup node, LineStyle2 flags)
    {
        NodeSplitVisitor separator = new NodeSplitVisitor(flags);
        node.aaec(separator);

        int i;
        ShapeGroup[] layers = new ShapeGroup[2];

        // With no markers, layer 1 is null and layer 0 is the unchanged input node.
        if (separator.markers.Count == 0)
        {
            layers[0] = node;
            layers[1] = null;
        }
        else
        {
            // Each parent is read from dwnj() while the marker is still attached, and the marker
            // is removed by the index that ahss finds on that parent.
            DrawingBuilder[] ancestors = new DrawingBuilder[separator.markers.Count];
            for (i = 0; i < separator.markers.Count; i++)
            {
                Drawable childNode = separator.markers[i];
                ancestors[i] = childNode.dwnj();
                ancestors[i].ahsr(ancestors[i].ahss(childNode));
            }

            // Layer 0 is taken while the markers are detached and before the leaves are removed
            // from the original tree.
            layers[0] = (ShapeGroup)node.aaec(separator.cloneMap);
            RemoveFromParents(separator.leaves);

            for (i = 0; i < separator.markers.Count; i++)
            {
                // Each marker goes back to the same parent it was taken from, in the order the
                // markers were collected.
                ancestors[i].ahsr(separator.markers[i]);
            }

            layers[1] = node;
        }

        return layers;
    }

    private static void RemoveFromParents(IList<Drawable> nodes)
    {
        foreach (Drawable node in nodes)
        {
            // Nodes without a parent, or not found under it (index below 0), are skipped.
            if (node != null && node.dwnj() != null)
            {
                int pos = node.dwnj().ahss(node);
                if (pos >= 0)
                {
                    node.dwnj().ahsr(pos);
                }
            }
        }
    }

    public override bool aguy(HitTestElement container)
    {
        // Any shared flag bit makes a marker, which is recorded and returns false; every other
        // container returns true.
        if ((flags & container.ctdb()) != 0)
        {
            markers.Add((Drawable)container);
            return false;
        }
        return true;
    }

    public override void aguy(TextAnchor2 node)
    {
        // Each leaf type below is recorded the same way, cast to Drawable, so the split can remove
        // it afterwards.
        leaves.Add((Drawable)node);
    }

    public override void aguy(PlacedTextLine node)
    {
        leaves.Add((Drawable)node);
    }

    public override void aguy(Hyperlink2 node)
    {
        leaves.Add((Drawable)node);
    }

    public override void aguy(Caption2 node)
    {
        leaves.Add((Drawable)node);
    }

    public override void aguy(PositionedTextNode node)
    {
        leaves.Add((Drawable)node);
    }

    public override void aguy(ShapeNode2 node)
    {
        leaves.Add((Drawable)node);
    }

    public override void aguy(Border3 node)
    {
        leaves.Add((Drawable)node);
    }

    public override void aguy(AnchoredPoint node)
    {
        leaves.Add((Drawable)node);
    }

    public override void aguy(DrawingShape node)
    {
        leaves.Add((Drawable)node);
    }
}
