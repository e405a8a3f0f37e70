internal partial class BooleanValue : ValueMatcher
{
    internal override ValueMatcher WithFlags(byte flags)
    {
        return new BooleanValue(flags, this);
    }

    public override ValueKind4 GetDataType()
    {
        return ValueKind4.Boolean;
    }

    public override Cell2 GetCellValue()
    {
        return BoolValue.ayqz(IsTrueFlag());
    }

    public bool IsTrueFlag()
    {
        // The boolean this matcher stands for is the bit with value 8 in abmf. For example, abmf =
        // 9 reads as true and abmf = 1 reads as false.
        return (abmf & 8) != 0;
    }

    public override bool ConvertKind(ValueKind11 kind, object value)
    {
        if (kind == ValueKind11.Bool)
        {
            // Only the Bool kind is coerced, and the cast expects a boxed bool. Every other kind
            // goes to abmr.
            return CoerceFrom((bool)value);
        }
        return abmr();
    }

    public override bool ConvertInput(Cell2 cell)
    {
        if (cell.she())
        {
            return CoerceFrom(((BoolValue)cell).ayra());
        }
        return abmr();
    }

    public override bool IsMatch(Cell2 cell)
    {
        // There is no she() check here, unlike ConvertInput, so a cell that is not a BoolValue
        // makes the cast throw.
        return CoerceFrom(((BoolValue)cell).ayra());
    }

    public override int Rank(Cell2 cell)
    {
        // False ranks below true. A true cell against a false matcher gives 1, a false cell
        // against a true matcher gives -1, and equal values give 0.
        if (((BoolValue)cell).ayra())
        {
            return !IsTrueFlag() ? 1 : 0;
        }
        return IsTrueFlag() ? -1 : 0;
    }

    public override int CompareValues(Cell2 first, Cell2 second)
    {
        if (((BoolValue)first).ayra())
        {
            return !((BoolValue)second).ayra() ? 1 : 0;
        }
        return ((BoolValue)second).ayra() ? -1 : 0;
    }

    public bool CoerceFrom(bool value)
    {
        // abmq receives the sign of the input compared with this matcher's value, with false <
        // true. A true matcher with a false input gives -1, a false matcher with a true input
        // gives 1, and equal values give 0.
        if (IsTrueFlag())
        {
            if (value)
            {
                return abmq(0);
            }
            return abmq(-1);
        }
        if (value)
        {
            return abmq(1);
        }
        return abmq(0);
    }
}
