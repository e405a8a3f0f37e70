/// <summary>
/// Empty sealed type; it has no fields, methods or behavior of its own.
/// </summary>
internal sealed class EmptyStateHolder
{
}
