/*
 * Base for BoundedValue nodes built with a fixed third constructor argument of 1, kind 1, limits
 * from NumberLimit.Minimum to NumberLimit.Maximum and a new DefaultItemBehavior each call;
 * subclasses decide only IsEnabled.
 */
using System.Runtime.CompilerServices;

internal abstract class ComponentNode : BoundedValue
{
    protected ComponentNode(ConstraintOwner owner, int start)
        : base(owner, start, 1)
    {
    }

    internal abstract bool IsEnabled();

    internal override BlockNode CreateBehavior()
    {
        return new DefaultItemBehavior();
    }

    [SpecialName]
    internal override NumberLimit GetMinValue()
    {
        return NumberLimit.Minimum;
    }

    [SpecialName]
    internal override NumberLimit GetMaxValue()
    {
        return NumberLimit.Maximum;
    }

    [SpecialName]
    protected override int GetKind()
    {
        return 1;
    }
}
