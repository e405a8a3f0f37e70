/*
 * Compares a source and a target chart document and returns what ResultBuilder builds from a grid
 * of cell statuses. Two alignments are computed independently, each in its own DiffState. The one
 * whose element-0 lists give the smaller grid is kept. That alignment drives three steps in order:
 * ApplySizes writes sizes and offsets onto the target, MatrixBuilder produces the status grid, and
 * ApplySpanMarks turns cell spans into mark strings stored on the target. The result is then built
 * from the grid and both documents' cells.
 */
using GalnoRas.Comparison.Options;
using System.Collections.Generic;
using System.Linq;
using System.Text;

internal sealed partial class DiffEngine2
{
    /// <summary>
    /// Carries the inputs to one alignment pass. The row arrays are not readonly, so a fill method
    /// can store its result in them, and CompareDocuments reads it back afterwards.
    /// </summary>
    private sealed class DiffState
    {
        public List<RowBase>[] TargetRows;

        public List<ShapeList>[] SourceRows;

        public readonly ChartDataBase SourceDocument;

        public readonly ChartDataBase TargetDocument;

        public readonly CompareOptions Options;

        public DiffState(List<RowBase>[] targetRows, List<ShapeList>[] sourceRows, ChartDataBase sourceDocument, ChartDataBase targetDocument, CompareOptions options)
        {
            SourceRows = sourceRows;
            TargetRows = targetRows;
            SourceDocument = sourceDocument;
            TargetDocument = targetDocument;
            Options = options;
        }
    }

    internal static List<ParagraphStyleBase>[] CompareDocuments(ChartDataBase source, ChartDataBase target, CompareOptions options, IChangeBuilder changeBuilder)
    {
        // These arrays start empty, so each fill pass must store new arrays in its state, because
        // element 0 of each is read below.
        List<RowBase>[] firstTargetRows = new List<RowBase>[0];
        List<ShapeList>[] firstSourceRows = new List<ShapeList>[0];
        List<RowBase>[] secondTargetRows = new List<RowBase>[0];
        List<ShapeList>[] secondSourceRows = new List<ShapeList>[0];
        DiffState firstState = new DiffState(firstTargetRows, firstSourceRows, source, target, options);
        FillPrimaryAlignment(firstState);
        DiffState secondState = new DiffState(secondTargetRows, secondSourceRows, source, target, options);
        FillSecondaryAlignment(secondState);
        firstTargetRows = firstState.TargetRows;
        firstSourceRows = firstState.SourceRows;
        secondTargetRows = secondState.TargetRows;
        secondSourceRows = secondState.SourceRows;
        List<RowBase>[] targetRows;
        List<ShapeList>[] sourceRows;
        // Keeps the alignment with the smaller product of element-0 row and column counts, and a
        // tie goes to the second. For example, second 3 by 4 (12) against first 4 by 4 (16) picks
        // the second.
        if (secondTargetRows[0].Count * secondSourceRows[0].Count <= firstTargetRows[0].Count * firstSourceRows[0].Count)
        {
            targetRows = secondTargetRows;
            sourceRows = secondSourceRows;
        }
        else
        {
            targetRows = firstTargetRows;
            sourceRows = firstSourceRows;
        }
        // Sizes are written to the target before the status grid and span marks are computed from
        // the same chosen alignment.
        ApplySizes(target, sourceRows, targetRows);
        string[,] statusGrid = MatrixBuilder.BuildStatusGrid(sourceRows, targetRows);
        ApplySpanMarks(source, target, sourceRows, targetRows, statusGrid);
        return ResultBuilder.BuildResult(statusGrid, source.GetCells().ToArray(), target.GetCells().ToArray(), changeBuilder);
    }

    /// <summary>
    /// Builds col-span and row-span mark strings for each cell of a grid sized from the element-0
    /// counts of the chosen alignment. Span values from both documents are flattened into lists.
    /// Each deleted cell consumes the next source span and each inserted cell the next target span,
    /// in row-major grid order, so the two counters advance independently.
    /// </summary>
    private static void ApplySpanMarks(ChartDataBase source, ChartDataBase target, IList<List<ShapeList>> sourceRows, IList<List<RowBase>> targetRows, string[,] statusGrid)
    {
        int[,] sourceColSpans = new int[source.ColumnItems().Count, source.RowItems().Count];
        int[,] sourceRowSpans = new int[source.ColumnItems().Count, source.RowItems().Count];
        int[,] targetColSpans = new int[target.ColumnItems().Count, target.RowItems().Count];
        int[,] targetRowSpans = new int[target.ColumnItems().Count, target.RowItems().Count];
        CollectSpans(source, target, sourceColSpans, sourceRowSpans, targetColSpans, targetRowSpans);
        string[,] colSpanMarks = new string[sourceRows[0].Count, targetRows[0].Count];
        string[,] rowSpanMarks = new string[sourceRows[0].Count, targetRows[0].Count];
        List<int> flatSourceColSpans = Flatten(sourceColSpans, source.ColumnItems().Count, source.RowItems().Count);
        List<int> flatTargetColSpans = Flatten(targetColSpans, target.ColumnItems().Count, target.RowItems().Count);
        List<int> flatSourceRowSpans = Flatten(sourceRowSpans, source.ColumnItems().Count, source.RowItems().Count);
        List<int> flatTargetRowSpans = Flatten(targetRowSpans, target.ColumnItems().Count, target.RowItems().Count);
        int deletedIndex = 0;
        int insertedIndex = 0;
        for (int row = 0; row < sourceRows[0].Count; row++)
        {
            for (int column = 0; column < targetRows[0].Count; column++)
            {
                // A null status counts as both deleted and inserted, so that cell gets a source
                // mark and then a target mark. For example, source span 1 then target span 2
                // yields "nm2".
                if (statusGrid[row, column] == "d" || statusGrid[row, column] == null)
                {
                    AppendDeletedMarks(flatSourceColSpans, flatSourceRowSpans, ref colSpanMarks, ref rowSpanMarks, row, column, deletedIndex);
                    deletedIndex++;
                }
                if (statusGrid[row, column] == "i" || statusGrid[row, column] == null)
                {
                    AppendInsertedMarks(flatTargetColSpans, flatTargetRowSpans, ref colSpanMarks, ref rowSpanMarks, row, column, insertedIndex);
                    insertedIndex++;
                }
            }
        }
        target.SetRowItems(colSpanMarks);
        target.SetColumnItems(rowSpanMarks);
    }

    /// <summary>
    /// Appends one mark per span kind to the strings at [row, column]: 'm' followed by the span
    /// when the span exceeds 1, otherwise 'n'. For example, col span 3 and row span 1 append "m3"
    /// and "n". A null starting string builds an empty StringBuilder.
    /// </summary>
    private static void AppendDeletedMarks(IList<int> colSpans, IList<int> rowSpans, ref string[,] colMarks, ref string[,] rowMarks, int row, int column, int index)
    {
        if (colSpans[index] > 1)
        {
            StringBuilder stringBuilder = new StringBuilder(colMarks[row, column]);
            stringBuilder.Append('m');
            stringBuilder.Append(colSpans[index]);
            colMarks[row, column] = stringBuilder.ToString();
        }
        else
        {
            StringBuilder stringBuilder2 = new StringBuilder(colMarks[row, column]);
            stringBuilder2.Append('n');
            colMarks[row, column] = stringBuilder2.ToString();
        }
        if (rowSpans[index] > 1)
        {
            StringBuilder stringBuilder3 = new StringBuilder(rowMarks[row, column]);
            stringBuilder3.Append('m');
            stringBuilder3.Append(rowSpans[index]);
            rowMarks[row, column] = stringBuilder3.ToString();
        }
        else
        {
            StringBuilder stringBuilder4 = new StringBuilder(rowMarks[row, column]);
            stringBuilder4.Append('n');
            rowMarks[row, column] = stringBuilder4.ToString();
        }
    }

    /// <summary>
    /// Marks the same way as AppendDeletedMarks, using target spans for inserted cells.
    /// </summary>
    private static void AppendInsertedMarks(IList<int> colSpans, IList<int> rowSpans, ref string[,] colMarks, ref string[,] rowMarks, int row, int column, int index)
    {
        if (colSpans[index] > 1)
        {
            StringBuilder stringBuilder = new StringBuilder(colMarks[row, column]);
            stringBuilder.Append('m');
            stringBuilder.Append(colSpans[index]);
            colMarks[row, column] = stringBuilder.ToString();
        }
        else
        {
            StringBuilder stringBuilder2 = new StringBuilder(colMarks[row, column]);
            stringBuilder2.Append('n');
            colMarks[row, column] = stringBuilder2.ToString();
        }
        if (rowSpans[index] > 1)
        {
            StringBuilder stringBuilder3 = new StringBuilder(rowMarks[row, column]);
            stringBuilder3.Append('m');
            stringBuilder3.Append(rowSpans[index]);
            rowMarks[row, column] = stringBuilder3.ToString();
        }
        else
        {
            StringBuilder stringBuilder4 = new StringBuilder(rowMarks[row, column]);
            stringBuilder4.Append('n');
            rowMarks[row, column] = stringBuilder4.ToString();
        }
    }

    /// <summary>
    /// Builds size lists from the chosen alignment: for each source entry, element 1 is used when
    /// it is non-null and element 0 otherwise, and target entries work the same way with Height.
    /// Offsets are added only for entries taken from element 1, so the offset lists can be shorter
    /// than the size lists. Both alignment arrays need at least two elements.
    /// </summary>
    private static void ApplySizes(ChartDataBase document, IList<List<ShapeList>> sourceRows, IList<List<RowBase>> targetRows)
    {
        List<double> widths = new List<double>();
        List<double> heights = new List<double>();
        List<double> leftOffsets = new List<double>();
        List<double> topOffsets = new List<double>();
        for (int i = 0; i < sourceRows[1].Count; i++)
        {
            if (sourceRows[1][i] != null)
            {
                widths.Add(sourceRows[1][i].Value());
                leftOffsets.Add(sourceRows[1][i].Value());
            }
            else
            {
                widths.Add(sourceRows[0][i].Value());
            }
        }
        for (int j = 0; j < targetRows[1].Count; j++)
        {
            if (targetRows[1][j] != null)
            {
                heights.Add(targetRows[1][j].Height());
                topOffsets.Add(targetRows[1][j].Height());
            }
            else
            {
                heights.Add(targetRows[0][j].Height());
            }
        }
        document.SetRowItems(widths);
        document.SetColumnItems(heights);
        document.SetLeftOffsets(leftOffsets);
        document.SetTopOffsets(topOffsets);
    }

    /// <summary>
    /// Copies a 2-D grid into a list in row-major order, with the first index outer. The span
    /// counters in ApplySpanMarks index into this order.
    /// </summary>
    private static List<int> Flatten(int[,] grid, int rowCount, int columnCount)
    {
        List<int> list = new List<int>();
        for (int i = 0; i < rowCount; i++)
        {
            for (int j = 0; j < columnCount; j++)
            {
                list.Add(grid[i, j]);
            }
        }
        return list;
    }

    /// <summary>
    /// Reads spans cell by cell from each document's row items and stores them transposed, at [cell
    /// index, row index], to match the arrays' column-count by row-count shape.
    /// </summary>
    private static void CollectSpans(ChartDataBase source, ChartDataBase target, int[,] sourceColSpans, int[,] sourceRowSpans, int[,] targetColSpans, int[,] targetRowSpans)
    {
        for (int i = 0; i < source.RowItems().Count; i++)
        {
            for (int j = 0; j < source.RowItems()[i].Count; j++)
            {
                sourceColSpans[j, i] = source.RowItems()[i][j].CellColSpan();
                sourceRowSpans[j, i] = source.RowItems()[i][j].CellRowSpan();
            }
        }
        for (int k = 0; k < target.RowItems().Count; k++)
        {
            for (int n = 0; n < target.RowItems()[k].Count; n++)
            {
                targetColSpans[n, k] = target.RowItems()[k][n].CellColSpan();
                targetRowSpans[n, k] = target.RowItems()[k][n].CellRowSpan();
            }
        }
    }
}
