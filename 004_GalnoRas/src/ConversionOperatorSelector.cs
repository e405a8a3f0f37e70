internal sealed partial class ConversionOperatorSelector : TypeFilteredResolver
{
    private readonly ConversionOperatorSelector.OperatorMatcher sourceMatcher;
    private readonly ConversionOperatorSelector.OperatorMatcher targetMatcher;
    /// <summary>
    /// Selects which candidates IsPreferred accepts: false during the first search in
    /// FindNextOperator and true during its retry.
    /// </summary>
    private bool secondPass;

    /// <summary>
    /// Only the source mapping goes to the base class, as a one-element array; the target is
    /// checked through targetMatcher.
    /// </summary>
    internal ConversionOperatorSelector(TypeMapping source, TypeMapping target)
        : base(new TypeMapping[1]{ source })
    {
        this.sourceMatcher = new ConversionOperatorSelector.SourceOperatorMatcher(this, source);
        this.targetMatcher = new ConversionOperatorSelector.TargetOperatorMatcher(this, target);
    }

    /// <summary>
    /// The name check runs first, so the matchers see only conversion operators. A candidate must
    /// then pass both matchers.
    /// </summary>
    protected override bool IsMatch(DescriptorBase candidate)
    {
        if (!ConversionOperatorSelector.IsConversionOperator(candidate))
            return false;
        if (!this.sourceMatcher.MatchesSource(candidate))
            return false;
        return this.targetMatcher.MatchesSource(candidate);
    }

    /// <summary>
    /// Only op_Explicit or op_Implicit members with exactly one provider qualify. For any other
    /// name, it returns false without fetching providers.
    /// </summary>
    private static bool IsConversionOperator(DescriptorBase candidate)
    {
        string name = candidate.GetMemberName();
        if (name == "op_Explicit" || name == "op_Implicit")
            return candidate.GetProviders().Length == 1;
        return false;
    }

    public override DescriptorBase FindNextOperator()
    {
        // Returns null without searching when there is no context or when either matcher reports
        // it cannot match.
        if (this.GetContext() == null || !this.sourceMatcher.CanMatch() || !this.targetMatcher.CanMatch())
            return (DescriptorBase) null;
        // The first search prefers candidates whose HasMatchingRule is false. Only if it finds
        // nothing does a second search run, which prefers those whose HasMatchingRule is true.
        this.secondPass = false;
        DescriptorBase result = base.FindNextOperator();
        if (result == null)
        {
            this.secondPass = true;
            result = base.FindNextOperator();
        }
        return result;
    }

    protected override bool IsBetterOperator(DescriptorBase candidate, DescriptorBase current)
    {
        // A candidate replaces the current one only when it is preferred and the current one is
        // not, so among equally preferred operators the current one is kept.
        return this.IsPreferred(candidate) && !this.IsPreferred(current);
    }

    private bool IsPreferred(DescriptorBase candidate)
    {
        if (this.HasMatchingRule(candidate) != this.secondPass)
            return false;
        if (!this.sourceMatcher.Accepts(candidate))
            return false;
        return this.targetMatcher.Accepts(candidate);
    }

    private abstract partial class OperatorMatcher
    {
        private readonly ConversionOperatorSelector owner;
        private readonly TypeMapping mapping;
        private DescriptorBase matchedOperator;

        internal abstract bool MatchesSource(DescriptorBase candidate);

        protected abstract DescriptorBase CreateOperator(bool isChecked, bool isContextDependent);

        protected abstract TypeMapping GetMapping(DescriptorBase candidate);

        protected OperatorMatcher(ConversionOperatorSelector owner, TypeMapping mapping)
        {
            this.owner = owner;
            this.mapping = mapping;
        }
    }
}
