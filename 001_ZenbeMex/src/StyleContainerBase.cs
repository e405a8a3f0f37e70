/// <summary>
/// Plain holder for two independent style references, a primary IResolverHolder and a secondary
/// Expression3, exposed through get/set pairs that check nothing, so either may be null.
/// </summary>
internal sealed class StyleContainerBase : Cloneable
{
    protected IResolverHolder primaryStyle;

    protected Expression3 secondaryStyle;

    public IResolverHolder GetPrimaryStyle()
    {
        return primaryStyle;
    }

    public void SetPrimaryStyle(IResolverHolder overlayStatus)
    {
        primaryStyle = overlayStatus;
    }

    public Expression3 GetSecondaryStyle()
    {
        return secondaryStyle;
    }

    public void SetSecondaryStyle(Expression3 mathDisplayMode)
    {
        secondaryStyle = mathDisplayMode;
    }
}
