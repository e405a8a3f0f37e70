/*
 * Narrows a CandidateResolver to method candidates, lets an optional excluded type reject some,
 * and leaves the final decision to MatchesCore in subclasses. Argument and declared-type lookups
 * switch to the wrapped view from biwv whenever RequiresWrapping holds, and the resolver always
 * reports itself as variable-argument.
 */
using System;
using System.Collections.Generic;

internal abstract partial class ProxyFilter : CandidateResolver
{
    private Type excludedType;
    private Dictionary<Candidate3, WrapperState> wrapperStates;

    protected ProxyFilter(Argument2[] arguments)
    : base(arguments)
    {
    }

    protected sealed override Boolean AcceptsInvocation(Candidate3 candidate)
    {
        if (candidate.bmpl() != MemberKind2.Method)
        {
            return false;
        }
        if (IsExcluded(candidate))
        {
            return false;
        }
        return MatchesCore(candidate);
    }

    protected abstract Boolean MatchesCore(Candidate3 candidate);

    private Boolean IsExcluded(Candidate3 candidate)
    {
        // With no excluded type set, nothing is excluded; otherwise a candidate whose fbiu() type
        // is assignable from it is refused, so a candidate whose fbiu() is Object is refused
        // whatever type is set.
        if (excludedType == null)
        {
            return
            false;
        }
        return candidate.fbiu().IsAssignableFrom(excludedType);
    }

    internal void SetExcludedType(Type type)
    {
        excludedType = type;
    }

    protected sealed override ArgumentInfo2 GetArgument(Candidate3 candidate, Int32 index)
    {
        if (RequiresWrapping(candidate))
        {
            return biwv(candidate).bixa(index);
        }
        return candidate.bmpn()[index];
    }

    protected sealed override Argument2 GetDeclaredType(Candidate3 candidate)
    {
        if (RequiresWrapping(candidate))
        {
            return biwv(candidate).bixa();
        }
        return candidate.bmpm();
    }

    protected Boolean RequiresWrapping(Candidate3 candidate)
    {
        // Wrapping needs candidate.bmpo() to be true and at least one parameter type to report
        // blmd(); an empty parameter list never needs wrapping.
        if (!candidate.bmpo())
        {
            return false;
        }
        for (Int32 index = 0; index < GetParameterTypes().Length; index = index + 1)
        {
            if (GetParameterTypes()[index].blmd())
            {
                return
                true;
            }
        }
        return
        false;
    }

    protected sealed override Boolean IsVarArgs()
    {
        return true;
    }

    private sealed class WrapperState
    {
        private readonly Candidate3 candidate;
        private Argument2 declaredType;
        private ArgumentInfo2[] arguments;

        internal WrapperState(Candidate3 candidate)
        {
            this.candidate = candidate;
        }
    }
}
