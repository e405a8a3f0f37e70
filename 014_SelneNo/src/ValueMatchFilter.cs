/// <summary>
/// Matches a node whose inset value equals a nonzero index; an index of 0 matches any positive
/// value.
/// </summary>
internal sealed class ValueMatchFilter : IndexedElementBase
{
	public override bool Matches(DisplaySettings node)
	{
		if (GetIndex() != 0)
		{
			return node.GetInsets().GetValue() == GetIndex();
		}
		return node.GetInsets().GetValue() > GetIndex();
	}
}
