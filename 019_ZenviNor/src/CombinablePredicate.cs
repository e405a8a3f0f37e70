/// <summary>
/// Base for predicates that combine with the &amp;, | and ! operators, each forwarding to And, Or
/// or Not on its left operand. And wraps this predicate and the other in an AndFilter, Or passes
/// both to AndSpecification.Combine, and Not goes through NegatedPredicate.Create, so subclasses
/// only supply Matches.
/// </summary>
internal abstract class CombinablePredicate<T> : IPredicate<T>
{
    public abstract bool Matches(T item);

    public static IPredicate<T> operator &(CombinablePredicate<T> left, CombinablePredicate<T> right)
    {
        return left.And(right);
    }

    public static IPredicate<T> operator |(CombinablePredicate<T> left, CombinablePredicate<T> right)
    {
        return left.Or(right);
    }

    public static IPredicate<T> operator !(CombinablePredicate<T> predicate)
    {
        return predicate.Not();
    }

    public static bool operator true(CombinablePredicate<T> predicate)
    {
        return false;
    }

    public static bool operator false(CombinablePredicate<T> predicate)
    {
        return false;
    }

    public IPredicate<T> And(IPredicate<T> other)
    {
        return new AndFilter<T>(this, other);
    }

    public IPredicate<T> Or(IPredicate<T> other)
    {
        return AndSpecification<T>.Combine(this, other);
    }

    public IPredicate<T> Not()
    {
        return NegatedPredicate<T>.Create(this);
    }
}
