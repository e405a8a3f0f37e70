/*
 * A tree node that holds a level and a label. Adding a child at a lower level makes the node take
 * on that child's level and label, so a node's level follows the lowest level below it. The list
 * of children is created only when the first child is added.
 */
using System;
using System.Collections.Generic;

internal abstract partial class HierarchyNode
{
    protected List<HierarchyNode> children;
    protected DocumentKind2 level;
    protected string label;

    internal HierarchyNode(DocumentKind2 level, string label)
    {
        this.level = level;
        this.label = label;
    }

    internal void AddChild(HierarchyNode child)
    {
        if (children == null)
        {
            children = new List<HierarchyNode>();
        }

        children.Add(child);

        // The level enum is compared by its underlying value. Update overwrites both the level and
        // the label of this node.
        if (this.level > child.level)
        {
            Update(child.level, child.label);
        }
    }

    /// <summary>
    /// True only when this node's level is at least the requested level, some children exist and
    /// LevelFilter.Match accepts at least one of them.
    /// </summary>
    internal bool HasChildAtLevel(DocumentKind2 level)
    {
        LevelFilter filter = new LevelFilter();
        filter.Level = level;
        return this.level >= filter.Level && children != null && SequenceUtilities.ExistsMatch<HierarchyNode>(children, new Predicate<HierarchyNode>(filter.Match));
    }

    /// <summary>
    /// Returns null, not an empty sequence, when no child has been added.
    /// </summary>
    internal IEnumerable<HierarchyNode> GetChildren()
    {
        return children;
    }

    /// <summary>
    /// Always returns a new list in the children's order, empty when there are no children.
    /// </summary>
    internal IEnumerable<HierarchyNode> FindChildren(Predicate<HierarchyNode> match)
    {
        List<HierarchyNode> result = new List<HierarchyNode>();
        if (children == null)
        {
            return result;
        }

        foreach (HierarchyNode child in children)
        {
            if (!match(child))
            {
                continue;
            }

            result.Add(child);
        }

        return result;
    }

    #region methods

    private void Update(DocumentKind2 level, string label)
    {
        this.level = level;
        this.label = label;
    }

    #endregion

    private sealed partial class LevelFilter
    {
        public DocumentKind2 Level;
    }
}
