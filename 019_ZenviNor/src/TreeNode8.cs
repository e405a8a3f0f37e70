/*
 * Tree node with a parent set once in the constructor and a private child list. Subclasses add
 * nodes directly or pass any item to VisualFactory.CreateVisual with this node as parent. Null
 * items and null results are dropped, and GetChildren returns a copy, so callers cannot change the
 * list.
 */
using System.Collections.Generic;

/// <summary>
/// Node of a tree that keeps its parent and its children.
/// </summary>
internal abstract class TreeNode8
{
    private List<TreeNode8> children;
    private TreeNode8 parent;

    protected TreeNode8(TreeNode8 parent)
    {
        children = new List<TreeNode8>();
        SetParent(parent);
    }

    internal TreeNode8 GetParent()
    {
        return parent;
    }

    private void SetParent(TreeNode8 value)
    {
        parent = value;
    }

    internal TreeNode8[] GetChildren()
    {
        return children.ToArray();
    }

    protected void AddChild(object item)
    {
        if (item == null)
        {
            return;
        }

        TreeNode8 child = VisualFactory.CreateVisual(item, this);
        if (child != null)
        {
            children.Add(child);
        }
    }

    protected void AddChild(TreeNode8 child)
    {
        if (child != null)
        {
            children.Add(child);
        }
    }
}
