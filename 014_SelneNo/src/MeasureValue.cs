/// <summary>
/// A float amount paired with a short unit code under the fixed value code 18, and Display cannot
/// be set. Display and GetValue share one unit convention: Display picks a text suffix at index
/// unit minus 28, and GetValue converts only between units 28 and 30 through DpiConverter. Two
/// values are equal when their code, amount and unit all match.
/// </summary>
internal sealed class MeasureValue : ColorData
{
    protected static readonly string[] unitSuffixes = new string[]
    {
        StringTable.GetString(1522926052),
        StringTable.GetString(1522926062),
        StringTable.GetString(1522926035)
    };

    private float amount;
    private short unit;

    public MeasureValue(float amount, short unit)
        : base(18)
    {
        this.amount = amount;
        this.unit = unit;
    }

    public override string Display
    {
        // Units 28, 29 and 30 select suffixes 0, 1 and 2; any other unit falls outside the
        // three-entry array.
        get { return amount.ToString(StyleResolver.FormatProvider) + unitSuffixes[unit - 28]; }
        set { throw new StatusException((ushort)15); }
    }

    public override float GetValue(short targetUnit)
    {
        if (targetUnit == unit)
        {
            return amount;
        }

        // Only 28 to 30 and 30 to 28 convert; every other pair, including any pair that involves
        // 29, reaches the StatusException below.
        if (unit == 28)
        {
            if (targetUnit == 30)
            {
                return DpiConverter.PixelsToInches(amount);
            }
        }
        else if (unit == 30 && targetUnit == 28)
        {
            return DpiConverter.InchesToPixels(amount);
        }

        throw new StatusException((ushort)15);
    }

    protected override bool ValueEquals(ValueCodeBase other)
    {
        MeasureValue measure = other as MeasureValue;
        if (measure == null)
        {
            return false;
        }

        if (ReferenceEquals(this, measure))
        {
            return true;
        }

        // Equality compares the code, the amount and the unit.
        return GetCode().Equals(measure.GetCode()) && amount.Equals(measure.amount) && unit == measure.unit;
    }
}
