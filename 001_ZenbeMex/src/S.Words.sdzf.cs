/*
 * Contract that formats one table cell, chosen by row and column, using two BorderSpec4 values.
 */
using ZenbeMex.Tables;

internal interface ITableCellFormatter
{
  void FormatCell(Table table, int row, int column, BorderSpec4 first, BorderSpec4 second);
}
