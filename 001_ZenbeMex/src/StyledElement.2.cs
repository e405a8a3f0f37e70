/*
 * Shape data whose equality, hash and cloning also cover a ListNode state bag that stores paint
 * and stroke values.
 */
using System;

#pragma warning disable CS1591

internal sealed class StyledElement : ChildShapeData
{
    private ListNode state = new ListNode();

    public override bool Equals(object obj)
    {
        if (!base.Equals(obj))
        {
            return false;
        }
        // Beyond the base comparison, the two state bags must be equal by object.Equals.
        return object.Equals(((StyledElement)obj).GetStateBag(), GetStateBag());
    }

    public override int GetHashCode()
    {
        return base.GetHashCode() ^ GetStateBag().GetHashCode();
    }

    internal override ChildShapeData CloneState()
    {
        // MemberwiseClone copies only the reference to state, so the clone is given the result of
        // state.Clone() instead of sharing the same bag.
        StyledElement clone = (StyledElement)MemberwiseClone();
        clone.state = (ListNode)state.Clone();
        return clone;
    }

    internal override NodeKind7 Kind()
    {
        return NodeKind7.None;
    }

    internal ListLevelAlignment2 GetPaint()
    {
        return state.GetAlignment();
    }

    internal void SetPaint(ListLevelAlignment2 paint)
    {
        state.Set(paint);
    }

    internal FillStyle3 GetStroke()
    {
        return state.GetFillStyle();
    }

    internal void SetStroke(FillStyle3 stroke)
    {
        state.Set(stroke);
    }

    internal ListNode GetStateBag()
    {
        return state;
    }
}
