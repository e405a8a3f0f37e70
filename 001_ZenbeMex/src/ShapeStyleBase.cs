/// <summary>
/// Abstract base that only derived classes can construct, with a static Default.
/// </summary>
internal abstract class ShapeStyleBase
{
    public static readonly ShapeStyleBase Default;

    protected ShapeStyleBase()
    {
    }
}
