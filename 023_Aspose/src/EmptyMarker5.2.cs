/// <summary>
/// Sealed, stateless class with only an empty public constructor and no data.
/// </summary>
internal sealed class EmptyMarker5
{
    public EmptyMarker5()
    {
    }
}
