/// <summary>
/// Holds four floats, a double and a bool, all left at their defaults.
/// </summary>
internal sealed class ShapeParameters : AiSectionBase, CodecFactoryBase
{
    private float value1;

    private float value2;

    private float value3;

    private float value4;

    private double factor;

    private bool flag;

    public ShapeParameters()
    {
    }
}
