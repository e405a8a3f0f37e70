/*
 * Lays out a shape from a glyph, matrix and bounds, and applies layout from a fill source and
 * options through a node writer.
 */
using System.Drawing;

internal interface IShapeLayout
{
    DrawingShape Layout(DrawingShape shape, Glyph2 glyph, AffineMatrix2 matrix, RectangleF bounds);

    void ApplyLayout(FillSource2 source);

    void ApplyOptions(NodeWriter2 writer);
}
