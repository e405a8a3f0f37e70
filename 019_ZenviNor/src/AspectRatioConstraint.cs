/// <summary>
/// Reads width and height from the first and third NodeList entries and matches render options
/// whose size gives exactly the same float width-to-height ratio. A non-list value leaves both at
/// zero, so the ratio is NaN and nothing matches.
/// </summary>
internal sealed class AspectRatioConstraint : FormatHandler
{
    private float width;
    private float height;

    public AspectRatioConstraint(string name, CodedValue value) : base(name, value)
    {
        NodeList list = value as NodeList;
        if (list != null)
        {
            this.width = ((KeyedPropertyBase)list[0]).GetFloat(1);
            this.height = ((KeyedPropertyBase)list[2]).GetFloat(1);
        }
    }

    public override bool Matches(RenderOptions4 options)
    {
        float ratio = this.width / this.height;
        float x = options.GetSize().GetX();
        return ratio == x / options.GetSize().GetY();
    }
}
