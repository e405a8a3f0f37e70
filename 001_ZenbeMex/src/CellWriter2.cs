/*
 * Walks the child elements of the reader's current element and dispatches each one, by comparing
 * its name against string-table entries, to an importer or writer that adds content through the
 * builder. A name that matches no entry is not dropped: its children are dispatched the same way.
 * ProcessNodes and ProcessNode call each other, sharing the builder's reader position and the row
 * format handed down. The cell branch fills a temporary cell through the state tracker, moves the
 * builder into it and then removes it.
 */
using ZenbeMex;
using ZenbeMex.Tables;

internal static class CellWriter2
{
    /// <summary>
    /// The enclosing element's name is read once, before the loop, and passed to every ReadChild
    /// call, so the loop stays tied to that element; it ends when ReadChild returns false.
    /// </summary>
    internal static void ProcessNodes(DocumentBuilder3 builder, RowFormat rowFormat)
    {
        TokenReader3 reader = builder.GetReader();
        reader.MoveToElement();
        string name = reader.GetName();
        while (reader.ReadChild(name))
        {
            CellWriter2.ProcessNode(builder, rowFormat);
        }
    }

    /// <summary>
    /// Comparisons run top to bottom and the first match returns. Several names share a handler, as
    /// in the field-type, range and null-node groups. The shape handlers differ only by the boolean
    /// passed. An unmatched name falls through to ProcessNodes, which recurses into its children
    /// with the same row format.
    /// </summary>
    internal static void ProcessNode(DocumentBuilder3 builder, RowFormat rowFormat)
    {
        string name = builder.GetReader().GetName();
        if (name == StringTable.GetString(1247568788))
        {
            TableStyleEmitter.WriteElements(builder, rowFormat);
            return;
        }
        if (name == StringTable.GetString(1247568774))
        {
            TableImporter.Import(builder, rowFormat);
            return;
        }
        if (name == StringTable.GetString(1247650717))
        {
            ServiceLocator.GetMarkupBuilder().Build(builder);
            // After the markup builder runs, a row as current parent means the builder is moved to
            // that row's last cell, so the next node is written inside a cell instead of directly
            // under the row.
            if (builder.GetCurrentParent() != null && builder.GetCurrentParent().NodeType == NodeType.Row)
            {
                builder.MoveTo(((Row)builder.GetCurrentParent()).LastCell);
            }
            return;
        }
        if (name == StringTable.GetString(1247275261))
        {
            RangeMarkerImporter.ImportStart(builder);
            return;
        }
        if (name == StringTable.GetString(1247275233))
        {
            RangeMarkerImporter.ImportEnd(builder);
            return;
        }
        if (name == StringTable.GetString(1247652070))
        {
            CommentImporter.InsertCommentRangeStart(builder);
            return;
        }
        if (name == StringTable.GetString(1247652046))
        {
            CommentImporter.InsertCommentRangeEnd(builder);
            return;
        }
        if (name == StringTable.GetString(1247652016))
        {
            EditableRangeBuilder.WriteEditableRangeStart(builder);
            return;
        }
        if (name == StringTable.GetString(1247652000))
        {
            EditableRangeBuilder.WriteEditableRangeEnd(builder);
            return;
        }
        if (name == StringTable.GetString(1247651927))
        {
            ShapeCommandWriter.AddShapeNode(builder, true);
            return;
        }
        if (name == StringTable.GetString(1247651902))
        {
            ShapeCommandWriter.AddShapeReference(builder, true);
            return;
        }
        if (name == StringTable.GetString(1247651879))
        {
            ShapeCommandWriter.AddShapeNode(builder, false);
            return;
        }
        if (name == StringTable.GetString(1247651848))
        {
            ShapeCommandWriter.AddShapeReference(builder, false);
            return;
        }
        if (name == StringTable.GetString(1247568755) || name == StringTable.GetString(1247653875))
        {
            ShapeCommandWriter.AddFieldTypeNode(builder);
            return;
        }
        if (name == StringTable.GetString(1247568734) || name == StringTable.GetString(1247653854))
        {
            ShapeCommandWriter.AddRangeNode(builder);
            return;
        }
        if (name == StringTable.GetString(1247653822) || name == StringTable.GetString(1247653790) || name == StringTable.GetString(1247653755) || name == StringTable.GetString(1247653728))
        {
            ShapeCommandWriter.AddNullNode(builder);
            return;
        }
        if (name == StringTable.GetString(1247651929))
        {
            ServiceLocator.CreateCellMarkupWriter(rowFormat).Write(builder);
            return;
        }
        if (name == StringTable.GetString(1247567930))
        {
            ServiceLocator.CreateCellMarkupReader(rowFormat).Read(builder);
            return;
        }
        if (name == StringTable.GetString(1247024177))
        {
            CellWriter2.ProcessCell(builder);
            return;
        }
        CellWriter2.ProcessNodes(builder, rowFormat);
    }

    /// <summary>
    /// The new cell is pushed as a container so the state tracker writes into it.
    /// PopTo(NodeType.Cell) runs first and closes any containers the tracker left open, and only
    /// then is the builder moved to the cell's first paragraph. The cell itself is removed last.
    /// </summary>
    private static void ProcessCell(DocumentBuilder3 builder)
    {
        Cell cell = new Cell(builder.GetDocument());
        builder.PushContainer(cell);
        ServiceLocator.GetStateTracker().Process(builder);
        builder.PopTo(NodeType.Cell);
        builder.MoveTo(cell.FirstParagraph);
        cell.Remove();
    }
}
