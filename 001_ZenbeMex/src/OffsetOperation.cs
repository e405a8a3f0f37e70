/*
 * A scale operation that adds GetAmount only when its integer argument is 2, and that writes that
 * amount as one numeric element.
 */
using System;
using System.Runtime.CompilerServices;

internal sealed class OffsetOperation : ScaleBase
{
    public OffsetOperation()
    {
    }

    [SpecialName]
    public override ScaleKind GetOperationCode()
    {
        return ScaleKind.Offset;
    }

    protected override ScalarBase CreateEmpty()
    {
        return new OffsetOperation();
    }

    protected override Double ComputeWithOffset(Double d, Int32 e)
    {
        // For any other e, d is returned as is: with d 10 and amount 3, e of 2 gives 13 and
        // anything else gives 10.
        if (e != 2)
        {
            return d;
        }
        return d + GetAmount();
    }

    public override void WriteOffsetValue(String d, AttributeWriter2 e)
    {
        ScalarBase.WriteNumericElement(StringTable.Get(1247260413), d, GetAmount(), e);
    }
}
