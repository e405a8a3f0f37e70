/// <summary>
/// Predicate over IValueHolder values, where true means the holder is accepted.
/// </summary>
internal interface IItemFilter
{
    bool Accepts(IValueHolder p0);
}
