/// <summary>
/// Accepts a candidate only when IsAllowed and then MatchesArguments both pass. Between two
/// candidates the more specific one wins, and a tie goes to the lower fbiv() value.
/// </summary>
internal abstract class SortedFilter : CandidateResolver
{
	protected sealed override bool AcceptsInvocation(Candidate3 d)
	{
		if (!IsAllowed(d))
		{
			return false;
		}
		return MatchesArguments(d);
	}

	protected sealed override bool IsBetterThan(Candidate3 d, Candidate3 e)
	{
		if (IsMoreSpecific(d, e))
		{
			return true;
		}
		if (IsMoreSpecific(e, d))
		{
			return false;
		}
		return d.fbiv() < e.fbiv();
	}

	protected abstract bool IsAllowed(Candidate3 candidate);

	protected SortedFilter(Argument2[] x)
		: base(x)
	{
	}
}
