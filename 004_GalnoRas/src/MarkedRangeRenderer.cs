internal sealed partial class MarkedRangeRenderer : IShapeMapper
{
    /// <summary>
    /// Ranges being filled, innermost on top; a range is pushed on first entry for its definition
    /// and popped by ExitRange only while it is on top.
    /// </summary>
    private readonly System.Collections.Stack ranges = new System.Collections.Stack();

    public MarkedRangeRenderer()
    {
    }

    /// <summary>
    /// Hands out one copy of the range's rows: a new definition or an empty stack pushes a fresh
    /// range, a definition matching the top one reuses it, ExpandRange adds copies when none are
    /// free, and one free copy is then used.
    /// </summary>
    internal void EnterRange(
        object definition,
        Aspose.Cells.Worksheet targetWorksheet,
        int sortColumn,
        int maxRowCount)
    {
        MarkedRangeRenderer.MarkedRange b = this.GetCurrentRange(false);
        if (b is null || b.GetDefinition() != definition)
        {
            b = new MarkedRangeRenderer.MarkedRange(definition, targetWorksheet, maxRowCount);
            ranges.Push(b);
        }
        else
            RebindRange(b, targetWorksheet, maxRowCount);

        ExpandRange(b, sortColumn);
        b.SetFreeCopies(b.GetFreeCopies() - 1);
    }

    private static void RebindRange(
        MarkedRangeRenderer.MarkedRange binding,
        Aspose.Cells.Worksheet targetWorksheet,
        int maxRowCount)
    {
    }

    /// <summary>
    /// Runs only once every copy is used, and doubles the stock: 8 copies first, then as many as
    /// already exist (8, 16, 32…), so the count stays a power of two and the doubling loop reaches
    /// it. With 3 rows, 24 rows are inserted at the row given as sortColumn, pushing the template
    /// down 24; it is copied back to the top 3 rows, then 3, 6 and 12 rows are copied onward to
    /// fill all 24.
    /// </summary>
    [MarkerAttribute2(true)]
    private static void ExpandRange(
        MarkedRangeRenderer.MarkedRange binding,
        int sortColumn)
    {
        if (binding.GetFreeCopies() != 0)
            return;

        int capacity = binding.GetCapacity();
        int mergeCount = capacity != 0 ? capacity : 8;
        int maxRowCount = binding.GetRowCount();
        var targetWorksheet = binding.GetWorksheet();
        int originalShapeCount = targetWorksheet.Shapes.Count;
        targetWorksheet.Cells.InsertRows(sortColumn, mergeCount * maxRowCount);
        targetWorksheet.Cells.CopyRows(targetWorksheet.Cells, sortColumn + mergeCount * maxRowCount, sortColumn, maxRowCount);
        for (int n1 = 1; n1 != mergeCount; n1 *= 2)
        {
            int num2 = n1 * maxRowCount;
            targetWorksheet.Cells.CopyRows(targetWorksheet.Cells, sortColumn, sortColumn + num2, num2);
        }

        // New shapes divided by the copy count give the shapes per copy; the last shape is tracked
        // so MapShape can locate each copy's shapes from its index.
        int currentShapeCount = targetWorksheet.Shapes.Count;
        int shapesTotalDisplacedDown = (currentShapeCount - originalShapeCount) / mergeCount;

        // Make adjustments related to emplacement of a template chart shape into create-on-demand records.
        if (shapesTotalDisplacedDown != 0)
        {
            binding.SetShapesPerCopy(shapesTotalDisplacedDown);
            binding.SetShapeIndex(currentShapeCount - 1);
            binding.SetShape(targetWorksheet.Shapes[currentShapeCount - 1]);
        }

        binding.SetCapacity(capacity + mergeCount);
        binding.SetFreeCopies(mergeCount);
    }

    /// <summary>
    /// Moves a template cell up (freeCopies + 1) × rowCount rows; with 3 rows, after the first
    /// entry 7 copies are free, so template row R+24 maps to R, and after the second entry to R+3.
    /// </summary>
    Aspose.Cells.Cell IShapeMapper.MapCell(Aspose.Cells.Cell cell)
    {
        MarkedRangeRenderer.MarkedRange current = this.GetCurrentRange(true);
        // Reflect the current portion in accessing a cell by row index.
        return current.GetWorksheet().Cells[
            cell.Row - (current.GetFreeCopies() + 1) * current.GetRowCount(),
            cell.Column];
    }

    /// <summary>
    /// Searches by name the block of shapesPerCopy shapes that ends freeCopies blocks below the
    /// tracked index; when no shapes were copied the block is empty and the exception is thrown.
    /// </summary>
    Aspose.Cells.Drawing.Shape IShapeMapper.MapShape(
        Aspose.Cells.Drawing.Shape shape)
    {
        var curBinding = this.GetCurrentRange(true);
        var shapeCollection = curBinding.GetWorksheet().Shapes;
        SyncShapeIndex(curBinding, shapeCollection);
        string name = shape.Name;

        int maxRowCount = curBinding.GetShapesPerCopy();
        int shapesTotalDisplacedDown = curBinding.GetShapeIndex() - curBinding.GetFreeCopies() * maxRowCount;
        int shapesGroupBottom = shapesTotalDisplacedDown;
        int shapesGroupTop = shapesTotalDisplacedDown - maxRowCount + 1;
        for (int i = shapesGroupTop; i <= shapesGroupBottom; i++)
        {
            var workingShape = shapeCollection[i];
            if (string.Equals(workingShape.Name, name))
                return workingShape;
        }
        throw new System.InvalidOperationException(
            "The workbook template is not well-formed. A textbox or chart template bound to a cell within a marked up range can not cross boundaries of this range.");
    }

    /// <summary>
    /// Re-finds the tracked shape by reference, scanning down from its stored index clamped to the
    /// last shape, and stores the index found.
    /// </summary>
    private static void SyncShapeIndex(MarkedRangeRenderer.MarkedRange curBinding, Aspose.Cells.Drawing.ShapeCollection shapeCollection)
    {
        var topLevelShape = curBinding.GetShape();
        int effShapeIndex = System.Math.Min(curBinding.GetShapeIndex(), shapeCollection.Count - 1);
        while (shapeCollection[effShapeIndex] != topLevelShape)
            effShapeIndex--;
        curBinding.SetShapeIndex(effShapeIndex);
    }

    /// <summary>
    /// The last argument acts as a row count. For the top range it grows by the free copies left
    /// above the template: with 3 rows and 5 free, the first row moves up 15 and 18 rows, the
    /// unused copies plus the template, are deleted with their shapes before the pop.
    /// </summary>
    internal void ExitRange(
        object definition,
        Aspose.Cells.Worksheet targetWorksheet,
        int indexFirstRow,
        int indexLastRow)
    {
        MarkedRangeRenderer.MarkedRange current = this.GetCurrentRange(false);

        // If the current table is going to be 'restored' in particular,
        // handle the underlying cells and shapes prior to removal.
        if (current is not null && current.GetDefinition() == definition)
        {
            RebindRange(current, targetWorksheet, indexLastRow);
            int maxRowCount = indexLastRow * current.GetFreeCopies(); // cnt * p.
            indexLastRow += maxRowCount;
            indexFirstRow -= maxRowCount;
        }

        RemoveShapesInRows(targetWorksheet, indexFirstRow, indexLastRow);
        targetWorksheet.Cells.DeleteRows(indexFirstRow, indexLastRow);

        // Balance the stack again.
        if (current is not null && current.GetDefinition() == definition)
            ranges.Pop();
    }

    /// <summary>
    /// Goes backwards so RemoveAt cannot shift shapes not yet visited; removes only shapes that
    /// move or size with cells and whose upper-left row lies in the range.
    /// </summary>
    private static void RemoveShapesInRows(
        Aspose.Cells.Worksheet targetWorksheet,
        int indexFirstRow,
        int rowCount)
    {
        var shapeCollection = targetWorksheet.Shapes;
        int indexLastRow = indexFirstRow + rowCount - 1;
        for (int i = shapeCollection.Count - 1; i >= 0; i--)
        {
            var shape = shapeCollection[i];
            if (!SheetCellHelpers.IsMoveOrSizeWithCells(shape))
                continue;
            // Locate the topmost row of the corresponding shape (regardless of its displacement).
            int actualIndexFirstRow = shape.UpperLeftRow;
            if (!(indexFirstRow <= actualIndexFirstRow && actualIndexFirstRow <= indexLastRow))
                continue;
            // If that location within the limits, then remove the shape.
            shapeCollection.RemoveAt(i);
        }
    }
    
    /// <summary>
    /// With obtainTopLevel true an empty stack is not checked, and Stack.Peek then throws
    /// InvalidOperationException.
    /// </summary>
    private MarkedRangeRenderer.MarkedRange GetCurrentRange(bool obtainTopLevel)
    {
        // If the binding is optional and there is not any, then return this indication.
        if (!obtainTopLevel && this.ranges.Count == 0)
            return null;
        return (MarkedRangeRenderer.MarkedRange)this.ranges.Peek();
    }

    private sealed partial class MarkedRange
    {
        internal MarkedRange(object definition, Aspose.Cells.Worksheet defaultWorksheet, int maxRowCount)
        {
            this.definition = definition;
            this.worksheet = defaultWorksheet;
            this.rowCount = maxRowCount;
        }

        private readonly object definition;

        private readonly Aspose.Cells.Worksheet worksheet;

        private readonly int rowCount;

        private int capacity;

        /// <summary>
        /// Copies made but not yet handed out.
        /// </summary>
        private int freeCopies;

        private int shapesPerCopy;

        // Refer to a changeable shape currently in scope (coveyed with offsets specified above).
        private Aspose.Cells.Drawing.Shape shape;

        /// <summary>
        /// -1 until ExpandRange tracks a shape.
        /// </summary>
        private int shapeIndex = -1;
    }
}
