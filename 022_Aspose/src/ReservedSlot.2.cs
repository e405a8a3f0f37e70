/// <summary>
/// Sealed class with only a public parameterless constructor and no state.
/// </summary>
internal sealed class ReservedSlot
{
    public ReservedSlot()
    {
    }
}
