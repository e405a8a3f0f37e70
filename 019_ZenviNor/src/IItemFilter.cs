/// <summary>
/// Predicate that accepts or rejects a single aaiq item.
/// </summary>
interface IItemFilter
{
    bool Accepts(aaiq item);
}
