/// <summary>
/// Declares a sealed class with no fields or members.
/// </summary>
internal sealed class EmptyContext

{
}
