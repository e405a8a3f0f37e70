/// <summary>
/// Block type that adds no members of its own to BlockBase.
/// </summary>
internal sealed class EmptyBuilder : BlockBase
{
    public EmptyBuilder() { }
}
