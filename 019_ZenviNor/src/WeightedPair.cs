/// <summary>
/// Holds two values of T and a float ratio. GetEmpty returns the default instance, with both values
/// at their default and a ratio of 0.
/// </summary>
internal struct WeightedPair<T>
{
	internal T First;

	internal T Second;

	internal float Ratio;

	private static readonly WeightedPair<T> empty;

	internal WeightedPair(T first, T second, float ratio)
	{
		First = first;
		Second = second;
		Ratio = ratio;
	}

	static WeightedPair()
	{
	}

	internal static WeightedPair<T> GetEmpty()
	{
		return WeightedPair<T>.empty;
	}
}
