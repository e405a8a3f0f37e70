/// <summary>
/// Declares string-based append, insert, remove, replace and rename operations, a name-value
/// append, a property-bag append, and empty and dirty checks.
/// </summary>
internal interface ITextBuffer
{
	void Append(string text);

	void Reset();

	void Insert(string text);

	void Truncate();

	void Remove(string text);

	void Contains(string text);

	void Rename(string name);

	void Replace(string text);

	void Append(string name, string value);

	void Append(PropertyBag2 properties);

	bool IsEmpty();

	bool IsDirty();
}
