/*
 * Builds the outline paths for a stamp. The outer path is drawn from the first layout item over
 * the whole rectangle. The inner path comes from the last outer-line item and is inset by the
 * summed heights of the outer lines. Nothing is set when the layout has no items.
 */
using System.Drawing.Drawing2D;
using System.Linq;
using GalnoRas.Signature.Domain;
using GalnoRas.Signature.Options;

internal sealed class StampLineRenderer2
{
    internal GraphicsPath outerPath;
    internal GraphicsPath innerPath;

    public StampLineRenderer2()
    {
    }

    public void BuildPaths(StampSignOptions options, StampLayout document, System.Drawing.Rectangle rectangle)
    {
        var offset = 0;
        StampElement line;
        if (document.Items().Count > 0)
        {
            line = document.Items()[0];
            outerPath = line.CreatePath(rectangle);
            var overLine = (StampElement) null;
            for (var i = 0; i < document.Items().Count; i++)
            {
                line = document.Items()[i];
                var outLine = line.GetLine();
                // The bound is checked before each height is added, so the offset can go past half
                // the smaller side by one line. For a 100×60 rectangle the bound is 30, and lines
                // of height 20 stop after the offset reaches 40.
                if (options.OuterLines.Contains(outLine) && offset < System.Math.Min(rectangle.Width/2, rectangle.Height/2))
                {
                    offset = offset + outLine.Height;
                    overLine = line;
                }
            }

            // If no item is an outer line, innerPath keeps whatever value it already had.
            if (overLine != null)
            {
                // Example: two outer lines of height 5 give an offset of 10 and an inset of
                // Width-20 by Height-20.
                var overLineRectangle = new System.Drawing.Rectangle(offset, offset, rectangle.Width - (offset*2), rectangle.Height - (offset*2));
                innerPath = overLine.CreatePath(overLineRectangle);
            }
        }
    }
}
