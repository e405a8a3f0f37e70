/// <summary>
/// Int-indexed get and set of object values, plus reset and clearing of nodes.
/// </summary>
internal interface IIndexedStore2
{
	object GetValue(int index);

	object GetNode(int index);

	object GetProperty(int index);

	void SetValue(int index, object value);

	void Reset();

	void ClearNodes();
}
