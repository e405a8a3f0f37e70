/// <summary>
/// Supplies arrays of a requested size and accepts arrays that are handed back.
/// </summary>
internal interface IArrayAccessor<T0> {

	T0[] ReadArray(int size);

	void ReturnArray(T0[] array);
}
