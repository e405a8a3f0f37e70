/// <summary>
/// A tree node holding a label, a byte payload, a width and a height, each read and written through
/// a method pair of the same name without any checks; GetDisplayText returns a fixed text looked up
/// in StringTable2, not any of these fields.
/// </summary>
internal sealed class ShapeData : TreeNode4
{
    private string label;

    private byte[] payload;

    private double width;

    private double height;

    public ShapeData()
    { }

    internal override string GetDisplayText()
    {
        return StringTable2.Lookup(-2076355519);
    }

    internal string Label()
    {
        return label;
    }

    internal void Label(string value)
    {
        this.label = value;
    }

    internal byte[] Payload()
    {
        return payload;
    }

    internal void Payload(byte[] value)
    {
        payload = value;
    }

    internal double Width()
    {
        return width;
    }

    internal void Width(double value)
    {
        this.width = value;
    }

    internal double Height()
    {
        return height;
    }

    internal void Height(double value)
    {
        this.height = value;
    }
}
