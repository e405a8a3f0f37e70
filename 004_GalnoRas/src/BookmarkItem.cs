/// <summary>
/// Enumerable, styled change group that carries a label which can be read and replaced.
/// </summary>
internal interface BookmarkItem : IChangeGroup, IStyledChange, System.Collections.IEnumerable
{
	string GetLabel();

	void SetLabel(string value);
}
