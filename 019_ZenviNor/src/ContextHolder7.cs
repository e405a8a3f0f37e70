/*
 * Abstract base that adds one settable PropertyHolder target, which stays null until SetTarget is
 * called.
 */
using ZenviNor;

internal abstract class ContextHolder7 : ContextHolderBase
{
    private PropertyHolder target;
    public PropertyHolder GetTarget()
    {
        return target;
    }
    public void SetTarget(PropertyHolder value)
    {
        target = value;
    }
}
