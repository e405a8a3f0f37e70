/// <summary>
/// Wraps another filter and inverts its answer, so Matches is true exactly when the inner filter
/// rejects the value.
/// </summary>
internal sealed class NegatedPredicate<T> : IFilter<T>
{
	private readonly IFilter<T> _inner;

	private NegatedPredicate(IFilter<T> inner)
	{
		this._inner = inner;
	}

	internal static NegatedPredicate<T> Wrap(IFilter<T> inner)
	{
		return new NegatedPredicate<T>(inner);
	}

	public bool Matches(T value)
	{
		return !this._inner.Matches(value);
	}
}
