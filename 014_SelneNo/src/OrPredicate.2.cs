/// <summary>
/// Combines two filters so that an item matches when either one does. Because of the short-circuit
/// ||, second is asked only when first rejects the item, and instances come only from Combine.
/// </summary>
internal sealed class OrPredicate<T> : IFilter<T>
{
	private readonly IFilter<T> first;

	private readonly IFilter<T> second;

	private OrPredicate(IFilter<T> first, IFilter<T> second)
	{
		this.first = first;
		this.second = second;
	}

	internal static OrPredicate<T> Combine(IFilter<T> first, IFilter<T> second)
	{
		return new OrPredicate<T>(first, second);
	}

	public bool Matches(T item)
	{
		return first.Matches(item) || second.Matches(item);
	}
}
