/// <summary>
/// Base for layout containers whose children can be merged entities. It finds unmerged children
/// from either end or from a given child, skipping whole merge ranges, steps between siblings that
/// belong to this container, and searches down through paragraphs and their cells for the first or
/// last line. It also keeps a display flag and an update flag and can have every entity under the
/// root refreshed.
/// </summary>
internal abstract class LayoutNode : CellItem
{
    private bool displayFlag = false;
    private bool updateFlag;

    protected LayoutNode()
    {
    }

    /// <summary>
    /// Первый дочерний узел
    /// </summary>
    internal StyledNode GetFirstChildNode()
    {
        return (StyledNode)GetFirstChild();
    }
    
    /// <summary>
    /// Последний дочерний узел
    /// </summary>
    internal StyledNode GetLastChildNode()
    {
        return (StyledNode)GetLastChild();
    }

    internal bool GetUpdateFlag()
    {
        return updateFlag;
    }

    internal void SetUpdateFlag(bool value)
    {
        updateFlag = value;
    }

    internal void RefreshChildrenRecursive()
    {
        RefreshChildren(true);
    }
    
    internal void RefreshChildren()
    {
        RefreshChildren(false);
    }

    private void RefreshChildren(bool recursive)
    {
        // Without a previous link nothing is refreshed.
        if (PreviousLink() == null)
        {
            return;
        }

        foreach (LayoutEntity2 entity in GetRoot().GetEntities(null, null))
        {
            // Each entity is refreshed twice, first by the root with the recursive flag and then
            // by this node.
            GetRoot().RefreshEntity(entity, recursive);
            RefreshEntity(entity);
        }
    }

    internal LayoutEntity2 GetLastUnmerged()
    {
        return this.GetUnmergedFrom(GetLastChild());
    }
    
    internal LayoutEntity2 GetUnmergedFrom(LayoutEntity2 start)
    {
        if (HasNoChildren())
        {
            return null;
        }

        // A start that is null or lies in another container is replaced by the last child, so the
        // search always begins inside this node.
        if (start == null || start.GetContainer() != this)
        {
            start = GetLastChild();
        }

        if (!TableHelper2.HasMerge(start))
        {
            return start;
        }

        return GetPreviousUnmerged(start);
    }

    internal LayoutEntity2 GetFirstUnmerged()
    {
        if (HasNoChildren())
        {
            return null;
        }

        if (!TableHelper2.HasMerge(GetFirstChild()))
        {
            return GetFirstChild();
        }

        return GetNextUnmerged(GetFirstChild());
    }
    
    internal LayoutEntity2 GetNextUnmerged(LayoutEntity2 start)
    {
        // A merged entity makes the walk jump past its whole merge range: for children A, B
        // (merged B..C), C, D, starting at A gives B, which jumps to C's next sibling D, and D is
        // returned if unmerged.
        for (LayoutEntity2 current = start.NextSibling(); current != null; current = current.GetMergeRange().GetEnd().NextSibling())
        {
            // Leaving this container ends the search with null rather than returning a child of
            // another container.
            if (current.GetContainer() != this)
            {
                break;
            }

            if (!TableHelper2.HasMerge(current))
            {
                return current;
            }
        }

        return null;
    }
    
    internal LayoutEntity2 GetPreviousUnmerged(LayoutEntity2 start)
    {
        // Mirror of GetNextUnmerged, jumping to the sibling before a merge range's start.
        for (LayoutEntity2 current = start.PreviousSibling(); current != null; current = current.GetMergeRange().GetStart().PreviousSibling())
        {
            if (current.GetContainer() != this)
            {
                break;
            }

            if (!TableHelper2.HasMerge(current))
            {
                return current;
            }
        }

        return null;
    }

    internal override LayoutEntity2 ResolveChild(LayoutEntity2 child, bool backward)
    {
        StyledNode node = (StyledNode)child;
        do
        {
            // Siblings without a container are skipped; the first sibling with a container is
            // returned only if that container is this node.
            node = backward ? node.GetPreviousSibling() : node.GetNextSibling();
            if (node == null)
            {
                return null;
            }
        } while (node.GetContainer() == null);

        if (node.GetContainer() != this)
        {
            return null;
        }

        return node;
    }

    /// <summary>
    /// Возвращает true, если указанный узел содержит
    /// какие-либо дочерние не пустые узлы до указанного узла
    /// в текущем списке.
    /// </summary>
    internal static bool HasContentBetween(LayoutEntity2 start, LayoutEntity2 end)
    {
        // The end entity is excluded; when end is null or never reached, the scan runs to the last
        // sibling, and start equal to end returns false.
        for (LayoutEntity2 current = start; current != null && current != end; current = current.NextSibling())
        {
            if (!current.IsBlank())
            {
                return true;
            }
        }

        return false;
    }

    internal LayoutNode2 FindLine(bool bForward, bool bGoInsideTable)
    {
        // Children are walked first to last when bForward is set, otherwise last to first, and the
        // first Line found wins.
        LayoutEntity2 node = bForward ? GetFirstChildNode() : GetLastChildNode();
        while (node != null)
        {
            if (node.Kind() == LayoutElementKinds.Line)
            {
                return (LayoutNode2)node;
            }

            // Every child that is not a line is treated as a ParagraphNode3, and hidden ones are
            // skipped.
            ParagraphNode3 paragraph = (ParagraphNode3)node;
            if (!paragraph.IsHidden())
            {
                for (CellNode cell = bForward ? paragraph.GetFirstCell() : paragraph.GetLastCell(); cell != null; cell = (CellNode)(bForward ? cell.NextSibling() : cell.PreviousSibling()))
                {
                    // When bGoInsideTable is set, both a forward and a backward walk skip past
                    // nested-table cells.
                    if ((cell.IsNestedTable() & bGoInsideTable))
                    {
                        continue;
                    }

                    // Each cell is searched recursively in the same direction with the same flags.
                    LayoutEntity2 found = cell.FindLine(bForward, bGoInsideTable);
                    if (found != null)
                    {
                        return (LayoutNode2)found;
                    }
                }
            }

            node = (bForward ? node.NextSibling() : node.PreviousSibling());
        }

        return null;
    }

    internal virtual bool GetDisplayFlag()
    {
        return displayFlag;
    }

    internal virtual void SetDisplayFlag(bool value)
    {
        displayFlag = value;
    }

    internal virtual bool IsEmpty()
    {
        // By default every node reports itself empty; derived nodes can override this.
        return true;
    }
}
