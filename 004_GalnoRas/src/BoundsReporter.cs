/*
 * Writes on-slide rectangles into comparison nodes, choosing from the node's type which kind of
 * presentation object the source should be and how to read its position. ReportTableCells reports
 * a whole table first, then walks its cells column by column and hands each cell to a matching
 * child node.
 */
using System;
using Aspose.Slides;
using System.Drawing;

internal static class BoundsReporter
{
    public static void ReportBounds<T>(ComparisonNode3 node, T source) where T : class
    {
        // The type checks run in order and only the first match writes. A source of the wrong kind
        // in the ITable, ICell, IParagraph or IPortion branch is skipped without error.
        if (node is ChartDataBase)
        {
            ITable table = source as ITable;
            if (null != table)
                node.WriteBounds(new RectangleF(table.X, table.Y, table.Width, table.Height));
        }
        else if (node is ContainerStyleBase || node is ItemCollectionBase || node is MeasureBase)
        {
            // Unlike the other branches, this cast is unconditional, so the source must implement
            // IShapeFrame.
            IShapeFrame shapeFrame = (IShapeFrame)source;
            node.WriteBounds(shapeFrame.Rectangle);
        }
        else if (node is ParagraphStyleBase)
        {
            ICell cell = source as ICell;
            // Cell offsets are relative to the table, so the table origin is added to them. A
            // table at X 100 with a cell OffsetX of 20 gives X 120.
            if (null != cell)
                node.WriteBounds(new RectangleF(Convert.ToSingle(cell.Table.X + cell.OffsetX), Convert.ToSingle(cell.Table.Y + cell.OffsetY), Convert.ToSingle(cell.Width), Convert.ToSingle(cell.Height)));
        }
        else if (node is BlockStyleBase)
        {
            IParagraph paragraph = source as IParagraph;
            if (null != paragraph)
                node.WriteBounds(paragraph.GetRect());
        }
        else if (node is StyleBase2)
        {
            IPortion portion = source as IPortion;
            if (null != portion)
                node.WriteBounds(new RectangleF(portion.GetCoordinates().X, portion.GetCoordinates().Y, 0, 0));
        }
    }

    public static void ReportTableCells(ChartDataBase node, ITable table)
    {
        ReportBounds<ITable>(node, table);
        if (node.ReadChildren().Count > 0)
        {
            for (int columnIndex = 0; columnIndex < table.Columns.Count; ++columnIndex)
            {
                foreach (ICell cellItem in table.Columns[columnIndex])
                {
                    Cell cell = (Cell)cellItem;
                    foreach (ParagraphStyleBase child in node.ReadChildren())
                    {
                        // The cell's FirstColumnIndex is compared with RowSpanValue and its
                        // FirstRowIndex with ColSpanValue. The break means only the first matching
                        // child gets bounds.
                        if (cell.FirstColumnIndex == child.RowSpanValue() && cell.FirstRowIndex == child.ColSpanValue())
                        {
                            ReportBounds<Cell>(child, cell);
                            break;
                        }
                    }
                }
            }
        }
    }
}
