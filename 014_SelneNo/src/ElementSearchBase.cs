/*
 * Base for rules that scan a source for positions where any child rule matches. The subclass
 * builds the child rules lazily, on the first call to TryAccept or Accepts. MatchAt rejects
 * excluded positions and then tries each child rule in order, and IsExcluded decides from the fill
 * style code of the element's value.
 */
using SelneNo.FileFormats.Psd;

internal abstract class ElementSearchBase : IFilterSource, GlyphStep
{
    protected RecordBase2 ruleContext;
    protected RuleOptions ruleOptions;
    /// <summary>
    /// Built by BuildChildRules. It must have at least as many entries as
    /// ruleContext.GetChildren(), because MatchAt indexes it up to that count.
    /// </summary>
    protected GlyphStep[] childRules;

    internal ElementSearchBase(RecordBase2 context, RuleOptions options)
    {
        this.ruleContext = context;
        this.ruleOptions = options;
    }

    protected abstract void BuildChildRules();

    /// <summary>
    /// Scans from position up to end, with end capped at source.axbk(). On a match, MatchAt moves
    /// position itself; otherwise the scan steps on by one. Returns true if any position matched. A
    /// child rule that matches must advance position, or the loop does not end.
    /// </summary>
    public virtual bool TryAccept(ScanSource source, ref int position, int end)
    {
        if (this.childRules == null)
            this.BuildChildRules();
        int found = 0;
        if (end > source.axbk())
            end = source.axbk();
        while (position < end)
        {
            if (this.MatchAt(source, ref position))
                found = 1;
            else
                ++position;
        }
        return found != 0;
    }

    /// <summary>
    /// Runs the same scan as TryAccept over the whole source, starting at 0, but does not hand the
    /// final position back to the caller.
    /// </summary>
    public virtual bool Accepts(ScanSource source)
    {
        if (this.childRules == null)
            this.BuildChildRules();
        int position = 0;
        bool flag = false;
        while (position < source.axbk())
        {
            if (this.MatchAt(source, ref position))
                flag = true;
            else
                ++position;
        }
        return flag;
    }

    public virtual bool MatchAt(ScanSource source, ref int position)
    {
        // Evaluated as (axbw() is not null, its cpsx() equals the table string, and bit value 4 of
        // the element's ciit() is set) or IsExcluded; either one rejects the position.
        if (source.axbw() != null && source.axbw().cpsx().Equals(StringTable.GetString(1522871317)) && (~source.axbj(position).ciit() & 4UL) == 0UL || this.IsExcluded(source.axbj(position).ciir(), source))
            return false;
        for (int index = 0; index < this.ruleContext.GetChildren().Count; ++index)
        {
            if (this.childRules[index].MatchAt(source, ref position))
                return true;
        }
        return false;
    }

    /// <summary>
    /// The first two style codes are excluded only when the matching attribute flag is set. The
    /// third is decided by RuleEvaluator.akau. Any other style is never excluded.
    /// </summary>
    protected bool IsExcluded(ValueObjectBase value, ScanSource source)
    {
        FillStyle.jhf style = FillStyle.FromCode(source.axbv().atuu().cgyn().GetStartColor().cwxd(value));
        switch (style)
        {
            case FillStyle.jhf.cjup:
                if (this.ruleContext.GetAttribute().boxn())
                    return true;
                break;
            case FillStyle.jhf.cjuq:
                if (this.ruleContext.GetAttribute().boxo())
                    return true;
                break;
            case FillStyle.jhf.cjur:
                return RuleEvaluator.akau(value, source.axbv().atuu().cgyn(), this.ruleContext, this.ruleContext.GetAttribute());
        }
        return false;
    }
}
