/*
 * Holds the attributes of one page item in private fields. Each field has a pair of overloaded
 * methods: the parameterless one returns it and the one-argument one replaces it. No value is
 * validated, and ToString formats the whole object through ObjectFormatter.Describe.
 */
using SelneNo;

internal sealed class PageInfo
{
    private ushort flags;
    private string text;
    private uint color;
    private RectangleF bounds;
    private ushort style;
    private uint weight;
    private Matrix transform;
    private float scale;
    private float opacity;
    private bool visible;
    /// <summary>
    /// Fields keep their defaults until set: Text is null, the numeric fields are 0 and Visible is
    /// false.
    /// </summary>
    public PageInfo()
    {
    }
    public ushort Flags()
    {
        return flags;
    }
    public void Flags(ushort value)
    {
        flags = value;
    }
    public string Text()
    {
        return text;
    }
    public void Text(string value)
    {
        text = value;
    }
    public uint Color()
    {
        return color;
    }
    public void Color(uint value)
    {
        color = value;
    }
    public RectangleF Bounds()
    {
        return bounds;
    }
    public void Bounds(RectangleF value)
    {
        bounds = value;
    }
    public ushort Style()
    {
        return style;
    }
    public void Style(ushort value)
    {
        style = value;
    }
    public uint Weight()
    {
        return weight;
    }
    public void Weight(uint value)
    {
        weight = value;
    }
    public Matrix Transform()
    {
        return transform;
    }
    public void Transform(Matrix value)
    {
        transform = value;
    }
    public float Scale()
    {
        return scale;
    }
    public void Scale(float value)
    {
        scale = value;
    }
    public float Opacity()
    {
        return opacity;
    }
    public void Opacity(float value)
    {
        opacity = value;
    }
    public bool Visible()
    {
        return visible;
    }
    public void Visible(bool value)
    {
        visible = value;
    }
    public override string ToString()
    {
        return ObjectFormatter.Describe<PageInfo>(this);
    }
}
