/// <summary>
/// Pairs a float array with an array of items, storing both as given.
/// </summary>
internal struct ValueArrayPair<T>
{
	internal ValueArrayPair(float[] floats, T[] items)
	{
		this.floats = floats;
		this.items = items;
	}

	internal float[] floats;

	internal T[] items;
}
