/// <summary>
/// Abstract predicate base that lets subclasses be combined with &amp;, | and ! into AND, OR and
/// NOT predicates. Operators true and false both return false, so &amp;&amp; and || never
/// short-circuit and always build the combined predicate through &amp; or |.
/// </summary>
internal abstract class CombinablePredicate<T> : IPredicate<T>
{
    public abstract bool Evaluate(T item);

    public static IPredicate<T> operator &(CombinablePredicate<T> left, CombinablePredicate<T> right)
    {
        return left.AndWith(right);
    }

    public static IPredicate<T> operator |(CombinablePredicate<T> left, CombinablePredicate<T> right)
    {
        return left.OrWith(right);
    }

    public static IPredicate<T> operator !(CombinablePredicate<T> predicate)
    {
        return predicate.Negate();
    }

    public static bool operator true(CombinablePredicate<T> predicate)
    {
        return false;
    }

    public static bool operator false(CombinablePredicate<T> predicate)
    {
        return false;
    }

    public IPredicate<T> AndWith(IPredicate<T> other)
    {
        return new AndPredicate<T>(this, other);
    }

    public IPredicate<T> OrWith(IPredicate<T> other)
    {
        // OR and NOT are built through factory methods rather than constructors.
        return OrPredicate<T>.Combine(this, other);
    }

    public IPredicate<T> Negate()
    {
        return NotPredicate<T>.Of(this);
    }
}
