/*
 * Holds four segment builders, one per side of a rectangle, and turns a placed element's rectangle
 * into border segments. The border is walked in order: left edge from bottom to top, top edge from
 * left to right, right edge from top to bottom, then bottom edge from right to left. Both
 * constructors fill all four slots with builders using the set's own style and width, which
 * default to black and 1. SetEdge replaces one slot with a builder that has its own style and
 * width.
 */
using System.Collections.Generic;

internal sealed class QuadEdgeSet
{
    private SegmentBuilder[] edges;
    private ArgbColor3 style;
    private float width;
    public QuadEdgeSet()
    {
        edges = new SegmentBuilder[4];
        style = ArgbColor3.Black;
        width = 1f;

        for (int i = 0; i < 4; i++)
        {
            edges[i] = new SegmentBuilder(GetStyle(), GetWidth());
        }
    }
    public QuadEdgeSet(ArgbColor3 style, float width)
    {
        edges = new SegmentBuilder[4];
        this.style = style;
        this.width = width;
        for (int i = 0; i < 4; i++)
        {
            edges[i] = new SegmentBuilder(GetStyle(), GetWidth());
        }
    }
    public ArgbColor3 GetStyle()
    {
        return style;
    }
    public float GetWidth()
    {
        return width;
    }
	/// <summary>
	/// Sets the segment builder used for the given edge.
	/// </summary>
	/// <param name="edge"></param>
	/// <param name="edgeStyle"></param>
	/// <param name="edgeWidth"></param>
    public void SetEdge(adlf edge, ArgbColor3 edgeStyle, float edgeWidth)
    {
        SegmentBuilder builder = new SegmentBuilder(edgeStyle, edgeWidth);
        // The edge value is used directly as the array index, so it must be 0 to 3, matching
        // GetSegments: 0 left, 1 top, 2 right, 3 bottom.
        int index = (int)edge;
        edges[index] = builder;
    }
    public NodeBase5[] GetSegments(PlacedElement element)
    {
        List<NodeBase5> segments = new List<NodeBase5>();

        // The rectangle comes from the element's position and padding, and its four corners become
        // segment endpoints.
        FloatRect rect = new FloatRect(element.GetPosition(), element.GetPadding());

        if (edges[0] != null)
        {
            segments.AddRange(edges[0].BuildSegments(new Offset2D(rect.GetLeft(), rect.GetBottom()), new Offset2D(rect.GetLeft(), rect.GetTop())));
        }

        if (edges[1] != null)
        {
            segments.AddRange(edges[1].BuildSegments(new Offset2D(rect.GetLeft(), rect.GetTop()), new Offset2D(rect.GetRight(), rect.GetTop())));
        }

        if (edges[2] != null)
        {
            segments.AddRange(edges[2].BuildSegments(new Offset2D(rect.GetRight(), rect.GetTop()), new Offset2D(rect.GetRight(), rect.GetBottom())));
        }

        if (edges[3] != null)
        {
            segments.AddRange(edges[3].BuildSegments(new Offset2D(rect.GetRight(), rect.GetBottom()), new Offset2D(rect.GetLeft(), rect.GetBottom())));
        }

        return segments.ToArray();
    }
}
