/*
 * Builds a tree of positioned nodes and flattens it into a list of int arrays, one array per
 * entry, for either the row or the column fields of a SheetGraphic. Each array has four header
 * slots followed by one position per field, and slot 3 may pack a data-field index shifted left
 * one bit. CollectPaths first splits nodes into data-field groups and walks with WalkPaths;
 * CollectLeafPaths walks with WalkPathsFlagged without that split. Both walks are post-order and
 * share one scratch path array holding the previous leaf's positions, and both callers then append
 * per-leaf and grand-total entries.
 */
using System;
using System.Collections;

internal sealed class PathNode2
{
    /// <summary>
    /// Set by InsertChild and null for a node never inserted, which IsRoot treats as the top; the
    /// walks climb through it to fill ancestor positions.
    /// </summary>
    [Tracked]
    private PathNode2 parent;
    /// <summary>
    /// Written into the per-field slots of each entry, and for marked nodes in WalkPaths also into
    /// the data-index bits of slot 3.
    /// </summary>
    private int position;
    /// <summary>
    /// Set by ExpandGroups and copied by CopyFrom; only WalkPaths reads it.
    /// </summary>
    private bool marked;
    /// <summary>
    /// Null until the first InsertChild or a copy with children; HasChildren treats null and empty
    /// alike.
    /// </summary>
    internal ArrayList Children;

    internal int GetPosition()
    {
        return this.position;
    }

    internal void SetPosition(int value)
    {
        this.position = value;
    }

    internal bool IsMarked()
    {
        return this.marked;
    }

    internal void SetMarked(bool value)
    {
        this.marked = value;
    }

    internal ArrayList GetChildren()
    {
        return this.Children;
    }

    internal void SetChildren(ArrayList value)
    {
        this.Children = value;
    }

    /// <summary>
    /// Creates the list on first use and points the child's parent here before inserting; the child
    /// is not removed from any earlier parent, and an index past Count makes ArrayList.Insert
    /// throw.
    /// </summary>
    internal void InsertChild(int index, PathNode2 child)
    {
        if (this.Children == null)
        {
            this.Children = new ArrayList();
        }
        child.parent = this;
        this.Children.Insert(index, child);
    }

    /// <summary>
    /// Deep copy: position, mark and the whole subtree are duplicated, but this node's own parent
    /// link is kept.
    /// </summary>
    internal void CopyFrom(PathNode2 source)
    {
        this.position = source.position;
        this.marked = source.marked;
        this.CopyChildrenFrom(source);
    }

    /// <summary>
    /// With an absent or empty source list this returns early and leaves any existing children in
    /// place; otherwise it replaces Children with fresh recursive copies, inserted in order so each
    /// copy's parent is this node.
    /// </summary>
    internal void CopyChildrenFrom(PathNode2 source)
    {
        if (source.Children == null || source.Children.Count == 0)
        {
            return;
        }
        this.Children = new ArrayList();
        int index = 0;
        foreach (PathNode2 child in source.Children)
        {
            PathNode2 copy = new PathNode2();
            copy.CopyFrom(child);
            this.InsertChild(index++, copy);
        }
    }

    internal bool HasChildren()
    {
        if (this.Children != null)
        {
            return this.Children.Count > 0;
        }
        return false;
    }

    internal bool IsRoot()
    {
        return this.parent == null;
    }

    /// <summary>
    /// Treats the children as consecutive groups: the child at each group start gets position 0 and
    /// a mark, then groupSize - 1 marked copies with positions 1 onward are inserted right after
    /// it, each with a deep copy of its children. The stride skips over the inserted copies;
    /// children [A, B] with groupSize 3 become [A, c1, c2, B, d1, d2] as i takes 0 then 3.
    /// groupSize must be at least 1 because i advances by it, and Children must be non-null.
    /// </summary>
    internal void ExpandGroups(int groupSize)
    {
        for (int i = 0; i < this.Children.Count; i += groupSize)
        {
            PathNode2 first = (PathNode2)this.Children[i];
            first.position = 0;
            first.marked = true;
            int offset = 1;
            while (offset < groupSize)
            {
                PathNode2 copy = new PathNode2();
                copy.position = offset;
                copy.marked = true;
                this.InsertChild(i + offset, copy);
                copy.CopyChildrenFrom(first);
                offset++;
            }
        }
    }

    /// <summary>
    /// Returns null for a childless node. With a single field the tree is ignored and one entry per
    /// data field is returned; data index 2 gives slot 3 = 4096 | 4 = 4100 and slot 4 = 2.
    /// Otherwise groups are expanded here when depth is 0, else inside WalkPaths at level depth -
    /// 1.
    /// </summary>
    internal ArrayList CollectPaths(SheetGraphic graphic, bool rows, int depth)
    {
        if (!this.HasChildren())
        {
            return null;
        }
        CacheItemStore fields = rows ? graphic.RowFields() : graphic.ColumnFields();
        int[] path = new int[4 + fields.cbmm()];
        ArrayList result = new ArrayList();
        ArrayList leaves = null;
        int dataCount = graphic.DataFields().cbmm();
        ChartType3 kind = graphic.GetKind();
        ColumnInfo5 lastField = fields[fields.cbmm() - 1];
        int fieldCount = fields.cbmm();
        // Only for rows with more than one field when graphic.amoo() holds; each copy keeps slot 0
        // at 0 and gets the top-level child's position in slot 4.
        bool addTotals = rows && fieldCount > 1 && graphic.amoo();
        int[] totalTemplate = null;
        if (addTotals)
        {
            totalTemplate = new int[path.Length];
            totalTemplate[1] = 14;
            totalTemplate[2] = 1;
            totalTemplate[3] = 8192;
        }
        // Leaves are gathered only with several fields and when the last field fails brvo, brvu
        // and brvv; a null list turns gathering off in WalkPaths.
        if (fieldCount > 1 && !lastField.brvo() && !lastField.brvu() && !lastField.brvv())
        {
            leaves = new ArrayList();
        }
        if (fieldCount == 1)
        {
            for (int i = 0; i < dataCount; i++)
            {
                int[] entry = new int[path.Length];
                entry[0] = 0;
                entry[1] = 0;
                entry[2] = 1;
                entry[3] = 4096 | (i << 1);
                entry[4] = i;
                result.Add(entry);
            }
            return result;
        }
        if (depth == 0)
        {
            this.ExpandGroups(dataCount);
        }
        foreach (PathNode2 child in this.Children)
        {
            // Setting -1 makes the first leaf under each top-level child rebuild its whole prefix
            // from the parent chain instead of reusing the previous leaf's positions.
            path[0] = -1;
            child.WalkPaths(result, fields, 0, dataCount, kind, path, 0, depth, leaves);
            if (addTotals)
            {
                int[] total = new int[path.Length];
                Array.Copy(totalTemplate, 0, total, 0, total.Length);
                total[4] = child.position;
                result.Add(total);
            }
        }
        // For each distinct leaf, each bit j from 1 to 11 set on the last field and each data
        // index k, one entry is added; only the very first gets slot 0 = 0, later ones fieldCount
        // - 1. It is added before its positions are filled, which works because the list holds the
        // array itself.
        if (leaves != null)
        {
            bool first = true;
            foreach (PathNode2 leaf in leaves)
            {
                for (int j = 1; j < 12; j++)
                {
                    if (lastField.brvt((short)(1 << j)))
                    {
                        for (int k = 0; k < dataCount; k++)
                        {
                            int[] entry = new int[path.Length];
                            entry[0] = first ? 0 : (fieldCount - 1);
                            first = false;
                            entry[1] = j + 1;
                            entry[2] = fieldCount;
                            entry[3] = 5121 | (k << 1);
                            result.Add(entry);
                            // Every position slot but the last gets 32767; the last holds the
                            // leaf's position.
                            for (int l = 0; l < fields.cbmm() - 1; l++)
                            {
                                entry[4 + l] = 32767;
                            }
                            entry[4 + fields.cbmm() - 1] = leaf.position;
                        }
                    }
                }
            }
        }
        // The first test uses non-short-circuit &, so ampe() is called even for columns. One entry
        // per data index follows, e.g. m = 1 gives 6657 | 2 = 6659, with all positions 0.
        if ((graphic.ampe() & rows) || (graphic.ampg() && !rows))
        {
            for (int m = 0; m < dataCount; m++)
            {
                int[] entry = new int[path.Length];
                entry[0] = 0;
                entry[1] = 13;
                entry[2] = 1;
                entry[3] = 6657 | (m << 1);
                result.Add(entry);
            }
        }
        return result;
    }

    /// <summary>
    /// An interior node walks its children first, then adds subtotal entries whose positions come
    /// from the shared path, so they carry those of the last leaf beneath it. A leaf adds exactly
    /// one entry and updates path for the next leaf.
    /// </summary>
    private void WalkPaths(ArrayList result, CacheItemStore fields, int level, int dataCount, ChartType3 kind, int[] path, int offset, int depth, ArrayList leaves)
    {
        if (level == depth - 1)
        {
            this.ExpandGroups(dataCount);
        }
        if (this.HasChildren())
        {
            foreach (PathNode2 child in this.Children)
            {
                child.WalkPaths(result, fields, level + 1, dataCount, kind, path, offset, depth, leaves);
            }
            path[0] = level;
            // No subtotal at depth itself, nor at depth - 1 when depth is one less than the field
            // count; a brvu field adds none either.
            if (level == depth || (level == depth - 1 && depth == fields.cbmm() - 1))
            {
                return;
            }
            ColumnInfo5 field = fields[level];
            if (field.brvu())
            {
                return;
            }
            // A brvv field adds one entry per data index with slot 1 = 1; otherwise each bit j
            // from 1 to 11 set on the field adds one per data index with slot 1 = j + 1. Slot 3 is
            // 4609 | (k << 1), so k = 3 gives 4615.
            if (field.brvv())
            {
                for (int i = 0; i < dataCount; i++)
                {
                    int[] entry = new int[path.Length];
                    Array.Copy(path, 4, entry, 4, entry.Length - 4);
                    entry[0] = level;
                    entry[1] = 1;
                    entry[2] = level + 1;
                    entry[3] = 4609 | (i << 1);
                    result.Add(entry);
                }
                return;
            }
            for (int j = 1; j < 12; j++)
            {
                if (field.brvt((short)(1 << j)))
                {
                    for (int k = 0; k < dataCount; k++)
                    {
                        int[] entry = new int[path.Length];
                        Array.Copy(path, 4, entry, 4, entry.Length - 4);
                        entry[0] = level;
                        entry[1] = j + 1;
                        entry[2] = level + 1;
                        entry[3] = 4609 | (k << 1);
                        result.Add(entry);
                    }
                }
            }
            return;
        }
        // A leaf is recorded only when no earlier leaf has the same position, so leaves keeps the
        // first node for each distinct position.
        if (leaves != null)
        {
            bool found = false;
            foreach (PathNode2 leaf in leaves)
            {
                if (leaf.position == this.position)
                {
                    found = true;
                    break;
                }
            }
            if (!found)
            {
                leaves.Add(this);
            }
        }
        int[] current = new int[path.Length];
        // First leaf under a top-level child: climbs from this node to level 0, writing each
        // node's position into slot 4 + its level and OR-ing position << 1 of each marked node
        // into slot 3, then saves the result as the shared path.
        if (path[0] == -1)
        {
            current[0] = 0;
            current[1] = 0;
            current[2] = fields.cbmm();
            current[3] = 4096;
            PathNode2 node = this;
            for (int i = level; i >= 0; i--)
            {
                current[4 + i] = node.position;
                if (node.marked)
                {
                    current[3] |= node.position << 1;
                }
                node = node.parent;
            }
            Array.Copy(current, 0, path, 0, current.Length);
        }
        else
        {
            Array.Copy(path, 0, current, 0, current.Length);
            // A later sibling only replaces its own level's position. At level depth it also
            // resets the data-index bits: 65025 is 0xFE01, so the mask clears bits 1 to 8 and bits
            // 16 and up before the new position << 1 is added.
            if (this.parent.Children[0] != this)
            {
                current[0] = level;
                path[0] = level;
                current[4 + level] = this.position;
                path[4 + level] = this.position;
                if (level == depth)
                {
                    current[3] &= 65025;
                    current[3] |= this.position << 1;
                    path[3] = current[3];
                }
            }
            else
            {
                // The first child of a parent climbs from its own level back to path[0], the level
                // the walk last closed, rewriting those positions; after the leaves under X at
                // level 1 finish, path[0] is 1, so the first leaf of sibling Y writes its own
                // position at level 2 and Y's at level 1.
                PathNode2 node = this;
                for (int i = level; i >= path[0]; i--)
                {
                    current[4 + i] = node.position;
                    path[4 + i] = node.position;
                    if (node.marked)
                    {
                        current[3] &= 65025;
                        current[3] |= node.position << 1;
                        path[3] = current[3];
                    }
                    node = node.parent;
                }
            }
        }
        result.Add(current);
    }

    /// <summary>
    /// Same shape as CollectPaths without data-field groups: slot 3 holds fixed constants instead
    /// of data indices, and each leaf adds one entry per set bit rather than one per data field.
    /// Returns null for a childless node.
    /// </summary>
    internal ArrayList CollectLeafPaths(SheetGraphic graphic, bool rows)
    {
        if (!this.HasChildren())
        {
            return null;
        }
        CacheItemStore fields = rows ? graphic.RowFields() : graphic.ColumnFields();
        int[] path = new int[4 + fields.cbmm()];
        ArrayList result = new ArrayList();
        graphic.GetKind();
        ArrayList leaves = null;
        int fieldCount = fields.cbmm();
        ColumnInfo5 lastField = fields[fieldCount - 1];
        bool[] totals = new bool[fields.cbmm()];
        // Per-level total flags come from brve() only with LayoutMode.XlRowColSource and several
        // fields; the last level's flag stays false.
        if (fields.cbml() == LayoutMode.XlRowColSource && fields.cbmm() > 1)
        {
            for (int i = 0; i < totals.Length - 1; i++)
            {
                totals[i] = fields[i].brve();
            }
        }
        if (fieldCount > 1 && !lastField.brvo() && !lastField.brvu() && !lastField.brvv())
        {
            leaves = new ArrayList();
        }
        foreach (PathNode2 child in this.Children)
        {
            path[0] = -1;
            child.WalkPathsFlagged(result, fields, 0, totals, path, leaves);
        }
        ColumnInfo5 firstField = fields[0];
        // When the first field reports brxl(), each brtt item passing qhd() adds a level-0 entry
        // with slot 4 set to the item index j and the other positions copied from the last leaf.
        if (firstField.brxl())
        {
            for (int j = 0; j < firstField.brtt.beht(); j++)
            {
                if (firstField.brtt[j].qhd())
                {
                    int[] entry = new int[path.Length];
                    Array.Copy(path, 4, entry, 4, entry.Length - 4);
                    entry[0] = 0;
                    entry[1] = 0;
                    entry[2] = 1;
                    entry[4] = j;
                    result.Add(entry);
                }
            }
        }
        if (leaves != null)
        {
            bool first = true;
            foreach (PathNode2 leaf in leaves)
            {
                for (int k = 1; k < 12; k++)
                {
                    if (lastField.brvt((short)(1 << k)))
                    {
                        int[] entry = new int[path.Length];
                        entry[0] = first ? 0 : (fieldCount - 1);
                        first = false;
                        entry[1] = k + 1;
                        entry[2] = fieldCount;
                        entry[3] = 1024;
                        result.Add(entry);
                        for (int l = 0; l < fields.cbmm() - 1; l++)
                        {
                            entry[4 + l] = 32767;
                        }
                        entry[4 + fields.cbmm() - 1] = leaf.position;
                    }
                }
            }
        }
        if ((graphic.ampe() & rows) || (graphic.ampg() && !rows))
        {
            // result[0] is the template; it exists because the root had children and every leaf
            // reached adds an entry. Only its positions are copied.
            path = (int[])result[0];
            int[] total = new int[path.Length];
            Array.Copy(path, 4, total, 4, total.Length - 4);
            total[1] = 13;
            total[2] = 1;
            total[3] = 2560;
            result.Add(total);
        }
        return result;
    }

    /// <summary>
    /// Post-order like WalkPaths, but an interior node reads fields[level + 1], the field of the
    /// level below it, and no entry here carries data-index bits.
    /// </summary>
    internal void WalkPathsFlagged(ArrayList result, CacheItemStore fields, int level, bool[] totals, int[] path, ArrayList leaves)
    {
        if (this.HasChildren())
        {
            foreach (PathNode2 child in this.Children)
            {
                child.WalkPathsFlagged(result, fields, level + 1, totals, path, leaves);
            }
            ColumnInfo5 field = fields[level + 1];
            int[] lastItem = null;
            // Each brtt item passing qhd() gets a copy of path with the next level's position set
            // to the item index. The last copy then replaces path locally, so later writes in this
            // call, including path[0] = level, no longer reach the caller's shared array.
            if (field.brxl())
            {
                for (int i = 0; i < field.brtt.beht(); i++)
                {
                    if (field.brtt[i].qhd())
                    {
                        int[] entry = new int[path.Length];
                        Array.Copy(path, 0, entry, 0, entry.Length);
                        entry[4 + level + 1] = i;
                        result.Add(entry);
                        lastItem = entry;
                    }
                }
            }
            if (lastItem != null)
            {
                path = new int[path.Length];
                Array.Copy(lastItem, path, path.Length);
            }
            path[0] = level;
            // Subtotals only when the field reports brvd(): one entry with slot 1 = 1 for brvv,
            // otherwise one per bit j from 1 to 11 unless brvu.
            if (field.brvd())
            {
                if (field.brvv())
                {
                    int[] entry = new int[path.Length];
                    Array.Copy(path, 4, entry, 4, entry.Length - 4);
                    entry[0] = level;
                    entry[1] = 1;
                    entry[2] = level + 1;
                    entry[3] = 512;
                    result.Add(entry);
                }
                else if (!field.brvu())
                {
                    for (int j = 1; j < 12; j++)
                    {
                        if (field.brvt((short)(1 << j)))
                        {
                            int[] entry = new int[path.Length];
                            Array.Copy(path, 4, entry, 4, entry.Length - 4);
                            entry[0] = level;
                            entry[1] = j + 1;
                            entry[2] = level + 1;
                            entry[3] = 512;
                            result.Add(entry);
                        }
                    }
                }
            }
            // A level flagged in totals ends this node's work with one total entry holding the
            // positions above it and this node's own position.
            if (totals[level])
            {
                int[] total = new int[path.Length];
                total[0] = level;
                total[1] = 14;
                total[2] = 1;
                total[3] = 8192;
                if (level != 0)
                {
                    // Copies only the positions of the levels above this one.
                    Array.Copy(path, 4, total, 4, level);
                }
                total[4 + level] = this.position;
                result.Add(total);
                return;
            }
        }
        else
        {
            if (leaves != null)
            {
                bool found = false;
                foreach (PathNode2 leaf in leaves)
                {
                    if (leaf.position == this.position)
                    {
                        found = true;
                        break;
                    }
                }
                if (!found)
                {
                    leaves.Add(this);
                }
            }
            int[] current = new int[path.Length];
            // As in WalkPaths, but slot 3 stays 0 and marks are ignored; the prefix starts at this
            // node's position and climbs the parents from level - 1 to 0.
            if (path[0] == -1)
            {
                current[0] = 0;
                current[1] = 0;
                current[2] = fields.cbmm();
                current[3] = 0;
                current[4 + level] = this.position;
                PathNode2 node = this.parent;
                for (int i = level - 1; i >= 0; i--)
                {
                    current[4 + i] = node.position;
                    node = node.parent;
                }
                Array.Copy(current, 0, path, 0, current.Length);
            }
            else
            {
                Array.Copy(path, 0, current, 0, current.Length);
                if (this.parent.Children[0] != this)
                {
                    current[0] = level;
                    path[0] = level;
                    current[4 + level] = this.position;
                    path[4 + level] = this.position;
                }
                else
                {
                    PathNode2 node = this;
                    for (int i = level; i >= path[0]; i--)
                    {
                        current[4 + i] = node.position;
                        path[4 + i] = node.position;
                        node = node.parent;
                    }
                }
            }
            result.Add(current);
        }
    }
}
