/// <summary>
/// Declares no fields or members, so every instance is stateless and interchangeable.
/// </summary>
internal sealed class EmptyState2
{
}
