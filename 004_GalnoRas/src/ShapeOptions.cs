/*
 * Holds shape drawing options with defaults: alignment value 1, black color, padding 2.
 */
using System;

internal sealed partial class ShapeOptions {
    public ShapeOptions.OrientationKind Orientation;
    public ShapeOptions.AlignmentMode Alignment = (ShapeOptions.AlignmentMode)1;
    public System.Drawing.Color Color = System.Drawing.Color.Black;
    private readonly Int32 padding = 2;
}
