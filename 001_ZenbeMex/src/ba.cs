/*
 * Document-model helpers. CommentRangeFinder walks a node tree as a visitor, records the start and
 * end markers of one comment id, and stops once both are found. TableLayout2 turns a table into
 * per-row lists of CellEdgeInfo with starting width bounds, and works out the table width from its
 * preferred width and its container. DocumentBuilder4 accepts one content source and one block of
 * binary data, then builds a ContextAccessor. The remaining types pass fixed or given values to
 * their base classes or store a list of names.
 */
using System;
using System.Collections.Generic;
using ZenbeMex;
using ZenbeMex.Tables;

/// <summary>
/// The found markers live in fields that are never cleared, so use one instance per FindRange call.
/// A second call on the same instance starts with the earlier markers set and throws when it meets
/// them again.
/// </summary>
internal sealed class CommentRangeFinder : DocumentVisitor
{
    private int commentId;
    private CommentRangeStart rangeStart;
    private CommentRangeEnd rangeEnd;

    public CommentRangeFinder()
    {
    }

    /// <summary>
    /// Returns true when both markers were found and false when neither was. Finding only one, or a
    /// duplicate marker during the walk, throws InvalidOperationException with the id in the
    /// message.
    /// </summary>
    internal bool FindRange(Node node, int id)
    {
        commentId = id;
        node.Accept(this);
        if ((rangeStart != null) != (rangeEnd != null))
            throw new InvalidOperationException(string.Format(StringTable.GetString(1247276733), id));
        return rangeStart != null;
    }

    /// <summary>
    /// Returns Stop only when the matching end is already known, so the walk ends as soon as the
    /// pair is complete; markers of other ids are ignored.
    /// </summary>
    public override VisitorAction VisitCommentRangeStart(CommentRangeStart commentRangeStart)
    {
        if (commentRangeStart.Id == commentId)
        {
            if (rangeStart != null)
                throw new InvalidOperationException(string.Format(StringTable.GetString(1247276733), commentId));
            rangeStart = commentRangeStart;
            if (rangeEnd != null)
                return VisitorAction.Stop;
        }
        return VisitorAction.Continue;
    }

    /// <summary>
    /// Mirrors VisitCommentRangeStart: a second end with the same id throws, and Stop follows only
    /// when the start was already found.
    /// </summary>
    public override VisitorAction VisitCommentRangeEnd(CommentRangeEnd commentRangeEnd)
    {
        if (commentRangeEnd.Id == commentId)
        {
            if (rangeEnd != null)
                throw new InvalidOperationException(string.Format(StringTable.GetString(1247276733), commentId));
            rangeEnd = commentRangeEnd;
            if (rangeStart != null)
                return VisitorAction.Stop;
        }
        return VisitorAction.Continue;
    }

    internal CommentRangeStart StartNode()
    {
        return rangeStart;
    }

    internal CommentRangeEnd EndNode()
    {
        return rangeEnd;
    }
}

/// <summary>
/// Passes five fixed table strings to FourPartBase and adds nothing else.
/// </summary>
internal sealed class DefaultTableStyle : FourPartBase
{
    internal DefaultTableStyle()
        : base(StringTable.GetString(1247103384), StringTable.GetString(1247612277), StringTable.GetString(1247615957),
            StringTable.GetString(1247612290), StringTable.GetString(1247615987))
    {
    }
}

/// <summary>
/// Wraps the builder's current elements as a single item paired with DefaultStyles.StyleDefault.
/// </summary>
internal sealed class TableStyleConverter : ExpressionPair
{
    public TableStyleConverter(ElementBuilder2 builder)
        : base(DefaultStyles.StyleDefault, ItemList7.FromItem(ItemList2.CreateFromList(builder.GetElements())))
    {
    }
}

/// <summary>
/// The constructor sets only preferredWidth, leftIndent, the row lists and the column array; the
/// other non-readonly fields keep their defaults until callers assign them.
/// </summary>
internal sealed class TableLayout2
{
    internal PreferredWidth preferredWidth;
    internal int leftIndent;
    internal int spacing;
    internal int columnCount;
    internal List<CellEdgeInfo> edges;
    internal bool autoFit;

    private readonly ParagraphStyle table;
    private readonly TableColumn[] columns;
    private readonly List<OrderedNodeList> rows = new List<OrderedNodeList>();

    internal TableLayout2(ParagraphStyle builtTable)
    {
        this.table = builtTable;
        this.preferredWidth = this.table.GetTableFormat().GetPreferredWidth();
        this.leftIndent = 0;

        // Grid size is the widest row according to CountMaxColumns. One TableColumn per grid
        // column is created after the rows.
        int gridColumnCount = CountMaxColumns(this.table);
        int rowIndex = 0;
        for (CellContext row = this.table.GetFirstRow(); row != null; row = row.GetNextRow())
        {
            OrderedNodeList rowNodes = new OrderedNodeList();
            this.rows.Add(rowNodes);
            // currentColumn starts after the grid-before columns. A non-zero grid-before adds a
            // leading placeholder tagged -1 at column 0, grid-after adds a trailing one tagged 1
            // after the last cell, and real cells are tagged 0.
            int currentColumn = row.GetGridBefore();
            if (0 < row.GetGridBefore())
                rowNodes.AddNode(new CellEdgeInfo(row.GetFirstCell(), 0, rowIndex, -1));

            for (TableCell cell = row.GetFirstCell(); cell != null && !cell.IsEndMarker(); cell = cell.GetNextCell())
            {
                CellEdgeInfo edge = new CellEdgeInfo(cell, currentColumn, rowIndex, 0);
                // In border-width mode the edges are raised to the cell's top and bottom border
                // widths; otherwise a positive points preferred width sets both edges to that
                // width in twips.
                if (this.table.GetTableFormat().GetUseBorderWidths())
                {
                    edge.LeftEdge = Math.Max(edge.LeftEdge, cell.GetTopBorderWidth());
                    edge.RightEdge = Math.Max(edge.RightEdge, cell.GetBottomBorderWidth());
                }
                else if (cell.GetCellFormat().GetPreferredWidth().IsPoints() && 0 < cell.GetCellFormat().GetPreferredWidth().ToTwips())
                {
                    int cellWidth = cell.GetCellFormat().GetPreferredWidth().ToTwips();
                    edge.LeftEdge = cellWidth;
                    edge.RightEdge = cellWidth;
                }

                // A RightEdge of 0 becomes 1440, LeftEdge is at least 20, and RightEdge at least
                // LeftEdge. Example: a cell with no width and no border mode ends with 20 and
                // 1440; a 3000-twip cell ends with 3000 and 3000.
                if (edge.RightEdge == 0)
                    edge.RightEdge = 1440;
                edge.LeftEdge = Math.Max(edge.LeftEdge, 20);
                edge.RightEdge = Math.Max(edge.RightEdge, edge.LeftEdge);
                rowNodes.AddNode(edge);
                // Advances by the same per-cell amount that CountMaxColumns sums, so column
                // positions stay within the grid.
                currentColumn += cell.GetRowIndex();
            }

            if (0 < row.GetGridAfter())
                rowNodes.AddNode(new CellEdgeInfo(row.GetEndMarker().GetPreviousCell(), currentColumn, rowIndex, 1));
            rowIndex++;
        }

        this.columns = new TableColumn[gridColumnCount];
        while (0 < gridColumnCount--)
            this.columns[gridColumnCount] = new TableColumn();
    }

    internal CellEdgeInfo GetColumnWidth(int rowIndex, int nodeIndex)
    {
        return this.rows[rowIndex].GetNodeAt(nodeIndex);
    }

    internal TableColumn GetCellLayout(int columnIndex)
    {
        return this.columns[columnIndex];
    }

    internal OrderedNodeList GetRow(int rowIndex)
    {
        return this.rows[rowIndex];
    }

    internal int RowCount()
    {
        return this.rows.Count;
    }

    internal int CellLayoutCount()
    {
        return this.columns.Length;
    }

    /// <summary>
    /// A non-zero points width is used as is. Otherwise the available width is converted to twips:
    /// a non-zero percent width takes that share of it, and any other width takes the smaller of it
    /// and maxWidth. The result is at least minWidth. Example: 9000 available twips at 50 percent
    /// gives 4500, raised to 5000 when minWidth is 5000.
    /// </summary>
    internal int ComputeWidth(int minWidth, int maxWidth)
    {
        int width;
        if (this.preferredWidth.IsPoints() && this.preferredWidth.IsNonZero())
        {
            width = this.preferredWidth.GetValueInTwips();
        }
        else
        {
            int availableWidth = UnitConverter4.ToTwips(this.GetAvailableWidth());
            if (this.preferredWidth.IsPercent() && this.preferredWidth.IsNonZero())
                width = (int)(availableWidth * this.preferredWidth.Value / 100d);
            else
                width = Math.Min(availableWidth, maxWidth);
        }

        width = Math.Max(width, minWidth);
        return width;
    }

    /// <summary>
    /// The container is the parent of the first row's layout entity, and its kind decides the base
    /// width; any other kind throws NotImplementedException. The table indent is subtracted last
    /// and the result is clamped at 0.
    /// </summary>
    private int GetAvailableWidth()
    {
        int width;
        CompositeNode5 container = this.table.GetFirstRow().GetLayoutEntity().Parent();
        DocumentPartKinds kind = container.Kind();
        switch (kind)
        {
            case DocumentPartKinds.Cell:
                CellNode cellNode = (CellNode)container;
                width = cellNode.Width();
                width -= cellNode.LeftMargin + cellNode.RightMargin;
                break;

            case DocumentPartKinds.Column:
                ColumnNode column = (ColumnNode)container;
                PageSetup3 pageSetup = column.GetSection().GetPageSetup();
                width = column.Width();
                // With more than one column spacing and endnotes not suppressed, the width is
                // lowered to the smallest spacing before the border padding is added.
                if (1 < pageSetup.GetColumnSpacingCount() && !pageSetup.GetSuppressEndnotes())
                {
                    for (int i = 0; i < pageSetup.GetColumnSpacingCount(); i++)
                        width = Math.Min(width, pageSetup.GetColumnSpacings()[i]);
                }
                width += this.ComputeBorderPadding();
                break;

            case DocumentPartKinds.HeaderFooter:
            case DocumentPartKinds.TextBox:
                width = container.Width() + this.ComputeBorderPadding();
                break;

            case DocumentPartKinds.Note:
                // A note uses its parent's width with no padding added.
                width = container.Parent().Width();
                break;

            default:
                throw new NotImplementedException(StringTable.GetString(1246951664) + container.ToString());
        }

        width -= this.table.GetTableFormat().GetIndent();
        width = Math.Max(0, width);
        return width;
    }

    /// <summary>
    /// Uses the first row only: the first cell's left padding plus half its left border, and the
    /// last real cell's right padding plus half its right border, halved with integer division.
    /// Example: paddings 108 and 108 with borders 15 and 15 give 108 + 7 + 108 + 7 = 230.
    /// </summary>
    internal int ComputeBorderPadding()
    {
        return this.table.GetFirstRow().GetFirstCell().GetCellFormat().GetLeftPadding()
               + BorderMeasure.GetBorderWidth(this.table.GetFirstRow().GetFirstCell(), BorderType.Left) / 2
               + this.table.GetFirstRow().GetEndMarker().GetPreviousCell().GetCellFormat().GetRightPadding()
               + BorderMeasure.GetBorderWidth(this.table.GetFirstRow().GetEndMarker().GetPreviousCell(), BorderType.Right) / 2;
    }

    /// <summary>
    /// Walks outward through enclosing tables. It stops with true when a table's width or its
    /// enclosing cell's width is in points, or when there is no enclosing cell. It returns false
    /// when a nested table's width is a percentage, or when its enclosing cell's GetRowIndex
    /// exceeds 1 or the enclosing table's width is auto.
    /// </summary>
    internal bool IsAutoWidthAllowed()
    {
        bool allowed = true;
        ParagraphStyle parentTable;
        for (ParagraphStyle current = this.table; current != null; current = parentTable)
        {
            PreferredWidth width = current.GetTableFormat().GetPreferredWidth();
            if (width.IsPoints())
                break;

            TableCell parentCell = (TableCell)current.GetAncestor(NodeOwnerKind.Cell);
            if (parentCell == null || parentCell.GetCellFormat().GetPreferredWidth().IsPoints())
                break;

            if (width.IsPercent())
            {
                allowed = false;
                break;
            }

            parentTable = (ParagraphStyle)parentCell.GetAncestor(NodeOwnerKind.Table);
            if (parentCell.GetRowIndex() > 1 || parentTable.GetTableFormat().GetPreferredWidth().IsAuto())
            {
                allowed = false;
                break;
            }
        }

        return allowed;
    }

    /// <summary>
    /// Each row counts grid-before plus grid-after plus every real cell's GetRowIndex value,
    /// stopping at the end marker; the largest total wins, and a table with no rows gives 0.
    /// Example: grid-before 1 and two cells of 2 give 5.
    /// </summary>
    internal static int CountMaxColumns(ParagraphStyle table)
    {
        int maxColumns = 0;
        for (CellContext row = table.GetFirstRow(); row != null; row = row.GetNextRow())
        {
            int rowColumns = row.GetGridBefore() + row.GetGridAfter();
            for (TableCell cell = row.GetFirstCell(); cell != null && !cell.IsEndMarker(); cell = cell.GetNextCell())
                rowColumns += cell.GetRowIndex();
            maxColumns = Math.Max(maxColumns, rowColumns);
        }

        return maxColumns;
    }
}

/// <summary>
/// May appear several times on one method or property and is not inherited. GetNames returns the
/// stored array itself, which for the params constructor is the caller's own array.
/// </summary>
[AttributeUsage(AttributeTargets.Method | AttributeTargets.Property, Inherited = false, AllowMultiple = true)]
internal sealed class ObfuscationFreeAttribute : Attribute
{
    private readonly string[] names;

    public ObfuscationFreeAttribute(string name)
    {
        this.names = new string[] { name };
    }

    public ObfuscationFreeAttribute(params string[] names)
    {
        this.names = names;
    }

    public string[] GetNames()
    {
        return this.names;
    }
}

/// <summary>
/// Passes size, style and properties to FontRun unchanged.
/// </summary>
internal sealed class BoldFontStyle : FontRun
{
    public BoldFontStyle(float size, System.Drawing.FontStyle style, TextRunProperties properties)
        : base(size, style, properties)
    {
    }
}

/// <summary>
/// The three source setters share the features field, so only one source can be set and any second
/// call throws; SetImageData can likewise be called once. Each setter returns this for chaining.
/// Build checks neither, so a missing source or image reaches FeatureContext as null.
/// </summary>
internal sealed class DocumentBuilder4
{
    private readonly IntegerValue integerValue;
    private readonly RowContent rowContent;
    private DocumentFeatures features;
    private Asn1Factory factory;

    public DocumentBuilder4(IntegerValue o, RowContent c)
    {
        this.integerValue = o;
        this.rowContent = c;
    }

    public DocumentBuilder4 SetSource(DigitalSignature2 d)
    {
        if (this.features != null)
            throw new InvalidOperationException(StringTable.GetString(1246064435));
        // Keeps only the signature's signed data, wrapped in the same FallbackResult type that
        // SetStreamSource accepts.
        FallbackResult m = new FallbackResult(d.GetSignedData());
        this.features = new DocumentFeatures(new ContentSource(m));
        return this;
    }

    public DocumentBuilder4 SetStreamSource(FallbackResult d)
    {
        if (this.features != null)
            throw new InvalidOperationException(StringTable.GetString(1246064435));
        this.features = new DocumentFeatures(new ContentSource(d));
        return this;
    }

    public DocumentBuilder4 SetPackageSource(ManifestReader d)
    {
        if (this.features != null)
            throw new InvalidOperationException(StringTable.GetString(1246064435));
        ContentSource m = new ContentSource(new DocumentObjectWrapper(d.GetContainer()));
        this.features = new DocumentFeatures(m);
        return this;
    }

    public DocumentBuilder4 SetImageData(byte[] d)
    {
        if (this.factory != null)
            throw new InvalidOperationException(StringTable.GetString(1246064393));
        this.factory = BinaryValue.FromBytesChecked(d);
        return this;
    }

    public ContextAccessor Build()
    {
        return new ContextAccessor(new FeatureContext(this.integerValue, this.rowContent, this.features, this.factory));
    }
}
