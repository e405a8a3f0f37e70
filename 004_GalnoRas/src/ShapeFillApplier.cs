/*
 * Gives a solid fill of one color to auto shapes, table cells or ranges of table rows that have no
 * fill yet. Apply builds a one-off instance and runs CellMergeDispatcher.Dispatch. The overrides
 * handle a single component and a range of rows, and both pass each fill format to ApplyFill.
 */
using System;
using Slides = Aspose.Slides;

internal sealed class ShapeFillApplier : CellMergeDispatcher
{
    private readonly System.Drawing.Color fillColor;

    private ShapeFillApplier(System.Drawing.Color color) : base(null)
    {
        fillColor = color;
    }

    internal static void Apply(PortionTracker source, PortionTracker target, System.Drawing.Color color)
    {
        new ShapeFillApplier(color).Dispatch(source, target, false);
    }

    /// <summary>
    /// The source component must be an auto shape or a table cell; anything else throws
    /// InvalidOperationException.
    /// </summary>
    protected override void ApplyMerge(PortionTracker source, PortionTracker target)
    {
        Slides::IAutoShape shape = source.GetComponent() as Slides::IAutoShape;
        if (shape != null)
        {
            this.ApplyFill(((Slides::IShape)shape).FillFormat);
            return;
        }

        Slides::ICell cell = source.GetComponent() as Slides::ICell;
        if (cell != null)
        {
            this.ApplyFill(cell.CellFormat.FillFormat);
            return;
        }

        throw new System.InvalidOperationException();
    }

    /// <summary>
    /// firstRow and lastRow are both inclusive, so rows 1 to 3 cover every cell of three rows.
    /// </summary>
    protected override void ApplyPartialMerge(int firstRow, int lastRow, Slides::ITable table)
    {
        for (int rowIndex = firstRow; (rowIndex <= lastRow); rowIndex++)
        {
            Slides::IRow row = table.Rows[rowIndex];
            for (int cellIndex = 0; (cellIndex < ((System.Collections.ICollection)row).Count); cellIndex++)
            {
                this.ApplyFill(((Slides::ICellCollection)row)[cellIndex].CellFormat.FillFormat);
            }
        }
    }

    /// <summary>
    /// Only fills of type NoFill or NotDefined are replaced; fills of any other type keep their
    /// settings.
    /// </summary>
    private void ApplyFill(Slides::IFillFormat fillFormat)
    {
        if (fillFormat.FillType == Slides::FillType.NoFill || fillFormat.FillType == Slides::FillType.NotDefined)
        {
            fillFormat.FillType = Slides::FillType.Solid;
            fillFormat.SolidFillColor.Color = fillColor;
        }
    }
}
