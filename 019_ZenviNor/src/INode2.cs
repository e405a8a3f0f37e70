/*
 * Comparable tree node linking parent, first child, next, previous, left and right; Previous and
 * Left have no setter.
 */
using System;

internal interface INode2 : IComparable
{
    INode2 GetParent();
    void SetParent(INode2 parent);
    INode2 GetFirstChild();
    void SetFirstChild(INode2 child);
    NodeValue GetData();
    void SetData(NodeValue data);
    INode2 GetNext();
    void SetNext(INode2 next);
    INode2 GetPrevious();
    INode2 GetLeft();
    INode2 GetRight();
    void SetRight(INode2 right);
}
