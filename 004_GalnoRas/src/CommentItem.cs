/// <summary>
/// Enumerable, styled change group that also reports whether it is resolved.
/// </summary>
internal interface CommentItem : IChangeGroup, IStyledChange, System.Collections.IEnumerable
{
	bool IsResolved();
}
