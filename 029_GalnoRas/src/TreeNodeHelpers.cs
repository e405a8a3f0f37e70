/*
 * Classifies how two tree nodes relate and finds their lowest common ancestor by walking ancestor
 * paths. Both methods check cheap cases first: the same node, a root, a shared parent and a direct
 * parent link. Only then do they build ancestor lists and compare the first entries of those lists
 * to decide whether the nodes share a root.
 */
using System;
using System.Collections.Generic;

internal static class TreeNodeHelpers
{
    internal static TreeNode<T> CreateNode<T>()
    {
        return new TreeNode<T>();
    }

    internal static ComparisonOutcome ComputeRelation<T>(TreeNode<T> first, TreeNode<T> second)
    {
        if (first == null)
        {
            throw new ArgumentNullException("firstDomNode");
        }
        if (second == null)
        {
            throw new ArgumentNullException("secondDomNode");
        }
        if ((object)first == (object)second)
        {
            return ComparisonOutcome.Same;
        }
        // Either node being a root returns Unrelated at once, before any ancestor check is made.
        if (first.IsRoot() || second.IsRoot())
        {
            return ComparisonOutcome.Unrelated;
        }
        // Siblings one index apart are adjacent: indices 2 and 3 give AdjacentSibling, while 2 and
        // 5 give Sibling.
        if (first.GetParent() == second.GetParent())
        {
            if (Math.Abs(first.GetIndex() - second.GetIndex()) == 1)
            {
                return ComparisonOutcome.AdjacentSibling;
            }
            return ComparisonOutcome.Sibling;
        }
        else
        {
            // Each outcome names what the first node is to the second; here the first node is the
            // second node's parent.
            if (second.GetParent() == first)
            {
                return ComparisonOutcome.Parent;
            }
            if (first.GetParent() == second)
            {
                return ComparisonOutcome.Child;
            }
            List<TreeNode<T>> list = first.GetAncestorsPath(false, true);
            if (list.Contains(second))
            {
                return ComparisonOutcome.Descendant;
            }
            List<TreeNode<T>> list2 = second.GetAncestorsPath(false, true);
            if (list2.Contains(first))
            {
                return ComparisonOutcome.Ancestor;
            }
            // The code treats element 0 of each path as the top of the tree, so equal first
            // entries mean a shared root.
            if (list[0] == list2[0])
            {
                return ComparisonOutcome.SameRoot;
            }
            return ComparisonOutcome.Unrelated;
        }
    }

    internal static TreeNode<T> FindCommonAncestor<T>(TreeNode<T> first, TreeNode<T> second)
    {
        if (first == null)
        {
            throw new ArgumentNullException("first");
        }
        if (second == null)
        {
            throw new ArgumentNullException("second");
        }
        // For the same node this returns its parent, not the node itself.
        if (first == second || first.GetParent() == second.GetParent())
        {
            return first.GetParent();
        }
        List<TreeNode<T>> list = first.GetAncestorsPath(true, true);
        List<TreeNode<T>> list2 = second.GetAncestorsPath(true, true);
        if (list[0] != list2[0])
        {
            return null;
        }
        TreeNode<T> result = list[0];
        int num = Math.Min(list.Count, list2.Count);
        // Walks both paths in step and keeps the last node they share. For paths [R, A, B] and [R,
        // A, C] the result is A.
        for (int i = 1; i < num; i++)
        {
            if (list[i] != list2[i])
            {
                break;
            }
            result = list[i];
        }
        return result;
    }
}
