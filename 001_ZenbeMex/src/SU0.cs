/// <summary>
/// Sealed class with only an empty public constructor and no state.
/// </summary>
internal sealed class SU0
{
    public SU0()
    {
    }
}
