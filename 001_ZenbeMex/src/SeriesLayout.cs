/*
 * Turns a shape's text into positioned lines. SetScale splits the text into blocks, builds metrics
 * scaled by the given factor and asks the context's font family to collect them into lines,
 * replacing any earlier result. SetOffset then hands each line to the spacing object, and GetSize
 * gathers the locations of closed lines into a group. Before SetScale runs there are no lines and
 * the block list is null.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;

internal sealed class SeriesLayout : ISizeProvider
{
    private readonly IShapeNode shape;

    private readonly ITextRenderContext renderContext;

    private System.Collections.Generic.IList<TextLineLayout2> lines = new System.Collections.Generic.List<TextLineLayout2>();

    private System.Collections.Generic.List<IBorderStyle> blocks;

    public SeriesLayout(IShapeNode d, ITextRenderContext e)
    {
        shape = d;
        renderContext = e;
    }

    public void SetScale(double d)
    {
        BlockSplitter fig = new BlockSplitter(renderContext);
        blocks = fig.Split(GetMargin());
        IRunCollector val = renderContext.GetFontFamily();
        IMeasurable val2 = new ScaledMetrics(GetMargin().GetMetrics(), d);
        lines = val.CollectRuns(blocks, val2, shape);
    }

    public void SetOffset(ILayoutSpacing d)
    {
        for (int i = 0; i < lines.Count; i++)
        {
            IShapeCoordinates p = lines[i];
            double y = GetLineOffset(i);
            d.PlaceLine(p, GetMargin().GetMetrics().GetLeft(), y, GetMargin().GetMetrics().GetWidth(), GetLineAlignment(i));
        }
    }

    /// <summary>
    /// Lines after the first get the line spacing, and the first adds the space before: spacing 12
    /// and space before 6 give 18, while a negative or NaN space before gives 0.
    /// </summary>
    private double GetLineOffset(int d)
    {
        if (d != 0)
        {
            return GetMargin().GetMetrics().GetLineSpacing();
        }
        if (!(GetMargin().GetMetrics().GetSpaceBefore() >= 0.0))
        {
            return 0.0;
        }
        return GetMargin().GetMetrics().GetLineSpacing() + GetMargin().GetMetrics().GetSpaceBefore();
    }

    private TextAlignment GetLineAlignment(int d)
    {
        // The last line of justified text is aligned left.
        if (d == lines.Count - 1 && GetMargin().GetMetrics().GetAlignment() == TextAlignment.Justify)
        {
            return TextAlignment.Left;
        }
        return GetMargin().GetMetrics().GetAlignment();
    }

    public Drawable GetSize()
    {
        ShapeGroup val = new ShapeGroup(null);
        foreach (IShapeCoordinates item in lines)
        {
            if (item.IsClosed())
            {
                val.Add(item.GetLocation());
            }
        }
        return val;
    }

    public IShapeNode GetMargin()
    {
        return shape;
    }

    public System.Collections.Generic.List<IBorderStyle> GetBlocks()
    {
        return blocks;
    }

    public System.Collections.Generic.IList<TextLineLayout2> GetItems()
    {
        return lines;
    }
}
