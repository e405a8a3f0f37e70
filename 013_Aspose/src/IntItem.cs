/*
 * Wraps a single int as a Copyable with type code 23. CopyFrom accepts only another item with that
 * code, and both CopyFrom and Clone carry over the lfv() value.
 */
using System;

internal sealed class IntItem : FixedValueBase
{
    private int value;

    public IntItem()
        : base(23)
    {
    }

    public int GetValue()
    {
        return value;
    }

    public void SetValue(int newValue)
    {
        value = newValue;
    }

    public override Copyable CopyFrom(Copyable source)
    {
        // Runs before the code check, so a rejected source has already passed on its lfv() value.
        this.d(source.lfv());
        if (source.d() == 23)
        {
            SetValue(((IntItem)source).GetValue());
        }
        else
        {
            throw new ArgumentOutOfRangeException();
        }
        return this;
    }

    public override Copyable Clone()
    {
        IntItem item = new IntItem();
        item.SetValue(value);
        item.d(lfv());
        return item;
    }
}
