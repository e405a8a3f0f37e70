/// <summary>
/// Base for predicates over T that adds combinators. And builds an AndPredicate; Or and Not go
/// through OrPredicate.Combine and NegatedPredicate.Wrap; and the &amp;, | and ! operators forward
/// to these methods. Both the true operator and the false operator return false for every filter.
/// </summary>
internal abstract class FilterBase<T> : IFilter<T>
{
    protected FilterBase()
    {
    }

    public abstract bool Matches(T item);

    public static IFilter<T> operator &(FilterBase<T> left, FilterBase<T> right)
    {
        return left.And(right);
    }

    public static IFilter<T> operator |(FilterBase<T> left, FilterBase<T> right)
    {
        return left.Or(right);
    }

    public static IFilter<T> operator !(FilterBase<T> filter)
    {
        return filter.Not();
    }

    public static bool operator true(FilterBase<T> filter)
    {
        return false;
    }

    public static bool operator false(FilterBase<T> filter)
    {
        return false;
    }

    public IFilter<T> And(IFilter<T> other)
    {
        return new AndPredicate<T>(this, other);
    }

    public IFilter<T> Or(IFilter<T> other)
    {
        return OrPredicate<T>.Combine(this, other);
    }

    public IFilter<T> Not()
    {
        return NegatedPredicate<T>.Wrap(this);
    }
}
