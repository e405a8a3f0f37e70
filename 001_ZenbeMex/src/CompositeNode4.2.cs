using System.Collections.Generic;

/// <summary>
/// Groups blocks together.
/// </summary>
internal abstract class CompositeNode4 : Block2, IEnumerable<Block2>
{
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    private readonly List<Block2> children = new List<Block2>();

    protected CompositeNode4()
    {
    }

    /// <summary>
    /// Enumerate all the elements with the given visitor.
    /// </summary>
    /// <param name="visitor">Element visitor.</param>
    internal override void AcceptVisitor(MarkdownWordWriter visitor)
    {
        visitor.OpenNode(this);

        foreach (var child in children)
        {
            child.AcceptVisitor(visitor);
        }

        visitor.CloseNode(this);
    }

    /// <summary>
    /// Performs a visitor style traversal of downstream elements using depth search.
    /// </summary>
    /// <param name="visitor">visitor The visitor requesting to visit.</param>
    /// <returns>True if the traversal was interrupted by visitor, otherwise False.</returns>
    internal override bool FindMatch(Block2 visitor)
    {
        // Children are consumed from the last active one backwards. The loop relies on each
        // visited child becoming inactive after Reset, otherwise FindLastChild would return the
        // same block forever.
        for (Block2 c = FindLastChild(default(BlockType)); c != null; c = FindLastChild(default(BlockType)))
        {
            bool interrupted = c.FindMatch(visitor);

            switch (c.GetState())
            {
                case BlockState.SkipSubnodes:
                    c.Restore();
                    break;
            }

            // An interrupt from the visitor ends traversal and returns the child's result, even
            // when that result is false.
            switch (visitor.GetState())
            {
                case BlockState.Interrupt:
                    return interrupted;
            }

            if (interrupted)
                return true;

            // After Reset, end-of-line blocks are restored again, so they stay available to later
            // searches.
            c.Reset();

            if (c.GetBlockType() == BlockType.EndOfLine)
                c.Restore();
        }

        return false;
    }

    /// <summary>
    /// Adds the given object as last child.
    /// </summary>
    /// <param name="child">New child.</param>
    /// <returns>Added child.</returns>
    internal Block2 AppendChild(Block2 child)
    {
        children.Add(child);

        // The child is linked to this group as its parent. RemoveChild passes null to unlink it.
        child.Reset(this);

        return child;
    }

    /// <summary>
    /// Removes the given child.
    /// </summary>
    /// <param name="child">Child to remove.</param>
    internal void RemoveChild(Block2 child)
    {
        children.Remove(child);

        child.Reset(null);
    }

    /// <summary>
    /// Cleanups this instance.
    /// </summary>
    internal void RemoveAllChildren()
    {
        // Like FindMatch, this terminates only if Reset makes the block inactive. The children
        // stay in the list.
        for (Block2 c = FindLastChild(default(BlockType)); c != null; c = FindLastChild(default(BlockType)))
        {
            c.Reset();
        }
    }

    /// <summary>
    /// Resets all descendants that don't match the given types.
    /// </summary>
    /// <param name="results">Types to keep.</param>
    internal void RemoveMatching(BlockType[] results)
    {
        foreach (var child in children)
        {
            var group = child as CompositeNode4;

            if (group != null)
            {
                group.RemoveMatching(results);
            }

            // The group's own descendants are processed before the group itself is tested against
            // the types.
            if (!child.Match(results))
            {
                child.Reset();
            }
        }
    }

    /// <summary>
    /// Gets last active child by specified type.
    /// </summary>
    /// <returns>Search result.</returns>
    internal Block2 FindLastChild(BlockType nodeType)
    {
        for (int i = children.Count - 1; i >= 0; i--)
        {
            Block2 child = children[i];

            var group = child as CompositeNode4;
            if (group != null)
            {
                // Nested groups are searched before the group itself, so the deepest last active
                // descendant wins.
                Block2 result = group.FindLastChild(nodeType);
                if (result != null)
                    return result;
            }

            // The default BlockType works as a wildcard that matches any type.
            if (child.GetBlockType() == nodeType || nodeType == default(BlockType))
            {
                if (child.IsActive())
                    return child;
            }
        }

        return null;
    }

    /// <summary>
    /// Gets last active block with one of the specified types.
    /// </summary>
    /// <param name="nodeType">Block types.</param>
    /// <returns>The found block.</returns>
    internal Block2 FindLastMatch(BlockType[] nodeType)
    {
        for (int i = children.Count - 1; i >= 0; i--)
        {
            var child = children[i];

            var group = child as CompositeNode4;
            if (group != null)
            {
                Block2 result = group.FindLastMatch(nodeType);
                if (result != null)
                    return result;
            }

            if (child.Match(nodeType) && child.IsActive())
            {
                return child;
            }
        }

        return null;
    }

    /// <summary>
    /// Searches the content in the top-down direction for the first item with the given node type.
    /// </summary>
    /// <param name="nodeType">The searched block types.</param>
    /// <returns>The found unit.</returns>
    internal Block2 FindFirstMatch(BlockType[] nodeType)
    {
        foreach (var child in children)
        {
            // Unlike FindLastMatch, this ignores whether the block is active. A matching group is
            // returned before its descendants are searched.
            if (child.Match(nodeType))
            {
                return child;
            }

            var group = child as CompositeNode4;
            if (group != null)
            {
                var result = group.FindFirstMatch(nodeType);
                if (result != null)
                    return result;
            }
        }

        return null;
    }

    #region Implementation of IEnumerable

    /// <summary>
    /// Returns an enumerator that iterates through the collection.
    /// </summary>
    /// <returns>An enumerator that can be used to iterate through the collection.</returns>
    public IEnumerator<Block2> GetEnumerator()
    {
        return children.GetEnumerator();
    }

    /// <summary>
    /// Returns an enumerator that iterates through a collection.
    /// </summary>
    /// <returns>An <see cref="T:System.Collections.IEnumerator"/> object that can be used to iterate through the collection.</returns>
    System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
    {
        return GetEnumerator();
    }

    #endregion

    /// <summary>
    /// Gets child element by index.
    /// </summary>
    [System.Runtime.CompilerServices.IndexerName("Item")]
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    internal Block2 this[int index] => children[index];

    internal Block2 GetLastChild()
    {
        if (children.Count <= 0)
        {
            return null;
        }

        return children[children.Count - 1];
    }

    internal bool IsEmpty()
    {
        return children.Count == 0;
    }

    /// <summary>
    /// Gets the text of all children.
    /// </summary>
    /// <returns>Text presentation.</returns>
    internal override string GetText()
    {
        var sb = new System.Text.StringBuilder();

        foreach (var child in children)
        {
            sb.Append(child.GetText());
        }

        return sb.ToString();
    }

    /// <summary>
    /// Gets the number of children.
    /// </summary>
    /// <returns>Children count.</returns>
    [ZenbeMex.XAttr.DisplayName]
    internal int GetChildCount()
    {
        return children.Count;
    }
}
