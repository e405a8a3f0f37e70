/*
 * Picks one field or property descriptor from a series of candidates. SetValue keeps only
 * candidates with the same kind, required flag and exact member name, and holds on to the one with
 * the smallest GetDepth. GetValue returns that candidate only when no other match shares its
 * depth.
 */
using System;

internal sealed class CandidateSelector : IHolder
{
    private readonly string memberName;
    private readonly bool isRequired;
    private DescriptorBase best;
    private int tieCount;

    internal CandidateSelector(string memberName, bool isRequired)
    {
        this.memberName = memberName;
        this.isRequired = isRequired;
    }

    public void SetValue(DescriptorBase candidate)
    {
        if (!this.IsMatch(candidate)) return;


        if (this.best == null)
        {
            this.best = candidate;
            this.tieCount = 0;
        }
        else
        {
            // A positive difference means the new candidate is shallower, so it wins and the ties
            // are reset. For example, depths 3, then 1, then 1 leave best at depth 1 with tieCount
            // 1, so GetValue returns null.
            int num = this.best.GetDepth() - candidate.GetDepth();
            if (num == 0)
            {
                ++this.tieCount;
            }
            else
            {
                if (num <= 0) return;
                this.best = candidate;
                this.tieCount = 0;
            }
        }
    }

    private bool IsMatch(DescriptorBase candidate)
    {
        switch (candidate.yuj())
        {
            case BindingKind.Field:
            case BindingKind.Property:
                return candidate.IsRequired() == this.isRequired &&
                       String.Equals(candidate.GetMemberName(), this.memberName);
            default:
                return false;
        }
    }

    public DescriptorBase GetValue()
    {
        if (this.tieCount > 0) return null;
        return this.best;
    }
}
