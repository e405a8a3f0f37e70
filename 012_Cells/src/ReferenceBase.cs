/// <summary>
/// TryResolve returns null when force is set and host.pee(anchor, true) is true, and otherwise
/// BuildResult(). Owner is always null and IsSealed always false.
/// </summary>
internal abstract class ReferenceBase : ExpressionRewriter, Factory, ElementBase
{
    public Cell2 TryResolve(bool force)
    {
        if (force && host.pee(anchor, true))
        {
            return null;
        }
        return BuildResult();
    }
    [System.Runtime.CompilerServices.SpecialName]
    public Cell2 Owner()
    {
        return null;
    }
    [System.Runtime.CompilerServices.SpecialName]
    public bool IsSealed()
    {
        return false;
    }
}
