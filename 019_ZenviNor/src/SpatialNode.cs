/*
 * A point node that joins shared structures: firstChild and nextSibling are open fields for
 * linking nodes, owner records a RingList, and the list handed to the constructor receives the new
 * node.
 */
using System.Collections.Generic;

internal sealed class SpatialNode
{
    private Vector3D2 point;

    internal SpatialNode firstChild;

    internal SpatialNode nextSibling;

    private RingList owner;

    private List<SpatialNode> children;

    /// <summary>
    /// The node adds itself to the passed list, so that list collects every node built with it, not
    /// this node's own children.
    /// </summary>
    internal SpatialNode(Vector3D2 value, List<SpatialNode> list, RingList ring)
    {
        SetPoint(value);
        SetOwner(ring);
        SetChildren(list);
        GetChildren().Add(this);
    }

    internal Vector3D2 GetPoint()
    {
        return point;
    }

    private void SetPoint(Vector3D2 value)
    {
        point = value;
    }

    internal RingList GetOwner()
    {
        return owner;
    }

    internal void SetOwner(RingList value)
    {
        owner = value;
    }

    internal List<SpatialNode> GetChildren()
    {
        return children;
    }

    internal void SetChildren(List<SpatialNode> value)
    {
        children = value;
    }
}
