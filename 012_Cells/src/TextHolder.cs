/// <summary>
/// Single mutable string wrapper.
/// </summary>
internal sealed class TextHolder
{ public string Text; }
