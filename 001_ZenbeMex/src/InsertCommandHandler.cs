/*
 * Turns a command string from field data into a document builder action: inserting breaks,
 * paragraphs, marks, sub-documents, or page, date and time fields, or closing cells and rows. The
 * command is checked against StringTable entries in sequence. The first match acts and returns
 * true, while a null or unmatched command returns false. Closing a cell or row also records state
 * on the reader's color table (ended flags, cell count, last cell) around the builder calls.
 */
using ZenbeMex;
using ZenbeMex.Fields;
using ZenbeMex.Tables;

internal sealed class InsertCommandHandler
{
    private readonly RtfReaderState readerState;

    internal InsertCommandHandler(RtfReaderState state)
    {
        readerState = state;
    }

    internal bool ExecuteCommand(ValueBuffer fieldData)
    {
        string command = fieldData.GetAsString();
        if (command == null)
            return false;

        if (command == StringTable.Get(1247410419))
        {
            GetBuilder().Insert(false);
            return true;
        }
        if (command == StringTable.Get(1247410395) || command == StringTable.Get(1247410381) || command == StringTable.Get(1247410372))
        {
            GetBuilder().InsertParagraph();
            return true;
        }
        if (command == StringTable.Get(1247410355))
        {
            // Whether the mark starts or ends depends on whether a mark is already open, so
            // repeating this command alternates between opening and closing.
            bool isMarkStart = !readerState.GetColorTable().IsMarkOpen();
            GetBuilder().InsertMark(isMarkStart);
            return true;
        }
        if (command == StringTable.Get(1247410415))
        {
            // The cell-ended flag is set before CloseCell. The cell count is stored only if the
            // builder is afterwards positioned on a Row.
            readerState.GetColorTable().SetCellEnded(true);
            GetBuilder().CloseCell();
            Row row = GetBuilder().GetCurrentNode() as Row;
            if (row != null)
            {
                readerState.GetColorTable().SetCellCount(row.Count);
            }
            return true;
        }
        if (command == StringTable.Get(1247410339) || command == StringTable.Get(1247410384))
        {
            CloseRow();
            return true;
        }
        if (command == StringTable.Get(1247410332))
        {
            // The field data is parsed as an integer index into the reader's named strings, and
            // that string becomes the sub-document's content.
            string doc = readerState.GetNamedStrings()[fieldData.ParseInt()];
            GetBuilder().Insert(new SubDocument(readerState.GetDocument(), doc));
            return true;
        }
        if (command == StringTable.Get(1247410305))
        {
            // Each field command inserts a fixed field type together with its own StringTable
            // text.
            GetBuilder().Insert(FieldType.FieldPage, StringTable.Get(1247230217));
            return true;
        }
        if (command == StringTable.Get(1247410266))
        {
            GetBuilder().Insert(FieldType.FieldDate, StringTable.Get(1246925201));
            return true;
        }
        if (command == StringTable.Get(1247410300))
        {
            GetBuilder().Insert(FieldType.FieldDate, StringTable.Get(1247410246));
            return true;
        }
        if (command == StringTable.Get(1247410287))
        {
            GetBuilder().Insert(FieldType.FieldDate, StringTable.Get(1247410203));
            return true;
        }
        if (command == StringTable.Get(1247410260))
        {
            GetBuilder().Insert(FieldType.FieldTime, StringTable.Get(1247793014));
            return true;
        }
        return false;
    }

    private void CloseRow()
    {
        // When the layout node's format is enabled, the row state is marked pending before the row
        // is closed.
        if (readerState.GetControlWordTable().GetLayoutNode().GetProperties().GetFormat().IsEnabled())
        {
            readerState.GetColorTable().GetRowState().SetPending(true);
        }

        // The row is the current node itself or its nearest Row ancestor. If neither exists, row
        // is null and no last cell is recorded.
        Row row = GetBuilder().GetCurrentNode().NodeType == NodeType.Row ? (Row)GetBuilder().GetCurrentNode() : (Row)GetBuilder().GetCurrentNode().GetAncestor(NodeType.Row);
        if (row != null)
        {
            readerState.GetColorTable().SetLastCell(row.LastCell);
        }

        readerState.GetColorTable().SetRowEnded(true);
        // The row-ended flag is already set at this point. Nested rows are finished with
        // FinishNestedRow and all others with FinishRow.
        if (readerState.GetColorTable().IsNested())
        {
            GetBuilder().FinishNestedRow();
        }
        else
        {
            GetBuilder().FinishRow();
        }
    }

    /// <summary>
    /// The builder used by every command is the reader state's table handler.
    /// </summary>
    internal DocumentBuilder2 GetBuilder()
    {
        return readerState.GetTableHandler();
    }

    /// <summary>
    /// Returns the same layout node that CloseRow checks for an enabled format.
    /// </summary>
    internal LayoutNode8 GetDocumentModel()
    {
        return readerState.GetControlWordTable().GetLayoutNode();
    }
}
