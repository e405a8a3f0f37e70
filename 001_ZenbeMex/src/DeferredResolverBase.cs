internal abstract partial class DeferredResolverBase
{
    private ExpressionContext context;
    private GradientFill2 resolver;

    protected DeferredResolverBase()
    {
    }

    /// <summary>
    /// Virtual default that returns the PatternType() of whatever arln() gives; a subclass may
    /// override it.
    /// </summary>
    protected virtual ExpressionContext ResolveType()
    {
        return arln().PatternType();
    }

    protected abstract GradientFill2 CreateResolver();
}
