/*
 * Describes a table area as overall bounds, optional per-column bounds and a list of text cells
 * that hold items of T0.
 */
using System.Collections.Generic;
using System.Drawing;

internal sealed class IGenericRecord<T0>
{
    public IGenericRecord()
    {
    }

    public RectangleF GetBounds()
    {
        return bounds;
    }

    public void SetBounds(RectangleF value)
    {
        bounds = value;
    }

    public List<RectangleF> GetColumnBounds()
    {
        return columnBounds;
    }

    public void SetColumnBounds(List<RectangleF> value)
    {
        columnBounds = value;
    }

    public List<TextCell<T0>> GetColumns()
    {
        return columns;
    }

    public void SetColumns(List<TextCell<T0>> value)
    {
        columns = value;
    }

    public static IGenericRecord<T0> Create(SizeF size, IReadOnlyCollection<T0> data)
    {
        // Create yields a single column at the origin that covers the full size and holds a copy
        // of data. Column bounds stay null.
        IGenericRecord<T0> slicedTable = new IGenericRecord<T0>();
        slicedTable.SetBounds(new RectangleF(new PointF(0, 0), size));
        slicedTable.SetColumns(new List<TextCell<T0>> { new TextCell<T0>(new RectangleF(new PointF(0, 0), size), new List<T0>(data)) });

        return slicedTable;
    }

    RectangleF bounds;
    List<RectangleF> columnBounds;
    List<TextCell<T0>> columns;
}
