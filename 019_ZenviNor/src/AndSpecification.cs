/// <summary>
/// Combines two predicates through the Combine factory. Matches is true when either predicate
/// matches, and the second predicate is evaluated only when the first returns false.
/// </summary>
internal sealed class AndSpecification<T> : IPredicate<T>
{
	private readonly IPredicate<T> first;

	private readonly IPredicate<T> second;

	private AndSpecification(IPredicate<T> first, IPredicate<T> second)
	{
		this.first = first;
		this.second = second;
	}

	internal static AndSpecification<T> Combine(IPredicate<T> first, IPredicate<T> second)
	{
		return new AndSpecification<T>(first, second);
	}

	public bool Matches(T item)
	{
		if (!first.Matches(item))
		{
			return second.Matches(item);
		}
		return true;
	}
}
