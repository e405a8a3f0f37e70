/// <summary>
/// Wraps a single SizedBlock reference in a mutable field that is null until set.
/// </summary>
internal sealed class BlockHolder
{
    internal SizedBlock Context;
}
