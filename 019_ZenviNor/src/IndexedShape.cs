/// <summary>
/// Layout node that carries an integer index. CreateHandle asks the style's document for a column
/// keyed by that index and attaches it. Clone6 copies width, border, index, style and position.
/// </summary>
internal sealed class IndexedShape : LayoutNode2
{
    // Fields
    protected int index;

    // Constructors
    public IndexedShape(float shapeWidth, Color4 border, int shapeIndex, ElementBuilder builder) : base(shapeWidth, border, builder)
    {
        index = shapeIndex;
    }

    // Methods
    public ColumnLayoutNode CreateHandle()
    {
        ColumnLayoutNode column = style.Document().CreateColumn(index, this);
        AttachHandle(column);
        return column;
    }

    // Virtual methods
    public override LayoutNode2 Clone6()
    {
        // The clone gets no handle attached; call CreateHandle on it if one is needed.
        IndexedShape clone = new IndexedShape(width, GetBorder(), index, style);
        clone.SetPosition(GetPosition());
        return clone;
    }
}
