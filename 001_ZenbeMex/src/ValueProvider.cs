/// <summary>
/// Abstract base whose subclasses compute an EntryKind through Evaluate.
/// </summary>
internal abstract class ValueProvider
{
    internal abstract EntryKind Evaluate();
}
