/// <summary>
/// BuilderBase subclass that adds no fields or methods of its own.
/// </summary>
internal sealed class PlaceholderOptions : BuilderBase
{
    public PlaceholderOptions()
    {
    }
}
