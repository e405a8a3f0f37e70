/*
 * Lays a tree of arrays, objects and scalar nodes onto a worksheet as header rows followed by rows
 * of values. ComputeBounds runs the steps in a fixed order. BuildTree folds the nodes into
 * LayoutRegion groups and leaves, joining same-named keys. LayoutHeader writes header text and
 * stamps each node's Index with its column. The value pass (WriteValue and its helpers) reads
 * those Index values to place every scalar, going down one row per array element. currentRow,
 * currentColumn and maxRow are shared by all these steps.
 */
using System;
using System.Collections.Generic;

internal sealed class GridLayoutBuilder
{
    [Tracked]
    internal Worksheet2 Sheet;
    [Tracked]
    internal RenderOptions2 Options;
    /// <summary>
    /// StartRow and StartColumn are the top-left cell of the header block; nothing in this class
    /// changes them after construction.
    /// </summary>
    internal int StartRow;
    internal int StartColumn;
    /// <summary>
    /// Cursors for the next header cell; ComputeBounds reuses currentRow as the first value row and
    /// returns both cursors.
    /// </summary>
    private int currentRow;
    private int currentColumn;
    /// <summary>
    /// Holds the deepest region depth while BuildTree runs. After that it is the bottom header row
    /// that leaf headers and childless group headers span down to, and LayoutHeader may still raise
    /// it.
    /// </summary>
    private int maxRow;
    /// <summary>
    /// Highest column that received a header cell; it starts at StartColumn.
    /// </summary>
    private int maxColumn;

    internal GridLayoutBuilder(Worksheet2 sheet, int startRow, int startColumn, RenderOptions2 options)
    {
        this.Sheet = sheet;
        this.StartRow = startRow;
        this.StartColumn = startColumn;
        this.maxRow = 0;
        this.maxColumn = startColumn;
        this.Options = options;
    }

    /// <summary>
    /// Example: for {"a":1,"b":{"c":2,"d":3}} at StartRow 0 and StartColumn 0, the header fills
    /// rows 0 and 1 and columns 0 to 2. The values then go on row 2, and the result is {2, 3}.
    /// </summary>
    internal int[] ComputeBounds(ContextBase root)
    {
        LayoutRegion region = this.BuildTree(root);
        this.LayoutHeader(region);
        // When the title is ignored, aigz gets StartRow and the header row count (maxRow -
        // StartRow + 1, which is 2 in the example), and the values begin at currentRow, which
        // LayoutHeader has stepped back to StartRow in the example. Otherwise the values begin on
        // the row after the header.
        if (this.Options.IsTitleIgnored())
        {
            this.Sheet.aigz(this.StartRow, this.maxRow - this.StartRow + 1);
        }
        else
        {
            this.currentRow = this.maxRow + 1;
        }
        // The caller computes the array flag from the node's own kind; every call to WriteValue
        // passes it that way.
        bool isArray = root.CreateFrame() == NodeKind.Array;
        this.currentRow = this.WriteValue(root, this.currentRow, isArray);
        this.Sheet.workbook.oqk();
        // Returns the last row the values reached, and the column where the header cursor stopped,
        // which is one past the last header leaf when there is one.
        return new int[]
        {
            this.currentRow,
            this.currentColumn
        };
    }

    /// <summary>
    /// The root region has an empty name and depth 0 and points at the root node. An array or
    /// object root is folded into it. A scalar root becomes its only value, which leaves no child
    /// regions, so LayoutHeader writes no header.
    /// </summary>
    private LayoutRegion BuildTree(ContextBase root)
    {
        LayoutRegion region = new LayoutRegion(RegionState.Root);
        region.akkr(string.Empty);
        region.akkl = root;
        region.akkm = 0;
        NodeKind kind = root.CreateFrame();
        if (kind == NodeKind.Array)
        {
            this.CollectArray((JsonArray)root, region);
        }
        else
        {
            if (kind == NodeKind.Object)
            {
                this.CollectObject((EntryCollection14)root, region);
            }
            else
            {
                region.akkr(root);
            }
        }
        // While the tree is built, maxRow counts header depth plus one because depth starts at 0
        // at the root; this turns it into the absolute row of the last header row.
        this.maxRow += this.StartRow - 1;
        return region;
    }

    /// <summary>
    /// Array elements get no regions of their own: scalars become values of region, objects add
    /// their keys to region, and nested arrays are flattened into it. For [{"a":1},{"a":2,"b":3}]
    /// the region ends with children a and b, and a holds two values.
    /// </summary>
    private void CollectArray(JsonArray source, LayoutRegion region)
    {
        foreach (ContextBase item in source.atvh)
        {
            if (this.IsLeaf(item))
            {
                // A group whose array holds only scalars turns into a leaf, so its values share
                // one column under its header.
                if (region.akkr() == RegionState.Group && HasNoContainers(source))
                {
                    region.akkr(RegionState.Leaf);
                }
                region.akkr(item);
            }
            else
            {
                if (item.CreateFrame() == NodeKind.Object)
                {
                    this.CollectObject((EntryCollection14)item, region);
                }
                else
                {
                    if (item.CreateFrame() == NodeKind.Array)
                    {
                        this.CollectArray((JsonArray)item, region);
                    }
                }
            }
        }
        // A leaf that ended with both values and child regions turns back into a group.
        if (region.akkr() == RegionState.Leaf && region.akku().Count > 0 && region.akkt().Count > 0)
        {
            region.akkr(RegionState.Group);
        }
    }

    /// <summary>
    /// Every kind whose enum value lies from Null to Date inclusive counts as a scalar.
    /// </summary>
    private bool IsLeaf(ContextBase node)
    {
        NodeKind kind = node.CreateFrame();
        return kind >= NodeKind.Null && kind <= NodeKind.Date;
    }

    private static bool HasNoContainers(JsonArray source)
    {
        foreach (ContextBase current in source.atvh)
        {
            if (current.CreateFrame() == NodeKind.Array || current.CreateFrame() == NodeKind.Object)
            {
                return false;
            }
        }
        return true;
    }

    /// <summary>
    /// Keys are matched by name against parent's existing children, so a key repeated across array
    /// elements shares one region and one header column. A new region is one level deeper than
    /// parent and may raise maxRow.
    /// </summary>
    private void CollectObject(EntryCollection14 source, LayoutRegion parent)
    {
        foreach (GroupEntry entry in source.entries)
        {
            string name = entry.kub;
            ContextBase value = entry.kua;
            NodeKind kind = value.CreateFrame();
            switch (kind)
            {
            case NodeKind.Array:
            {
                LayoutRegion group;
                if (!parent.akkt(name))
                {
                    group = new LayoutRegion(RegionState.Group);
                    group.akkr(name);
                    group.akkl = value;
                    group.akkm = parent.akkm + 1;
                    if (group.akkm > this.maxRow)
                    {
                        this.maxRow = group.akkm;
                    }
                    parent.akks(name);
                    parent.akkr(group);
                }
                else
                {
                    // A reused leaf that now meets an array or object becomes a group. If
                    // akku(name) finds nothing, the entry is skipped.
                    group = parent.akku(name);
                    if (group == null)
                    {
                        break;
                    }
                    if (group.akkr() == RegionState.Leaf)
                    {
                        group.akkr(RegionState.Group);
                    }
                }
                this.CollectArray((JsonArray)value, group);
                break;
            }
            case NodeKind.Object:
            {
                LayoutRegion group;
                if (!parent.akkt(name))
                {
                    group = new LayoutRegion(RegionState.Group);
                    group.akkr(name);
                    group.akkl = value;
                    group.akkm = parent.akkm + 1;
                    if (group.akkm > this.maxRow)
                    {
                        this.maxRow = group.akkm;
                    }
                    parent.akks(name);
                    parent.akkr(group);
                }
                else
                {
                    group = parent.akku(name);
                    if (group == null)
                    {
                        break;
                    }
                    if (group.akkr() == RegionState.Leaf)
                    {
                        group.akkr(RegionState.Group);
                    }
                }
                this.CollectObject((EntryCollection14)value, group);
                break;
            }
            case NodeKind.Null:
            case NodeKind.Boolean:
            case NodeKind.Number:
            case NodeKind.String:
            case NodeKind.Date:
                if (!parent.akkt(name))
                {
                    LayoutRegion leaf = new LayoutRegion(RegionState.Leaf);
                    leaf.akkr(name);
                    leaf.akkl = value;
                    leaf.akkm = parent.akkm + 1;
                    if (leaf.akkm > this.maxRow)
                    {
                        this.maxRow = leaf.akkm;
                    }
                    leaf.akkr(value);
                    parent.akks(name);
                    parent.akkr(leaf);
                }
                else
                {
                    // A scalar whose name already has a region is appended to that region as
                    // another value, whatever the region's state.
                    LayoutRegion existing = parent.akku(name);
                    if (existing != null)
                    {
                        existing.akkr(value);
                    }
                }
                break;
            default:
                break;
            }
        }
    }

    /// <summary>
    /// Writes header rows from StartRow, left to right in child order. After each top-level group
    /// the row cursor is stepped back, because LayoutGroup leaves it one row lower. A group wider
    /// than one column gets aigy, aifr and ApplyHeaderStyle over one row of that width. At the end,
    /// maxRow is raised to the cursor row if that row is larger.
    /// </summary>
    private void LayoutHeader(LayoutRegion region)
    {
        if (region.akkr() == RegionState.Root)
        {
            this.currentRow = this.StartRow;
            this.currentColumn = this.StartColumn;
            // The root node's own column is StartColumn, which is where a scalar root's value is
            // written.
            region.akkl.Index = this.currentColumn;
            List<LayoutRegion> list = region.akkt();
            if (list.Count == 0)
            {
                return;
            }
            foreach (LayoutRegion current in list)
            {
                if (current.akkr() == RegionState.Group)
                {
                    int firstColumn = this.currentColumn;
                    this.LayoutGroup(current);
                    this.currentRow--;
                    if (this.currentColumn - firstColumn > 1)
                    {
                        this.Sheet.aigy(this.currentRow, firstColumn, 1, this.currentColumn - firstColumn);
                        CellRange4 range = this.Sheet.aifr(this.currentRow, firstColumn, 1, this.currentColumn - firstColumn);
                        this.ApplyHeaderStyle(range, this.Sheet[this.currentRow, firstColumn]);
                    }
                }
                else
                {
                    this.LayoutLeaf(current);
                }
            }
        }
        else
        {
            if (region.akkr() == RegionState.Group)
            {
                int firstColumn2 = this.currentColumn;
                this.LayoutGroup(region);
                this.currentRow--;
                if (this.currentColumn - firstColumn2 > 1)
                {
                    this.Sheet.aigy(this.currentRow, firstColumn2, 1, this.currentColumn - firstColumn2);
                    CellRange4 range2 = this.Sheet.aifr(this.currentRow, firstColumn2, 1, this.currentColumn - firstColumn2);
                    this.ApplyHeaderStyle(range2, this.Sheet[this.currentRow, firstColumn2]);
                }
            }
            else
            {
                this.LayoutLeaf(region);
            }
        }
        if (this.maxRow <= this.currentRow)
        {
            this.maxRow = this.currentRow;
        }
    }

    /// <summary>
    /// Writes a group's header cell at the cursor and stamps the group node and each of its values
    /// with the current column. A group with no child regions takes one column and spans down to
    /// maxRow. Otherwise its children go on the next row, and only they move the column cursor. The
    /// row cursor is left one row lower than on entry.
    /// </summary>
    private void LayoutGroup(LayoutRegion region)
    {
        // Past column 16383 nothing is written and neither cursor moves.
        if (this.currentColumn > 16383)
        {
            return;
        }
        CellEditor cell = this.Sheet[this.currentRow, this.currentColumn];
        cell.toq((object)region.akks());
        region.akkl.Index = this.currentColumn;
        foreach (ContextBase current in region.akku())
        {
            current.Index = this.currentColumn;
        }
        if (this.Options.GetValueSource() != null)
        {
            cell.ApplyStyle(this.Options.GetValueSource());
        }
        List<LayoutRegion> list = region.akkt();
        if (list.Count == 0)
        {
            if (this.maxRow - this.currentRow > 0)
            {
                this.Sheet.aigy(this.currentRow, this.currentColumn, this.maxRow - this.currentRow + 1, 1);
                CellRange4 range = this.Sheet.aifr(this.currentRow, this.currentColumn, this.maxRow - this.currentRow + 1, 1);
                this.ApplyHeaderStyle(range, cell);
            }
            if (this.currentColumn > this.maxColumn)
            {
                this.maxColumn = this.currentColumn;
            }
            this.currentColumn++;
        }
        this.currentRow++;
        foreach (LayoutRegion child in list)
        {
            if (child.akkr() == RegionState.Group)
            {
                // Child groups are entered only while the column is at most 16383, so the child's
                // row increment and the step back below always pair up.
                if (this.currentColumn <= 16383)
                {
                    int firstColumn = this.currentColumn;
                    this.LayoutGroup(child);
                    this.currentRow--;
                    // In the example, group b with leaves c and d has width 2, so its header cell
                    // is stretched over columns 1 and 2 of its row.
                    if (this.currentColumn - firstColumn > 1)
                    {
                        this.Sheet.aigy(this.currentRow, firstColumn, 1, this.currentColumn - firstColumn);
                        CellRange4 range2 = this.Sheet.aifr(this.currentRow, firstColumn, 1, this.currentColumn - firstColumn);
                        this.ApplyHeaderStyle(range2, this.Sheet[this.currentRow, firstColumn]);
                    }
                }
            }
            else
            {
                this.LayoutLeaf(child);
            }
        }
    }

    /// <summary>
    /// Indices are stamped before the column check, so a leaf past column 16383 still gets its
    /// Index and the value pass then skips it. A leaf spans from its row down to maxRow so that
    /// shallow keys line up with deeper headers. Leaf a at row 0 with maxRow 1 spans 2 rows.
    /// </summary>
    private void LayoutLeaf(LayoutRegion region)
    {
        region.akkl.Index = this.currentColumn;
        foreach (ContextBase current in region.akku())
        {
            current.Index = this.currentColumn;
        }
        if (this.currentColumn > 16383)
        {
            return;
        }
        CellEditor cell = this.Sheet[this.currentRow, this.currentColumn];
        cell.toq((object)region.akks());
        if (this.Options.GetValueSource() != null)
        {
            cell.ApplyStyle(this.Options.GetValueSource());
        }
        if (this.currentColumn > this.maxColumn)
        {
            this.maxColumn = this.currentColumn;
        }
        if (this.maxRow - this.currentRow > 0)
        {
            this.Sheet.aigy(this.currentRow, this.currentColumn, this.maxRow - this.currentRow + 1, 1);
            CellRange4 range = this.Sheet.aifr(this.currentRow, this.currentColumn, this.maxRow - this.currentRow + 1, 1);
            this.ApplyHeaderStyle(range, cell);
        }
        this.currentColumn++;
    }

    /// <summary>
    /// Each kept element starts on the row the previous one ended on, and one row is added after
    /// every element but the last. For [1,2,3] from row 5 the values land on rows 5, 6 and 7, and 7
    /// is returned.
    /// </summary>
    private int WriteArray(JsonArray source, int row, int column, bool isArray)
    {
        int nextRow = row;
        int count = source.atvh.Count;
        int index = 0;
        foreach (ContextBase current in source.atvh)
        {
            bool childIsArray = current.CreateFrame() == NodeKind.Array;
            bool skip = false;
            // With IsFlagged set, null elements and objects whose AreAllBound is true are skipped
            // and take no row, though index still counts them.
            if (isArray && this.Options.IsFlagged())
            {
                if (current.CreateFrame() == NodeKind.Null)
                {
                    skip = true;
                }
                else
                {
                    if (current.CreateFrame() == NodeKind.Object && ((EntryCollection14)current).AreAllBound())
                    {
                        skip = true;
                    }
                }
            }
            if (!skip)
            {
                nextRow = this.WriteValue(current, nextRow, childIsArray);
                if (isArray && index < count - 1)
                {
                    nextRow++;
                }
            }
            index++;
        }
        return nextRow;
    }

    /// <summary>
    /// For {"a":[1,2],"b":3} from row 5, a ends on row 6 and b on row 5, so 6 is returned.
    /// </summary>
    private int WriteObject(EntryCollection14 source, int row, int column, bool isArray)
    {
        int nextRow = row;
        foreach (GroupEntry current in source.entries)
        {
            // Every entry of an object starts at the same row because its members sit in separate
            // columns; the returned row is the furthest row any entry reached.
            ContextBase value = current.kua;
            bool childIsArray = value.CreateFrame() == NodeKind.Array;
            int entryRow = this.WriteValue(value, row, childIsArray);
            if (isArray)
            {
                entryRow++;
            }
            nextRow = Math.Max(nextRow, entryRow);
        }
        return nextRow;
    }

    /// <summary>
    /// Dispatches on node kind and writes at the column stored in node.Index by the header pass,
    /// returning the row the node ended on. Dates and numbers use the node's own format text when
    /// it is non-empty, and otherwise GetSuffix or GetPrefix from the options. Any kind not handled
    /// here returns -1.
    /// </summary>
    private int WriteValue(ContextBase node, int row, bool isArray)
    {
        NodeKind kind = node.CreateFrame();
        if (kind == NodeKind.Date)
        {
            NamedValue named = (NamedValue)node;
            string text = string.IsNullOrEmpty(named.bmdq) ? this.Options.GetSuffix() : named.bmdq;
            return this.WriteFormatted(named.bmdp, text, row, node.Index, isArray);
        }
        if (kind == NodeKind.Number)
        {
            DisplayCell display = (DisplayCell)node;
            string text2 = string.IsNullOrEmpty(display.bngh) ? this.Options.GetPrefix() : display.bngh;
            return this.WriteFormatted(display.bngg, text2, row, node.Index, isArray);
        }
        if (kind == NodeKind.String)
        {
            return this.WriteText(node, row, node.Index, isArray);
        }
        if (kind != NodeKind.Null && kind != NodeKind.Boolean)
        {
            if (kind == NodeKind.Array)
            {
                return this.WriteArray((JsonArray)node, row, node.Index, isArray);
            }
            if (kind == NodeKind.Object)
            {
                return this.WriteObject((EntryCollection14)node, row, node.Index, isArray);
            }
            return -1;
        }
        return this.WriteRaw(node, row, isArray);
    }

    /// <summary>
    /// Null and Boolean payloads are stored as they are. A node whose Index is negative or above
    /// 16383 is not written, yet it returns the same row as a written one, so row counting stays
    /// the same; the two writers below follow the same rule.
    /// </summary>
    private int WriteRaw(ContextBase node, int row, bool isArray)
    {
        if (node.Index > 16383)
        {
            if (!isArray)
            {
                return row;
            }
            return row + 1;
        }
        else
        {
            if (node.Index < 0)
            {
                if (!isArray)
                {
                    return row;
                }
                return row + 1;
            }
            else
            {
                if (node.Index >= 0)
                {
                    this.Sheet[row, node.Index].SetValue(node.GetPayload());
                }
                if (!isArray)
                {
                    return row;
                }
                return row + 1;
            }
        }
    }

    /// <summary>
    /// The format is applied by copying the cell's style, setting the format on the copy with bmjo
    /// and applying the copy back; an empty format leaves the style alone.
    /// </summary>
    private int WriteFormatted(object value, string format, int row, int column, bool isArray)
    {
        if (column > 16383)
        {
            if (!isArray)
            {
                return row;
            }
            return row + 1;
        }
        else
        {
            if (column < 0)
            {
                if (!isArray)
                {
                    return row;
                }
                return row + 1;
            }
            else
            {
                CellEditor cell = this.Sheet[row, column];
                cell.SetValue(value);
                if (!string.IsNullOrEmpty(format))
                {
                    CellFormat7 style = cell.GetStyleCopy();
                    style.bmjo(format);
                    cell.ApplyStyle(style);
                }
                if (!isArray)
                {
                    return row;
                }
                return row + 1;
            }
        }
    }

    /// <summary>
    /// Without IsCompact the string is stored as text. With it, FindSubstitutionTable tries to
    /// match the string using the table taken from the sheet. A Number, DateTime or Boolean match
    /// is stored as that value, and any other kind, or no match, is stored as text.
    /// </summary>
    private int WriteText(ContextBase node, int row, int column, bool isArray)
    {
        if (column > 16383)
        {
            if (!isArray)
            {
                return row;
            }
            return row + 1;
        }
        else
        {
            if (column < 0)
            {
                if (!isArray)
                {
                    return row;
                }
                return row + 1;
            }
            else
            {
                string text = (string)node.GetPayload();
                if (!this.Options.IsCompact())
                {
                    this.Sheet[row, column].SetText(text);
                    if (!isArray)
                    {
                        return row;
                    }
                    return row + 1;
                }
                else
                {
                    FormatMatch match = FormatHelper.FindSubstitutionTable(text, this.Sheet.aihd().bcwg().apni().bsnp());
                    if (match != null)
                    {
                        switch (match.lrt())
                        {
                        case CellKind3.Number:
                        {
                            bool keepNumber = true;
                            // Number-like strings stay text when they are longer than 17
                            // characters or have a leading zero not followed by a point. So "007"
                            // stays text, while "0.5" and "7" are converted; a single character is
                            // never kept as text by this rule.
                            if (text.Length >= 2)
                            {
                                if (text.Length > 17)
                                {
                                    keepNumber = false;
                                }
                                else
                                {
                                    if (text[0] == '0' && text[1] != '.')
                                    {
                                        keepNumber = false;
                                    }
                                }
                            }
                            if (!keepNumber)
                            {
                                this.Sheet[row, column].SetText(text);
                                if (!isArray)
                                {
                                    return row;
                                }
                                return row + 1;
                            }
                            // Here a non-empty option prefix wins over the match's own format
                            // text, the reverse of how WriteValue treats a number node's format.
                            string text2 = string.IsNullOrEmpty(this.Options.GetPrefix()) ? match.abds() : this.Options.GetPrefix();
                            return this.WriteFormatted(match.abdq(), text2, row, column, isArray);
                        }
                        case CellKind3.DateTime:
                        {
                            string text3 = string.IsNullOrEmpty(this.Options.GetSuffix()) ? match.abds() : this.Options.GetSuffix();
                            return this.WriteFormatted(match.abdq(), text3, row, column, isArray);
                        }
                        case CellKind3.Boolean:
                            this.Sheet[row, column].SetBoolean((bool)match.abdq());
                            if (!isArray)
                            {
                                return row;
                            }
                            return row + 1;
                        }
                        this.Sheet[row, column].SetText(text);
                        if (!isArray)
                        {
                            return row;
                        }
                        return row + 1;
                    }
                    else
                    {
                        this.Sheet[row, column].SetText(text);
                        if (!isArray)
                        {
                            return row;
                        }
                        return row + 1;
                    }
                }
            }
        }
    }

    /// <summary>
    /// Styles the whole range from a copy of the cell's style, so the value-source style already on
    /// that header cell carries over. Both alignments are set to Center and bmkn is set to true.
    /// </summary>
    private void ApplyHeaderStyle(CellRange4 range, CellEditor cell)
    {
        CellFormat7 style = cell.GetStyleCopy();
        style.bmjm(Alignment8.Center);
        style.bmjl(Alignment8.Center);
        style.bmkn(true);
        range.armf(style);
    }
}
