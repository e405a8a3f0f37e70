/// <summary>
/// Declares a sealed class with no fields, methods or constructors of its own.
/// </summary>
internal sealed class EmptyState2
{
}
