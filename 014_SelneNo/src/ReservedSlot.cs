/// <summary>
/// An empty sealed class that holds no state and has only a public parameterless constructor.
/// </summary>
internal sealed class ReservedSlot
{
    public ReservedSlot() { }
}
