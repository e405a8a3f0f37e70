/*
 * Holds four border edges, each with a color and width, and turns them into drawing nodes around a
 * layout box. Both constructors fill every edge with the default color and width, and SetSide
 * replaces a single edge.
 */
using System.Drawing;

internal sealed class BorderSet
{
    /// <summary>
    /// Indexed by (int)BorderSide, so side values must be 0 to 3; any other value makes SetSide
    /// throw IndexOutOfRangeException.
    /// </summary>
    private BorderEdge[] edges;
    private ArgbColor defaultColor;
    private float defaultWidth;

    public BorderSet()
    {
        this.edges = new BorderEdge[4];
        this.defaultColor = ArgbColor.ColorFF000000;
        this.defaultWidth = 1f;
        for (int index = 0; index < 4; ++index)
            this.edges[index] = new BorderEdge(this.GetDefaultColor(), this.GetDefaultWidth());
    }

    public BorderSet(ArgbColor color, float width)
    {
        this.edges = new BorderEdge[4];
        this.defaultColor = color;
        this.defaultWidth = width;
        for (int index = 0; index < 4; ++index)
            this.edges[index] = new BorderEdge(this.GetDefaultColor(), this.GetDefaultWidth());
    }

    public ArgbColor GetDefaultColor() => this.defaultColor;

    public float GetDefaultWidth() => this.defaultWidth;

    public void SetSide(BorderSide side, ArgbColor color, float width)
    {
        this.edges[(int)side] = new BorderEdge(color, width);
    }

    /// <summary>
    /// Edges are emitted in slot order, each running from one corner of the box to the next. Slot 0
    /// goes bottom-left to top-left, slot 1 top-left to top-right, slot 2 top-right to bottom-right
    /// and slot 3 bottom-right to bottom-left, so each segment ends where the next starts. Example:
    /// a box at (0,0) of size 10×5 gives slot 0 from (0,5) to (0,0).
    /// </summary>
    public Aspose.Rendering.GarmenixNode[] GetBorderNodes(LayoutBox box)
    {
        System.Collections.Generic.List<Aspose.Rendering.GarmenixNode> nodes = new System.Collections.Generic.List<Aspose.Rendering.GarmenixNode>();
        RectangleF bounds = new RectangleF(box.GetLocation(), box.GetSize());
        if (this.edges[0] != null)
            nodes.AddRange((System.Collections.Generic.IEnumerable<Aspose.Rendering.GarmenixNode>)this.edges[0].cwib(new PointF(bounds.Left, bounds.Bottom), new PointF(bounds.Left, bounds.Top)));
        if (this.edges[1] != null)
            nodes.AddRange((System.Collections.Generic.IEnumerable<Aspose.Rendering.GarmenixNode>)this.edges[1].cwib(new PointF(bounds.Left, bounds.Top), new PointF(bounds.Right, bounds.Top)));
        if (this.edges[2] != null)
            nodes.AddRange((System.Collections.Generic.IEnumerable<Aspose.Rendering.GarmenixNode>)this.edges[2].cwib(new PointF(bounds.Right, bounds.Top), new PointF(bounds.Right, bounds.Bottom)));
        if (this.edges[3] != null)
            nodes.AddRange((System.Collections.Generic.IEnumerable<Aspose.Rendering.GarmenixNode>)this.edges[3].cwib(new PointF(bounds.Right, bounds.Bottom), new PointF(bounds.Left, bounds.Bottom)));
        return nodes.ToArray();
    }
}
