/// <summary>
/// Sealed class with only an empty public constructor, holding no state.
/// </summary>
internal sealed class EmptyHelper
{
    public EmptyHelper()
    {
    }
}
