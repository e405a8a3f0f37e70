/// <summary>
/// Exposes content and state as objects, and items read by an index below GetItemCount.
/// </summary>
internal interface LoadResult
{
	object GetContent();

	object GetState();

	int GetItemCount();

	object GetItem(int index);
}
