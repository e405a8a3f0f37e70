/*
 * Lays shapes out one after another along a running offset, grows a bounding Dimensions2 to cover
 * them, and can gather their drawing elements into one node shifted sideways. AddSegment advances
 * the offset and the bounds; segments added straight to the Segments list skip both. Frame and
 * ToString read the list in insertion order.
 */
using System.Collections.Generic;
using System.Text;

internal abstract class SegmentSequence : 
    IMeasure,
    IHolderList
{
    /// <summary>
    /// Set to the offset after each AddSegment call, and to any value given to the Margin setter.
    /// </summary>
    private double padding;

    private double offset;

    private double margin;

    public abstract ItemKind2 Alignment { get; }

    private readonly Dimensions2 theme = new Dimensions2();

    private readonly List<IShape2> segments = new List<IShape2>();

    protected SegmentSequence()
    {
    }

    public override string ToString()
    {
        var builder = new StringBuilder();

        foreach (IShape2 segment in this.segments)
        {
            builder.Append(segment);
        }

        return builder.ToString();
    }

    public CloneableNode Frame()
    {
        var frame = new CloneableNode();

        foreach (IShape2 segment in this.segments)
        {
            DrawingElement2 element = segment.Offset;

            if (element == null)
            {
                continue;
            }

            frame.AddChild(element);
        }

        frame.SetFormat(new TransformMatrix());
        // The x translation is Margin, which returns the value last given to Position; y stays 0.
        frame.Format.Translate((float)this.Margin, 0f);

        return frame;
    }

    public void AddSegment(IShape2 segment)
    {
        // Each segment is placed at the offset before its own Depth is added. For example, depths
        // 10 then 5 place the segments at 0 and 10 and leave the offset at 15.
        segment.SetOffset(this.CurrentOffset);
        this.offset += segment.Depth;
        this.padding = this.offset;
        this.theme.ExpandTo((IRectangle2)segment);
        this.segments.Add(segment);
    }

    public double Margin
    {
        get
        {
            return this.margin;
        }
        set
        {
            this.padding = value;
        }
    }

    public double Position
    {
        set
        {
            this.margin = value;
        }
    }

    public double CurrentOffset
    {
        get
        {
            return this.offset;
        }
    }

    [ExposedMember]
    public IList<IShape2> Segments
    {
        get
        {
            return this.segments;
        }
    }

    public IRectangle2 Theme
    {
        get
        {
            return this.theme;
        }
    }

    public double Padding
    {
        get
        {
            return this.padding;
        }
    }
}
