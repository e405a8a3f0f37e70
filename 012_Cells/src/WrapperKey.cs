/// <summary>
/// A comment-kind key around one CommentNode. Two keys match when the base comparison matches and
/// the targets are equal under ==; the hash combines the base hash with the target, and ToString
/// shows the target.
/// </summary>
internal sealed class WrapperKey : KeyBase
{
	private readonly CommentNode target;

	internal WrapperKey(CommentNode target)
		: base(KeyKind.Comment)
	{
		this.target = target;
	}

	protected override void AcceptVisitor(Visitor2 visitor)
	{
		visitor.VisitWrapper(this);
	}

	internal CommentNode GetTarget()
	{
		return target;
	}

	protected override bool MatchesOther(object obj)
	{
		WrapperKey other = obj as WrapperKey;
		if (other != null && base.MatchesOther(other))
		{
			return target == other.target;
		}
		return false;
	}

	protected override int ComputeHash()
	{
		return HashCombiner.Combine2(base.ComputeHash(), target);
	}

	public override string ToString()
	{
		return target.ToString();
	}
}
