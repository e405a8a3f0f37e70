/// <summary>
/// Declares a sealed class with no fields, methods or state.
/// </summary>
internal sealed class EmptyContext2
{
}
