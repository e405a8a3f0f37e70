/// <summary>
/// Holds no state and has only an empty parameterless constructor.
/// </summary>
internal sealed class ExcludedNode
{
    public ExcludedNode()
    {
    }
}
