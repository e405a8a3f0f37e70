/*
 * Compares two documents' lists of tables. After the tables are paired, each matched pair becomes
 * a new merged table from collector whose cells are marked Inserted, Deleted, NotModified,
 * StyleChanged or Modified. Unpaired tables are returned as themselves, marked Inserted or
 * Deleted. For each pair, rows and columns are aligned in both orders, the smaller result feeds a
 * status grid, and the flattened cells are matched against it by jdj.Align. FillTableCells then
 * places the cells, UpdateCellLayouts recomputes their layouts, and MarkTableIfModified raises any
 * change to table level.
 */
using GalnoRas.Comparison.Options;
using GalnoRas.Comparison.Result;
using System.Collections;
using System.Collections.Generic;

internal sealed class TableAligner
{
  internal static List<IMatrixHolder> AlignTables(List<IMatrixHolder> firstTable, List<IMatrixHolder> secondTable, CompareOptions options, IDocumentElementFactory collector)
  {
    List<IMatrixHolder> result = new List<IMatrixHolder>();
    TableAligner2 aligner = new TableAligner2();
    LoggerHub.LogTrace("Start aligning tables.");
    List<IMatrixHolder>[] aligned = aligner.AlignTables((IList<IMatrixHolder>) firstTable, (IList<IMatrixHolder>) secondTable, options);
    LoggerHub.LogTrace("End aligning tables.");
    List<IMatrixHolder> firstAligned = aligned[0];
    List<IMatrixHolder> secondAligned = aligned[1];
    // Both aligned lists are indexed up to the first one's length, so the second must be at least
    // as long. A null on one side marks an unpaired table, and an index that is null on both sides
    // adds nothing.
    for (int index = 0; index < firstAligned.Count; ++index)
    {
      if (secondAligned[index] != null && firstAligned[index] != null)
      {
        // Depth and formatting of the merged table come from the second document's table.
        IMatrixHolder table = (IMatrixHolder) collector.CreateStyle();
        // Keys are cut to at most 30 characters for the trace, so a 45-character key logs its
        // first 30.
        LoggerHub.LogTrace("Start comparing style of " + secondAligned[index].GetType().Name + " (" + secondAligned[index].Key().Substring(0, secondAligned[index].Key().Length >= 30 ? 30 : secondAligned[index].Key().Length) + ") with position " + index.ToString() + ".");
        ((ChangeElement) table).SetStyleChanges(StyleComparer4.CompareStyles((ChangeElement) firstAligned[index], (ChangeElement) secondAligned[index]));
        string[] endMessage = new string[7]
        {
          "End comparing style of ",
          secondAligned[index].GetType().Name,
          " (",
          secondAligned[index].Key().Length < 30 ? secondAligned[index].Key().Substring(0, secondAligned[index].Key().Length) : secondAligned[index].Key().Substring(0, 30),
          ") with position ",
          index.ToString(),
          "."
        };
        LoggerHub.LogTrace(string.Concat(endMessage));
        ((ChangeElement) table).SetChangeType(ChangeType.NotModified);
        ((ChangeElement) table).SetDepth(secondAligned[index].GetDepth());
        ((ChangeElement) table).SetFormatting(secondAligned[index].GetFormatting());
        result.Add(table);
        // Empty placeholders. The align methods replace them through the state objects, and the
        // results are read back below.
        List<List<IMetadataBlock>>[] rowsFirstRowAlignment = new List<List<IMetadataBlock>>[0];
        List<List<IMetadataBlock>>[] rowsFirstColumnAlignment = new List<List<IMetadataBlock>>[0];
        List<List<IMetadataBlock>>[] columnsFirstRowAlignment = new List<List<IMetadataBlock>>[0];
        List<List<IMetadataBlock>>[] columnsFirstColumnAlignment = new List<List<IMetadataBlock>>[0];
        // Each order runs on its own state, so neither run overwrites the other's results.
        TableAligner.AlignmentState rowsFirstState = new TableAligner.AlignmentState(rowsFirstRowAlignment, rowsFirstColumnAlignment, firstAligned[index], secondAligned[index], options);
        TableAligner.AlignRowsThenColumns((object) rowsFirstState);
        TableAligner.AlignmentState columnsFirstState = new TableAligner.AlignmentState(columnsFirstRowAlignment, columnsFirstColumnAlignment, firstAligned[index], secondAligned[index], options);
        TableAligner.AlignColumnsThenRows((object) columnsFirstState);
        rowsFirstRowAlignment = rowsFirstState.rowAlignment;
        rowsFirstColumnAlignment = rowsFirstState.columnAlignment;
        columnsFirstRowAlignment = columnsFirstState.rowAlignment;
        columnsFirstColumnAlignment = columnsFirstState.columnAlignment;
        List<List<IMetadataBlock>>[] thinArr;
        List<List<IMetadataBlock>>[] rowsArr;
        // Picks the run with the smaller product of first-side counts, and ties go to
        // columns-first. For example, columns-first at 4 x 5 = 20 beats rows-first at 5 x 5 = 25.
        // thinArr ends up holding the aligned Columns() lists and rowsArr the aligned Rows()
        // lists.
        if (columnsFirstRowAlignment[0].Count * columnsFirstColumnAlignment[0].Count <= rowsFirstRowAlignment[0].Count * rowsFirstColumnAlignment[0].Count)
        {
          thinArr = columnsFirstRowAlignment;
          rowsArr = columnsFirstColumnAlignment;
        }
        else
        {
          thinArr = rowsFirstRowAlignment;
          rowsArr = rowsFirstColumnAlignment;
        }
        string[,] statusGrid = MatrixBuilder.BuildStatusGrid<List<IMetadataBlock>, List<IMetadataBlock>>(rowsArr, thinArr);
        List<IMetadataBlock> firstCells = new List<IMetadataBlock>();
        List<IMetadataBlock> secondCells = new List<IMetadataBlock>();
        TableAligner.CollectCells(index, (IList<IMatrixHolder>) firstAligned, (IList<IMatrixHolder>) secondAligned, (ICollection<IMetadataBlock>) firstCells, (ICollection<IMetadataBlock>) secondCells);
        // matchedCells holds two parallel lists, one per document, which FillTableCells reads by a
        // shared index.
        List<IMetadataBlock>[] matchedCells = new jdj().Align(statusGrid, firstCells.ToArray(), secondCells.ToArray(), collector);
        table.__n6dcb3f25ecad369cc60e94af(new IMetadataBlock[rowsArr[1].Count][]);
        TableAligner.FillTableCells(table, (IList<List<IMetadataBlock>>) matchedCells, thinArr, (IList<List<List<IMetadataBlock>>>) rowsArr, options, collector);
        TableAligner.UpdateCellLayouts(table, collector);
        TableAligner.MarkTableIfModified(table, (IList<IMatrixHolder>) firstAligned, (IList<IMatrixHolder>) secondAligned, index);
      }
      else
      {
        // The table object itself is added and its change type is set in place.
        if (secondAligned[index] != null)
        {
          ((ChangeElement) secondAligned[index]).SetChangeType(ChangeType.Inserted);
          result.Add(secondAligned[index]);
          LoggerHub.LogTrace("Table (" + secondAligned[index].Key().Substring(0, secondAligned[index].Key().Length >= 30 ? 30 : secondAligned[index].Key().Length) + ") was added as Inserted with position " + index.ToString() + ".");
        }
        if (firstAligned[index] != null)
        {
          ((ChangeElement) firstAligned[index]).SetChangeType(ChangeType.Deleted);
          result.Add(firstAligned[index]);
          LoggerHub.LogTrace("Table (" + firstAligned[index].Key().Substring(0, firstAligned[index].Key().Length >= 30 ? 30 : firstAligned[index].Key().Length) + ") was added as Deleted with position " + index.ToString() + ".");
        }
      }
    }
    return result;
  }

  /// <summary>
  /// From column 1 on, each cell's rectangle takes radius, opacity and thickness from its own
  /// style. Its second value is the spacing of the same-row cell in the previous column minus its
  /// own thickness, so spacing 10 and thickness 2 give 8. Column 0 keeps its layout, and no column
  /// may have more rows than the one before it.
  /// </summary>
  private static void UpdateCellLayouts(IMatrixHolder table, IDocumentElementFactory collector)
  {
    for (int column = 1; column < table.Columns().Count; ++column)
    {
      int row = 0;
      while (row < table.Columns()[column].Count)
      {
        ShapeStyleBase previousStyle = table.Columns()[column - 1][row].__ndada9fc1f9968a6e797dab4d();
        ShapeStyleBase currentStyle = table.Columns()[column][row].__ndada9fc1f9968a6e797dab4d();
        ((ChangeElement) table.Columns()[column][row]).SetLayout(collector.CreateRectangle(currentStyle.Radius(), previousStyle.Spacing() - currentStyle.Thickness(), currentStyle.Opacity(), currentStyle.Thickness()));
        ++row;
      }
    }
  }

  /// <summary>
  /// For each table at rowIndex, the outer counter runs up to RowCount and the inner up to
  /// ColumnCount, and each step appends Rows()[column][row].
  /// </summary>
  private static void CollectCells(int rowIndex, IList<IMatrixHolder> firstRow, IList<IMatrixHolder> secondRow, ICollection<IMetadataBlock> firstList, ICollection<IMetadataBlock> secondList)
  {
    for (int row = 0; row < firstRow[rowIndex].RowCount(); ++row)
    {
      for (int column = 0; column < firstRow[rowIndex].ColumnCount(); ++column)
        firstList.Add(firstRow[rowIndex].Rows()[column][row]);
    }
    for (int row = 0; row < secondRow[rowIndex].RowCount(); ++row)
    {
      for (int column = 0; column < secondRow[rowIndex].ColumnCount(); ++column)
        secondList.Add(secondRow[rowIndex].Rows()[column][row]);
    }
  }

  /// <summary>
  /// Reads the matched cells column by column, taking all rows of one column in order. With 3 rows,
  /// the cell at column 1, row 2 is cellIndex 5.
  /// </summary>
  private static void FillTableCells(IMatrixHolder table, IList<List<IMetadataBlock>> fatArr, List<List<IMetadataBlock>>[] thinArr, IList<List<List<IMetadataBlock>>> tableSeparetedByRows, CompareOptions compareOptions, IDocumentElementFactory collector)
  {
    TableAligner.InitializeTableRows(table, (ICollection) tableSeparetedByRows[0], (ICollection) thinArr[0]);
    int cellIndex = 0;
    for (int column = 0; column < thinArr[0].Count; ++column)
    {
      for (int row = 0; row < tableSeparetedByRows[0].Count; ++row)
      {
        // A cell present only in the second list is Inserted and one present only in the first is
        // Deleted. Where both are null, the slot stays null.
        if (fatArr[0][cellIndex] == null && fatArr[1][cellIndex] != null)
        {
          ((ChangeElement) fatArr[1][cellIndex]).SetChangeType(ChangeType.Inserted);
          table.__n6dcb3f25ecad369cc60e94af()[row][column] = fatArr[1][cellIndex];
          ((ChangeElement) table.__n6dcb3f25ecad369cc60e94af()[row][column]).SetChangeType(ChangeType.Inserted);
        }
        else if (fatArr[0][cellIndex] != null && fatArr[1][cellIndex] == null)
        {
          ((ChangeElement) fatArr[0][cellIndex]).SetChangeType(ChangeType.Deleted);
          table.__n6dcb3f25ecad369cc60e94af()[row][column] = fatArr[0][cellIndex];
          ((ChangeElement) table.__n6dcb3f25ecad369cc60e94af()[row][column]).SetChangeType(ChangeType.Deleted);
        }
        else if (fatArr[0][cellIndex] != null && fatArr[1][cellIndex] != null)
        {
          ((ChangeElement) fatArr[1][cellIndex]).SetChangeType(ChangeType.NotModified);
          ParagraphComparer3 paragraphComparer = new ParagraphComparer3();
          fatArr[1][cellIndex].SetValues(paragraphComparer.AlignParagraphs(fatArr[0][cellIndex].Values(), fatArr[1][cellIndex].Values(), compareOptions, collector, (List<IPageMetrics>) null));
          StyleChangeInfo[] styleChanges = StyleComparer4.CompareStyles((ChangeElement) fatArr[0][cellIndex], (ChangeElement) fatArr[1][cellIndex]);
          ((ChangeElement) fatArr[1][cellIndex]).SetStyleChanges(styleChanges);
          if (styleChanges.Length != 0)
            ((ChangeElement) fatArr[1][cellIndex]).SetChangeType(ChangeType.StyleChanged);
          TableAligner.MarkRowIfModified(fatArr[1][cellIndex]);
          table.__n6dcb3f25ecad369cc60e94af()[row][column] = fatArr[1][cellIndex];
          ((ChangeElement) table.__n6dcb3f25ecad369cc60e94af()[row][column]).SetChangeType(fatArr[1][cellIndex].GetChangeType());
        }
        ++cellIndex;
      }
    }
  }

  /// <summary>
  /// Gives each of the first thinColumns.Count row slots an array fatColumns.Count wide. The caller
  /// passes the aligned row count as thinColumns and the aligned column count as fatColumns.
  /// </summary>
  private static void InitializeTableRows(IMatrixHolder tableObj, ICollection thinColumns, ICollection fatColumns)
  {
    for (int row = 0; row < thinColumns.Count; ++row)
      tableObj.__n6dcb3f25ecad369cc60e94af()[row] = new IMetadataBlock[fatColumns.Count];
  }

  /// <summary>
  /// Stops at the first value whose change type is not NotModified and marks the cell Modified. A
  /// cell with no changed values keeps its type.
  /// </summary>
  private static void MarkRowIfModified(IMetadataBlock oneRow)
  {
    foreach (IRecordSet record in oneRow.Values())
    {
      if (record.GetChangeType() != ChangeType.NotModified)
      {
        ((ChangeElement) oneRow).SetChangeType(ChangeType.Modified);
        break;
      }
    }
  }

  /// <summary>
  /// The first changed cell marks the merged table and both source tables at i as Modified. After
  /// that, each remaining row stops at its first cell and makes no more changes.
  /// </summary>
  private static void MarkTableIfModified(IMatrixHolder firstTable, IList<IMatrixHolder> firstDoc, IList<IMatrixHolder> secondDoc, int i)
  {
    foreach (IMetadataBlock[] row in firstTable.__n6dcb3f25ecad369cc60e94af())
    {
      foreach (IMetadataBlock cell in row)
      {
        if (cell.GetChangeType() != ChangeType.NotModified && firstTable.GetChangeType() != ChangeType.Modified)
        {
          ((ChangeElement) firstTable).SetChangeType(ChangeType.Modified);
          ((ChangeElement) secondDoc[i]).SetChangeType(ChangeType.Modified);
          ((ChangeElement) firstDoc[i]).SetChangeType(ChangeType.Modified);
          break;
        }
        if (firstTable.GetChangeType() == ChangeType.Modified)
          break;
      }
    }
  }

  private static void AlignRowsThenColumns(object state)
  {
    TableAligner.AlignmentState alignment = state as TableAligner.AlignmentState;
    CellListAligner aligner = new CellListAligner();
    // A null argument, or one that is not an AlignmentState, returns without setting anything.
    if (alignment == null)
      return;
    // Rows() are aligned first with no keys. That result goes into columnAlignment, and the later
    // Columns() result goes into rowAlignment.
    alignment.columnAlignment = aligner.AlignCellListsWithKeys((IList<List<IMetadataBlock>>) alignment.firstTable.Rows(), (IList<List<IMetadataBlock>>) alignment.secondTable.Rows(), alignment.compareOptions, (int[]) null, (int[]) null);
    // For each aligned pair present on both sides, records that row's index within its own table,
    // counting only that side's non-null entries. For example, first [A, B, C] and second [null,
    // B', C'] give firstKeys [1, 2] and secondKeys [0, 1].
    List<int> firstKeys = new List<int>();
    int counter = 0;
    for (int i = 0; i < alignment.columnAlignment[1].Count; ++i)
    {
      if (alignment.columnAlignment[0][i] != null)
      {
        if (alignment.columnAlignment[1][i] != null)
          firstKeys.Add(counter);
        ++counter;
      }
    }
    List<int> secondKeys = new List<int>();
    counter = 0;
    for (int i = 0; i < alignment.columnAlignment[0].Count; ++i)
    {
      if (alignment.columnAlignment[1][i] != null)
      {
        if (alignment.columnAlignment[0][i] != null)
          secondKeys.Add(counter);
        ++counter;
      }
    }
    // The Columns() lists are then aligned, with the matched row indexes as keys for each side.
    alignment.rowAlignment = aligner.AlignCellListsWithKeys((IList<List<IMetadataBlock>>) alignment.firstTable.Columns(), (IList<List<IMetadataBlock>>) alignment.secondTable.Columns(), alignment.compareOptions, firstKeys.ToArray(), secondKeys.ToArray());
  }

  /// <summary>
  /// Mirrors AlignRowsThenColumns. Columns() are aligned first into rowAlignment, the matched
  /// column indexes are gathered the same way, and Rows() are then aligned with them into
  /// columnAlignment.
  /// </summary>
  private static void AlignColumnsThenRows(object state)
  {
    TableAligner.AlignmentState alignment = state as TableAligner.AlignmentState;
    CellListAligner aligner = new CellListAligner();
    if (alignment == null)
      return;
    alignment.rowAlignment = aligner.AlignCellListsWithKeys((IList<List<IMetadataBlock>>) alignment.firstTable.Columns(), (IList<List<IMetadataBlock>>) alignment.secondTable.Columns(), alignment.compareOptions, (int[]) null, (int[]) null);
    List<int> firstKeys = new List<int>();
    int counter = 0;
    for (int i = 0; i < alignment.rowAlignment[1].Count; ++i)
    {
      if (alignment.rowAlignment[0][i] != null)
      {
        if (alignment.rowAlignment[1][i] != null)
          firstKeys.Add(counter);
        ++counter;
      }
    }
    List<int> secondKeys = new List<int>();
    counter = 0;
    for (int i = 0; i < alignment.rowAlignment[0].Count; ++i)
    {
      if (alignment.rowAlignment[1][i] != null)
      {
        if (alignment.rowAlignment[0][i] != null)
          secondKeys.Add(counter);
        ++counter;
      }
    }
    alignment.columnAlignment = aligner.AlignCellListsWithKeys((IList<List<IMetadataBlock>>) alignment.firstTable.Rows(), (IList<List<IMetadataBlock>>) alignment.secondTable.Rows(), alignment.compareOptions, firstKeys.ToArray(), secondKeys.ToArray());
  }

  /// <summary>
  /// Carries one alignment run between the caller and an align method. The two result arrays are
  /// overwritten by that method, while the tables and options stay fixed.
  /// </summary>
  private sealed class AlignmentState
  {
    public List<List<IMetadataBlock>>[] rowAlignment;
    public List<List<IMetadataBlock>>[] columnAlignment;
    public readonly IMatrixHolder firstTable;
    public readonly IMatrixHolder secondTable;
    public readonly CompareOptions compareOptions;

    /// <summary>
    /// arr0 goes to rowAlignment and arr1 to columnAlignment.
    /// </summary>
    public AlignmentState(List<List<IMetadataBlock>>[] arr0, List<List<IMetadataBlock>>[] arr1, IMatrixHolder ftbl, IMatrixHolder stbl, CompareOptions coptions)
    {
      this.columnAlignment = arr1;
      this.rowAlignment = arr0;
      this.firstTable = ftbl;
      this.secondTable = stbl;
      this.compareOptions = coptions;
    }
  }
}
