/*
 * Holds one integer as a state record of kind 23, which can be copied and cloned together with
 * StateBase's dqyc() value.
 */
using System;

internal sealed class IntegerStateNode : StateBase
{
    public IntegerStateNode() : base(23)
    {
    }
    public int GetValue()
    {
        return value;
    }
    public void SetValue(int d)
    {
        value = d;
    }
    /// <summary>
    /// Applies dqyd before checking the kind, so a source of another kind still changes that value
    /// before the exception.
    /// </summary>
    public override StateRecord CopyFrom(StateRecord d)
    {
        this.dqyd(d.dqyc());
        if (d.dqyb() == 23)
        {
            this.SetValue(((IntegerStateNode)(d)).GetValue());
        }
        else
        {
            throw new ArgumentOutOfRangeException();
        }
        return this;
    }
    public override StateRecord Clone()
    {
        IntegerStateNode d = new IntegerStateNode();
        d.SetValue(this.value);
        d.dqyd(this.dqyc());
        return d;
    }
    private int value;
}
