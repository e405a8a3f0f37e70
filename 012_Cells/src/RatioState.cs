/// <summary>
/// Keeps a running least common multiple of the integer parts of the values fed to it, starting
/// from 1. A value that truncates to 0, or a call to Finish or FinishWith, sets the multiple to 0.
/// After that every further value returns BoolValue.Terminal and IsExhausted is true. Values of 1
/// leave the multiple as it is, and Current reports it as a number.
/// </summary>
internal sealed class RatioState : Accumulator
{
    private int multiple = 1;

    public RatioState() : base(false, true, false)
    {
    }

    /// <summary>
    /// Both arguments are ignored; the multiple simply goes back to 1.
    /// </summary>
    public override void Reset(int first, int second)
    {
        multiple = 1;
    }

    protected override bool IsRepeatable
    {
        get
        {
            return true;
        }
    }

    protected override bool IsOptional()
    {
        return false;
    }

    protected override bool IsExhausted()
    {
        return multiple == 0;
    }

    protected override Cell2 Finish()
    {
        multiple = 0;
        return BoolValue.Terminal;
    }

    protected override Cell2 FinishWith(int count)
    {
        multiple = 0;
        return BoolValue.Terminal;
    }

    protected override Cell2 Multiply(double value, bool isReference)
    {
        if (multiple == 0)
        {
            return BoolValue.Terminal;
        }

        int number = (int)value;
        if (number == 0)
        {
            multiple = 0;
            return BoolValue.Terminal;
        }
        // A value of 1 leaves the LCM as it is.
        if (number == 1)
        {
            return null;
        }

        // The LCM is built from the GCD. With multiple 4 and value 6 the GCD is 2, giving 4 * (6 /
        // 2) = 12. With 3 and 9 the GCD equals the multiple, so the result is 9. With 12 and 4 the
        // GCD equals the value, so 12 stays.
        int divisor = StatisticsHelper.Gcd(multiple, number);
        if (divisor == multiple)
        {
            multiple = number;
        }
        else if (divisor != number)
        {
            multiple = multiple * (number / divisor);
        }
        return null;
    }

    protected override Cell2 MultiplyRepeated(double value, int count)
    {
        if (multiple == 0)
        {
            return BoolValue.Terminal;
        }

        int number = (int)value;
        if (number == 0)
        {
            multiple = 0;
            return BoolValue.Terminal;
        }
        if (number == 1)
        {
            return null;
        }

        // After the first step, repeating a value cannot change the LCM, because the result is
        // already a multiple of it. A count of 1 or less applies the value once.
        if (count > 1)
        {
            do
            {
                int divisor = StatisticsHelper.Gcd(multiple, number);
                if (divisor == multiple)
                {
                    multiple = number;
                }
                else if (divisor != number)
                {
                    multiple = multiple * (number / divisor);
                }
                count--;
            }
            while (count != 0);
        }
        else
        {
            int divisor = StatisticsHelper.Gcd(multiple, number);
            if (divisor == multiple)
            {
                multiple = number;
            }
            else if (divisor != number)
            {
                multiple = multiple * (number / divisor);
            }
        }
        return null;
    }

    public override Cell2 Current
    {
        get
        {
            return new NumberValue(multiple);
        }
    }
}
