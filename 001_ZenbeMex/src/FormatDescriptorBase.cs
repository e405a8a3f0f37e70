/*
 * Passes fixed settings to FilteredSelector: a false flag, kind cjhj, and a checker combining the
 * kinds cjhk, cjhj and cjhl with ejku.
 */
using ZenbeMex.Layout;

/// <threadsafety instance="false" />
internal abstract class FormatDescriptorBase : FilteredSelector
{
    protected FormatDescriptorBase(string name)
        : base(name, false, ValueKind3.cjhj, ArrayHelper3.ejlc(new IFlagChecker[] { ArrayHelper3.ejlc(new ValueKind3[] { ValueKind3.cjhk, ValueKind3.cjhj, ValueKind3.cjhl }), ArrayHelper3.ejku }))
    {
    }
}
