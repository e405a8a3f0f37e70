/*
 * A child-node list that also carries a location, content, a fixed order, a stroke style and
 * anchor options. Visitors are notified through apuf before its children are visited and through
 * apug after. Each change of location is followed by a call to the location's parameterless eyfa.
 */
using ZenbeMex.Fonts;
using System.Runtime.InteropServices;
using ZenbeMex;

[ComVisible(false)]
internal sealed class PositionedMathNode : ChildNodeList<MathNodeType>
{
    private RequestInfo location;

    private MathElementContent content;

    private readonly int order;

    private StrokeStyle style;

    private AnchorResult options;

    public PositionedMathNode(RequestInfo location, MathElementContent content, int order, StrokeStyle style, AnchorResult options)
    {
        this.order = order;
        this.location = location;
        this.content = content;
        this.style = style;
        this.options = options;
    }

    /// <summary>
    /// Uses a location built from 0, 0 and 1.0 when none is given.
    /// </summary>
    public PositionedMathNode(MathElementContent content, int order, StrokeStyle style, AnchorResult options)
        : this(new RequestInfo(0d, 0d, 1.0), content, order, style, options)
    {
    }

    /// <summary>
    /// Applies the capacity only after the main constructor has stored every field.
    /// </summary>
    public PositionedMathNode(RequestInfo location, MathElementContent content, int order, StrokeStyle style, AnchorResult options, int capacity)
        : this(location, content, order, style, options)
    {
        this.SetCapacity(capacity);
    }

    public override void VisitChildren(MathVisitor visitor)
    {
        visitor.apuf(this);
        base.VisitChildren(visitor);
        visitor.apug(this);
    }

    /// <summary>
    /// The offset is applied first, and then the parameterless eyfa runs on the result.
    /// </summary>
    public void UpdateLocation(LocationOffset offset)
    {
        location.eyfa(offset);
        location.eyfa();
    }

    /// <summary>
    /// The parameterless eyfa is called on the new location as soon as it is stored, just as in
    /// UpdateLocation.
    /// </summary>
    public void SetLocation(RequestInfo value)
    {
        location = value;
        location.eyfa();
    }

    public RequestInfo GetLocation()
    {
        return location;
    }

    public MathElementContent GetContent()
    {
        return content;
    }

    public void SetContent(MathElementContent value)
    {
        content = value;
    }

    public int GetOrder()
    {
        return order;
    }

    public StrokeStyle GetStyle()
    {
        return style;
    }

    public void SetStyle(StrokeStyle value)
    {
        style = value;
    }

    public AnchorResult GetOptions()
    {
        return options;
    }

    public void SetOptions(AnchorResult value)
    {
        options = value;
    }
}
