/*
 * A binary tree node holding a value, a Counted flag and parent and child links. CollectDepths
 * walks the subtree and records one depth for every empty child slot. IsConsistent recursively
 * checks that child links point back to their parent and that no counted node has a counted child.
 */
using System.Collections.Generic;

internal sealed class BinaryTreeNode<T>
{
    public T Data;
    public bool Counted;
    public BinaryTreeNode<T> Parent;
    public BinaryTreeNode<T> Left;
    public BinaryTreeNode<T> Right;

    public BinaryTreeNode(T data, bool counted)
    {
        Data = data;
        Counted = counted;
    }

    public void CollectDepths(List<int> depths, int depth)
    {
        // Only uncounted nodes add a level. For example, an uncounted leaf at depth 0 adds 2
        // twice, and a counted leaf adds 1 twice.
        int currentDepth = !Counted ? depth + 1 : depth;
        if (Left == null)
        {
            depths.Add(currentDepth + 1);
        }
        else
        {
            Left.CollectDepths(depths, currentDepth);
        }

        if (Right == null)
        {
            depths.Add(currentDepth + 1);
            return;
        }
        Right.CollectDepths(depths, currentDepth);
    }

    public bool IsConsistent()
    {
        // A counted node fails if either existing child is also counted.
        if (Counted)
        {
            bool leftCounted = Left != null && Left.Counted;
            bool rightCounted = Right != null && Right.Counted;
            if (leftCounted || rightCounted)
            {
                return false;
            }
        }

        // Each child must name this node as Parent before its own subtree is checked.
        if (Left != null && (Left.Parent != this || !Left.IsConsistent()))
        {
            return false;
        }
        return Right == null || (Right.Parent == this && Right.IsConsistent());
    }

    public override string ToString()
    {
        return "Data: " + Data.ToString();
    }
}
