/// <summary>
/// Declares a sealed class with no fields, members or behaviour.
/// </summary>
internal sealed class EmptyState
{
}
