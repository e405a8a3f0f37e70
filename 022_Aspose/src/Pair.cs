/// <summary> 
/// Generic kvp-pair
/// </summary>
internal sealed class Pair<T0, T1>
{
	private T0 left;

	private T1 right;

	/// <summary>
	/// Both values are set here only, and because the setters are private, neither slot can be
	/// reassigned after construction.
	/// </summary>
	public Pair(T0 left, T1 right)
	{
		this.SetFirst(left);
		this.SetSecond(right);
	}

	public T0 First()
	{
		return left;
	}

	private void SetFirst(T0 value)
	{
		left = value;
	}

	public T1 Second()
	{
		return right;
	}

	private void SetSecond(T1 value)
	{
		right = value;
	}
}
