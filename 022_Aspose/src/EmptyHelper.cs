/// <summary>
/// Sealed class holding no state, with only an empty public constructor.
/// </summary>
internal sealed class EmptyHelper
{
    public EmptyHelper()
    {
    }
}
