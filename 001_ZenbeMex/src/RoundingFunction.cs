/*
 * Rounds the first argument to a number of decimal places, taken as the floor of the second
 * argument, and passes both arguments, the result and the places used on to MeasureContext.Create.
 */
using System;

/// <summary>
/// Rounds a number to the given count of decimal places.
/// </summary>
/// <exclude />
internal sealed class RoundingFunction : BinaryOperatorBase2
{
    public RoundingFunction()
    {
    }

    protected override FieldResult RoundToDecimals(ArgumentList2 args)
    {
        double value = args[0].ToDouble();
        var places = (int)Math.Floor(args[1].ToDouble());
        double modval;
        if (places < 0)
        {
            // Negative places round to tens or hundreds: 1234.5 with places -2 gives pwr 100,
            // Math.Round(12.345) is 12 and the result is 1200. The places passed on are then reset
            // to 0.
            double pwr = Math.Pow(10.0, -places);
            places = 0;
            modval = Math.Round(value / pwr) * pwr;
        }
        else
        {
            // Math.Round rounds midpoints to even and throws ArgumentOutOfRangeException when
            // places is greater than 15.
            modval = Math.Round(value, places);
        }

        return MeasureContext.Create(args[0], args[1], modval, places);
    }

    [System.Runtime.CompilerServices.SpecialName]
    protected override int ArgumentCountMin()
    {
        return 2;
    }

    [System.Runtime.CompilerServices.SpecialName]
    protected override int ArgumentCountMax()
    {
        return 2;
    }

    protected override bool IsSupportedMode(ModeFlag2 t)
    {
        return t == ModeFlag2.Numeric;
    }
}
