/// <summary>
/// Has no members besides a public parameterless constructor and carries no state.
/// </summary>
internal sealed class EmptyNode
{
    public EmptyNode()
    {
    }
}
