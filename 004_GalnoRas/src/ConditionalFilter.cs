/*
 * Gates the traversal of a chained term on an optional Boolean condition. It shares a found flag
 * with its owner, a FlagTrackingReader, so once one conditional term under that owner applies, the
 * others report Skip. Resolve marks the owner found before traversing, then returns Done.
 */
using System.Collections;


internal sealed class ConditionalFilter : ChainedTerm
{
    private readonly IObjectHolder mCondition;

    internal ConditionalFilter(ObjectPair pair, IObjectHolder condition) : base(pair)
    {
        // A null condition is allowed and means the term applies whenever the owner has no match
        // yet. A non-null condition must be typed bool because IsApplicable casts its result to
        // bool.
        if (condition != null && condition.GetResultType() != typeof(bool))
        {
            throw new ChartTemplateException("A conditional expression should return a Boolean value.");
        }

        this.mCondition = condition;
    }

    protected override ScopeBinder.ResolveResult Resolve(ISerializer serializer, ObjectPair pair, IDictionary variables, TraversalState state)
    {
        if (!TryApply())
        {
            return ScopeBinder.ResolveResult.Skip;
        }

        Traverse(serializer, variables, state);
        return ScopeBinder.ResolveResult.Done;
    }

    private bool TryApply()
    {
        if (IsApplicable() == false)
        {
            return false;
        }

        ((FlagTrackingReader)GetOwner()).MarkAsFound();

        return true;
    }

    private bool IsApplicable()
    {
        if (((FlagTrackingReader)GetOwner()).IsFound()) { return false; }

        if (HasNoCondition())
        {
            return true;
        }

        return (bool)this.mCondition.Object();
    }

    internal override bool IsConditional()
    {
        return true;
    }

    internal bool HasNoCondition()
    {
        return this.mCondition == null;
    }
}
