/// <summary>
/// Empty abstract base whose only member is a protected parameterless constructor.
/// </summary>
internal abstract class ShapeFormatBase
{
    protected ShapeFormatBase()
    {
    }
}
