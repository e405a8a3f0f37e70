/// <summary>
/// Shape record that only stores and returns one LineStyle4 reference, which callers set.
/// </summary>
internal sealed class StyleHolder3 : ShapeRecord5
{
    LineStyle4 owner;

    internal LineStyle4 GetOwner()
    {
        return this.owner;
    }

    internal void SetOwner(LineStyle4 value)
    {
        this.owner = value;
    }

}//End of Class...
