/// <summary>
/// A CandidateResolver that accepts only Method-kind candidates whose arguments match, and that
/// ranks accepted candidates with IsMoreSpecific.
/// </summary>
internal sealed class TupleMatcher: CandidateResolver
{
    internal TupleMatcher(Argument2[] arguments): base(arguments)
    { }

    protected sealed override bool AcceptsInvocation(Candidate3 candidate)
    {
        if (candidate.bmpl() != MemberKind2.Method)
        {
            return false;
        }
        return MatchesArguments(candidate);
    }

    protected sealed override bool IsBetterThan(Candidate3 candidate, Candidate3 other)
    {
        return IsMoreSpecific(candidate, other);
    }
}
