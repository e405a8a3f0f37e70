/// <summary>
/// Subclass of CommandNodeBase that adds no fields or members of its own.
/// </summary>
internal sealed class EmptyDataBlock : CommandNodeBase
{
    public EmptyDataBlock()
    {
    }
}
