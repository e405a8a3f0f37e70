/*
 * Records axis-aligned rectangles. Each one arrives as four floats, is mapped through the
 * context's current transform, and is added as a native rectangle to the destination brush's shape
 * list.
 */
using System;
using System.Drawing;

internal sealed class PathGdip : GraphicsPath
{
    public PathGdip(GdipContextLight context) : base(OptimizeModeControl.Low, context, 4)
    {
    }
    
    protected override void DrawRectangleInternalLight(ReadOnlySpan<float> data)
    {
        GdipContextLight context = this.Context;
        // The destination is created on first use so the first rectangle has a place to go; later
        // calls reuse it.
        if (context.DestinationLight == null)
        {
            context.DestinationLight = new SoftObjectLight();
        }
        RectangleF f = new RectangleF(data[0], data[1], data[2], data[3]);
        f = this.Context.State.TransformLight.TransformRectangle(f);
        NativeRectangleStruct item = NativeRectangleStruct.FromRectangleF(f);
        this.Context.DestinationLight.Brush.Shapes.Items.Add(item);
    }
}
