/*
 * Removes a run of document nodes that starts at one node and ends at another, even when the two
 * sit under different parents. A shared singleton passes the pair to the base class's Dispatch,
 * which calls back into the overrides. The same-parent hook picks a strategy by how far up the two
 * nodes' ancestors meet, and the range removals go through RemoveRange.
 */
using ZenbeMex.Tables;
using ZenbeMex;
using ZenbeMex.Drawing;
using ZenbeMex.Notes;
using System.Collections.Generic;
using ZenbeMex.Math;

internal sealed class NodeMover
    : NodeRelocatorBase
{
    private static readonly NodeMover Instance = new NodeMover();

    internal static void MoveNodeRange(Node a, Node b, bool c)
    {
        Instance.Dispatch(a, b, c);
    }

    protected override void OnSameParentMoved(Node a, Node b)
    {
        CompositeNode parentNode = a.ParentNode;
        CompositeNode parentNode2 = b.ParentNode;
        if (parentNode == parentNode2)
        {
            MoveWithinParent(a, b);
            return;
        }
        if (parentNode.ParentNode == parentNode2.ParentNode)
        {
            MoveAcrossParents(a, b, true);
            return;
        }
        MoveAcrossAncestors(a, b);
    }

    private static void MoveWithinParent(Node a, Node b)
    {
        RemoveRange(a, b);
    }

    private void MoveAcrossParents(Node a, Node b, bool c)
    {
        CompositeNode parentNode = a.ParentNode;
        CompositeNode parentNode2 = b.ParentNode;
        RemoveRange(a, parentNode.LastChild);
        RemoveRange(parentNode2.FirstChild, b);
        WordNodeHelpers.PrependChildrenFrom(parentNode, parentNode2);
        if (c)
        {
            RemoveRange(parentNode, parentNode2.PreviousSibling);
        }
    }

    private void MoveAcrossAncestors(Node a, Node b)
    {
        // Ancestors are read into locals before any node is removed. MoveAcrossParents gets false
        // so that the parents' siblings are handled one level higher, by the removals below.
        CompositeNode parentNode = a.ParentNode;
        CompositeNode parentNode2 = b.ParentNode;
        CompositeNode parentNode3 = parentNode.ParentNode;
        CompositeNode parentNode4 = parentNode2.ParentNode;
        CompositeNode parentNode5 = parentNode3.ParentNode;
        CompositeNode parentNode6 = parentNode4.ParentNode;
        MoveAcrossParents(a, b, false);
        RemoveRange(parentNode, parentNode3.LastChild);
        if (parentNode2.PreviousSibling != null)
        {
            RemoveRange(parentNode4.FirstChild, parentNode2.PreviousSibling);
        }
        WordNodeHelpers.PrependChildrenFrom(parentNode3, parentNode4);
        RemoveRange(parentNode5, parentNode6.PreviousSibling);
    }

    protected override void OnCrossParentMoved(Node a, Node b)
    {
        RemoveRange(a, b);
    }

    protected override void OnNodeRemoved(Node a)
    {
        a.Remove();
    }

    /// <summary>
    /// Removes a through b inclusive along NextSibling, saving each next sibling before calling
    /// Remove, so b must be a or a later sibling of a. With siblings A, B, C, D, RemoveRange(B, C)
    /// removes B and C and leaves D.
    /// </summary>
    private static void RemoveRange(Node a, Node b)
    {
        Node node = null;
        Node node2 = a;
        do
        {
            node = node2;
            node2 = node.NextSibling;
            node.Remove();
        }
        while (node != b);
    }
}
