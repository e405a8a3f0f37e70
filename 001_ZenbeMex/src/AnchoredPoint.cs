/*
 * A drawable point with a position and a current index that can both change, plus an ordinal,
 * label and fallback index fixed at construction; AcceptVisitor passes the point to the visitor's
 * aguy method.
 */
using System.Drawing;

internal sealed class AnchoredPoint : Drawable
{
    private readonly int fallbackIndex;
    private readonly int ordinal;
    private readonly string label;
    /// <summary>
    /// Passes -1 as the fallback index, so points made with this constructor report FallbackIndex()
    /// as -1.
    /// </summary>
    public AnchoredPoint(PointF position, int command, string name)
    : this(position, command, name, -1)
    {
    }

    private PointF location = PointF.Empty;
    public AnchoredPoint(PointF position, int command, string name, int textIndex)
    {
        this.location = position;
        this.ordinal = command;
        this.label = name;
        this.fallbackIndex = textIndex;
    }

    public override void AcceptVisitor(INodeVisitor2 gst)
    {
        gst.aguy(this);
    }

    /// <summary>
    /// Position.
    /// </summary>
    public PointF Location()
    {
        return this.location;
    }
    /// <summary>
    /// Position.
    /// </summary>
    public void Location(PointF value)
    {
        this.location = value;
    }
    /// <summary>
    /// Starts at 0 and changes only through CurrentIndex(int); neither constructor assigns it.
    /// </summary>
    private int currentIndex;

    public int Ordinal()
    {
        return this.ordinal;
    }

    public int FallbackIndex()
    {
        return this.fallbackIndex;
    }

    /// <summary>
    /// Name.
    /// </summary>
    public string Label()
    {
        return this.label;
    }

    public int CurrentIndex()
    {
        return this.currentIndex;
    }

    public void CurrentIndex(int value)
    {
        this.currentIndex = value;
    }
}
