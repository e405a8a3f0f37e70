/*
 * Draws a rectangle record onto a Graphics, filling it when the options give a Brush and outlining
 * it when they give a Pen.
 */
using System.Drawing;
using System.Runtime.CompilerServices;

internal sealed class RectangleRenderer : ItemRenderer 
{
    public RectangleRenderer() 
    {
    }

    internal override void Render(RecordBase4 record, Graphics graphics, DrawOptions options) 
    {
        QuadShortRecord h = (QuadShortRecord)record;
        // The position comes from Bottom and Right; for example, Bottom 10 and Top 50 give x 10
        // and width 40.
        int width = h.Top() - h.Bottom();
        int height = h.Left() - h.Right();
        if (options.mlg() != null) 
        {
            graphics.FillRectangle(options.mlg(), new Rectangle((int)h.Bottom(), (int)h.Right(), width, height));
        }

        if (options.mlh() != null) 
        {
            graphics.DrawRectangle(options.mlh(), new Rectangle((int)h.Bottom(), (int)h.Right(), width, height));
        }
    }
}
