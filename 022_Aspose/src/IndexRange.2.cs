/// <summary>
/// Holds a key slice, a value slice and a modification count, all readonly after construction.
/// </summary>
internal sealed class IndexRange<T>
{
	public readonly ArraySlice2<T> Key;
	public readonly ArraySlice2<T> Value;
	public readonly long modCount;

	public IndexRange(ArraySlice2<T> key, ArraySlice2<T> value, long modCount)
	{
		this.Key = key;
		this.Value = value;
		this.modCount = modCount;
	}
}
