/// <summary>
/// Sealed class with no fields, properties or methods of its own.
/// </summary>
internal sealed class EmptyState
{
}
