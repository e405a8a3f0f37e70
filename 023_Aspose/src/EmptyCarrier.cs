/// <summary>
/// Marked sealed class with only an empty constructor and no state.
/// </summary>
[Marker]
internal sealed class EmptyCarrier
{
    public EmptyCarrier()
    {
    }
}
