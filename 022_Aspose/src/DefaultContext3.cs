/// <summary>
/// Sealed subclass of ContextBase that adds no members of its own.
/// </summary>
internal sealed class DefaultContext3 : ContextBase
{
}
