/// <summary>
/// Int-indexed item and node access, with variants that take a RevisionsView, plus setters and
/// Clear; every getter returns a plain object, so callers must cast the result.
/// </summary>
internal interface IRevisionAccessor
{
	object GetItem(int index);

	object GetItemForView(int index, ZenbeMex.RevisionsView view);

	object GetNodeAt(int index);

	object GetNodeIndex(int index);

	object GetNodeAtForView(int index, ZenbeMex.RevisionsView view);

	void SetItem(int index, object value);

	void SetItemForView(int index, object value, ZenbeMex.RevisionsView view);

	void Clear();
}
