/// <summary>
/// Empty internal sealed class with no members, fields or behaviour.
/// </summary>
internal sealed class EmptyRule
{
}
