/// <summary>
/// Holds no fields or behavior; it can only be instantiated.
/// </summary>
internal sealed class EmptyOptions3
{
    public EmptyOptions3()
    {
    }
}
