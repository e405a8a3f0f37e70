/// <summary>
/// Abstract holder for an element's edges, size, rotation, opacity, owner, children and two sets of
/// sample values. Subclasses fill it through the protected setters and AddChild, and readers use
/// the public getters. No value is derived from another: width and height are stored apart from
/// left, top, right and bottom, so nothing here keeps them consistent.
/// </summary>
internal abstract class PositionedElement
{
    private double left;

    private double top;

    private double right;

    private double bottom;

    private double width;

    private double height;

    private double rotation;

    private double opacity;

    private uwq owner;

    /// <summary>
    /// Kept in insertion order; GetChild indexes it directly, so an index at or past the count
    /// throws ArgumentOutOfRangeException from List.
    /// </summary>
    private readonly System.Collections.Generic.List<ColorValue> children = new System.Collections.Generic.List<ColorValue>();

    /// <summary>
    /// Both sample sets exist from construction and are never replaced, so the index getters always
    /// read the same instances.
    /// </summary>
    private readonly SampleData primaryValues = new SampleData();

    private readonly SampleData secondaryValues = new SampleData();

    protected PositionedElement()
    {
    }

    public double GetPrimaryValue(int index)
    {
        return GetPrimaryValues()[index];
    }

    public double GetSecondaryValue(int index)
    {
        return GetSecondaryValues()[index];
    }

    protected void AddChild(ColorValue child)
    {
        children.Add(child);
    }

    public ColorValue GetChild(int index)
    {
        return children[index];
    }

    public double GetLeft()
    {
        return left;
    }

    protected void SetLeft(double value)
    {
        left = value;
    }

    public double GetTop()
    {
        return top;
    }

    protected void SetTop(double value)
    {
        top = value;
    }

    public double GetRight()
    {
        return right;
    }

    protected void SetRight(double value)
    {
        right = value;
    }

    public double GetBottom()
    {
        return bottom;
    }

    protected void SetBottom(double value)
    {
        bottom = value;
    }

    public double GetWidth()
    {
        return width;
    }

    protected void SetWidth(double value)
    {
        width = value;
    }

    public double GetHeight()
    {
        return height;
    }

    protected void SetHeight(double value)
    {
        height = value;
    }

    public double GetRotation()
    {
        return rotation;
    }

    protected void SetRotation(double value)
    {
        rotation = value;
    }

    public double GetOpacity()
    {
        return opacity;
    }

    protected void SetOpacity(double value)
    {
        opacity = value;
    }

    public uwq GetOwner()
    {
        return owner;
    }

    protected void SetOwner(uwq value)
    {
        owner = value;
    }

    /// <summary>
    /// Returns false unless a subclass overrides it.
    /// </summary>
    public virtual bool HasContent()
    {
        return false;
    }

    protected SampleData GetPrimaryValues()
    {
        return primaryValues;
    }

    protected SampleData GetSecondaryValues()
    {
        return secondaryValues;
    }
}
