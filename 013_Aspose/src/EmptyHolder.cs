/// <summary>
/// Holds no fields or behavior; it only has a parameterless constructor.
/// </summary>
internal sealed class EmptyHolder
{
    public EmptyHolder()
    {
    }
}
