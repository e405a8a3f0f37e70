/*
 * Maps x coordinates onto a cyclic row of cells, each 2*oversampling+1 wide, and clamps results
 * into the range 0..width. The constructor stores the derived parameters in FieldLayout slots that
 * every method reads.
 */
using System;

internal sealed class CyclicIndexSpace : FieldLayout
{
    public CyclicIndexSpace(int width, int oversampling, int stacking)
    {
        SetFirstValue(width);
        // Gives the number of cells covering width: width 10 with oversampling 1 gives 12/3 + 1 =
        // 5.
        SetSecondValue((width + 2 * oversampling) / (2 * oversampling + 1) + 1);
        SetThirdValue(oversampling);
        SetFourthValue(GetBitCount(GetSecondValue()));
        SetFifthValue(GetBitCount(width));
        SetSixthValue(2 * (GetFifthValue() + Math.Max(8, GetFifthValue())));
        SetSeventhValue(stacking);
    }

    public override int ComputeFirst(int xCoord)
    {
        return ComputeSecond(ToCell(xCoord));
    }

    public override int ComputeThird(int xCoord, int yCoord)
    {
        return Wrap(xCoord + RowOffset(yCoord));
    }

    public override bool IsCompatible(int firstXCoord, int secondXCoord)
    {
        return Math.Abs(firstXCoord - secondXCoord) <= GetThirdValue();
    }

    public override int ComputeFourth(int xCoord)
    {
        if ((xCoord & GetFirstValue()) == xCoord)
        {
            return xCoord;
        }

        // Out-of-range values saturate: negative x gives 0 and any other x gives width, because x
        // >> 31 is -1 or 0.
        return ~(xCoord >> 31) & GetFirstValue();
    }

    public override int ComputeSecond(int xCoord)
    {
        if (xCoord < 0)
        {
            xCoord += GetSecondValue();
        }

        // Folds a cell index into a range centred on zero: with 5 cells, -1 stays -1 and 3 becomes
        // -2.
        if (xCoord >= (GetSecondValue() + 1) / 2)
        {
            xCoord -= GetSecondValue();
        }

        return xCoord;
    }

    private int ToCell(int xCoord)
    {
        if (xCoord > 0)
        {
            // Rounds to the nearest cell: with oversampling 1, 4 maps to 5/3 = 1 and -4 maps to
            // -5/3 = -1.
            return (xCoord + GetThirdValue()) / (2 * GetThirdValue() + 1);
        }

        return -(GetThirdValue() - xCoord) / (2 * GetThirdValue() + 1);
    }

    private int RowOffset(int yCoord)
    {
        return yCoord * (2 * GetThirdValue() + 1);
    }

    private int Wrap(int xCoord)
    {
        if (xCoord < -GetThirdValue())
        {
            xCoord += GetSecondValue() * (2 * GetThirdValue() + 1);
        }
        else if (xCoord > GetFirstValue() + GetThirdValue())
        {
            xCoord -= GetSecondValue() * (2 * GetThirdValue() + 1);
        }

        return ComputeFourth(xCoord);
    }
}
