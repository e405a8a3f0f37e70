/// <summary>
/// Abstract predicate; each subclass decides through Accepts whether a DocumentWriter3 passes.
/// </summary>
internal abstract class ItemFilter
{
    internal abstract bool Accepts(DocumentWriter3 writer);
}
