/*
 * Holds a flat set of layout values: line, column, row and page indexes, a RectangleF bounds, two
 * double factors and several integer measures. Each value is exposed as a getter method paired
 * with a same-named setter method. There is no validation and no derived value, and nothing links
 * one field to another. Every field keeps its default of zero, or an empty rectangle, until it is
 * set.
 */
using System.Drawing;

internal sealed class LayoutMetrics2
{
    private int lineIndex;
    private RectangleF bounds;
    private int columnIndex;
    private int rowIndex;
    private int pageIndex;
    private double scale;
    private double ratio;
    private int width;
    private int height;
    private int offset;
    private int length;
    private int level;
    private int marker;

    internal int LineIndex() => this.lineIndex;

    internal void LineIndex(int val) => this.lineIndex = val;

    /// <summary>
    /// RectangleF is a struct, so this returns a copy; changing that copy leaves the stored bounds
    /// unchanged until the copy is passed back through the setter.
    /// </summary>
    internal RectangleF Bounds() => this.bounds;

    internal void Bounds(RectangleF val) => this.bounds = val;

    internal int ColumnIndex() => this.columnIndex;

    internal void ColumnIndex(int val) => this.columnIndex = val;

    internal int RowIndex() => this.rowIndex;

    internal void RowIndex(int val) => this.rowIndex = val;

    internal int PageIndex() => this.pageIndex;

    internal void PageIndex(int val) => this.pageIndex = val;

    internal double Scale() => this.scale;

    internal void Scale(double val) => this.scale = val;

    internal double Ratio() => this.ratio;

    internal void Ratio(double val) => this.ratio = val;

    internal int Width() => this.width;

    internal void Width(int val) => this.width = val;

    internal int Height() => this.height;

    internal void Height(int val) => this.height = val;

    internal int Offset() => this.offset;

    internal void Offset(int val) => this.offset = val;

    internal int Length() => this.length;

    internal void Length(int val) => this.length = val;

    internal int Level() => this.level;

    internal void Level(int val) => this.level = val;

    internal int Marker() => this.marker;

    internal void Marker(int val) => this.marker = val;
}
