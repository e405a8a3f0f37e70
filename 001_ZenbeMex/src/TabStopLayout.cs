using ZenbeMex;

/// <summary>
/// Holds an alignment and a span, and computes a horizontal offset from the alignment.
/// </summary>
internal sealed class TabStopLayout
{
    internal TabStopLayout(LayoutAlignment alignment, int span)
    {
        this.alignment = alignment;
        this.span = span;
    }

    internal LayoutAlignment GetAlignment() => alignment;
    internal int GetSpan() => span;

    /// <summary>
    /// Calculates position of node, depening on it's settings, current node width, and parent node width.
    /// </summary>
    /// <param name="nodeWidth">Node width</param>
    /// <param name="parentWidth">Parent node width</param>
    /// <returns>Position of node</returns>
    internal int ComputeOffset(int nodeWidth, int parentWidth)
    {
        // Alignments without a case return zero.
        int offset = 0;

        switch (alignment)
        {
            case LayoutAlignment.Center:
                // The free space is halved, so for example parentWidth 100 and nodeWidth 40 give
                // (100 - 40) / 2 = 30.
                offset = (parentWidth - nodeWidth) / 2;
                break;
            case LayoutAlignment.Right:
                offset = parentWidth - nodeWidth;
                break;
            case LayoutAlignment.Left:
                offset = 0;
                break;
            case LayoutAlignment.Distribute:
                // Integer division truncates; for example a parentWidth of 10 gives 2.
                offset = parentWidth / 4;
                break;
            case LayoutAlignment.Inside:
                offset = nodeWidth / 8;
                break;
        }
        return offset;
    }

    private readonly LayoutAlignment alignment;
    private readonly int span;
}
