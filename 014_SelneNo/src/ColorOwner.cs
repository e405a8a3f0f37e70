/// <summary>
/// Fetches the node's style value once, when the node is created, and returns it either as it is or
/// converted to a System.Drawing color on each GetColor call.
/// </summary>
sealed class ColorOwner : ValueNodeBase
{
    private BoundsValue colorSource;

    private ColorOwner (ValueBase value) : base(value)
    {
        colorSource = GetStyleValue();
    }

    internal static ColorOwner Create (ValueBase value)
    {
        return new ColorOwner(value);
    }

    public System.Drawing.Color GetColor ()
    {
        return colorSource.ToColor();
    }

    internal BoundsValue GetColorSource ()
    {
        return colorSource;
    }
}
