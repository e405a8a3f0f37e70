/// <summary>
/// Returns the source's name at index minus the first index. Example: first index 5 and index 7
/// give entry 2. Indexes outside the list go to the fallback provider.
/// </summary>
internal sealed class IndexedNameProvider : LabelAlphabetBase
{
	public override string GetNameAt(int index)
	{
		if (index < GetSource().GetFirstIndex() || index >= GetSource().GetNames().Count + GetSource().GetFirstIndex())
		{
			return GetSource().GetFallback().GetNameAt(index);
		}
		return GetSource().GetNames()[index - GetSource().GetFirstIndex()];
	}
}
