/*
 * Formats numbers in scientific notation as a mantissa, an 'E', an optional sign and an exponent.
 * The constructor takes the mantissa formatter's scaler and derives the exponent step and a
 * rounding limit from its digit counts. WriteScaled splits a value into mantissa and exponent
 * using that step, and WriteParts runs the mantissa and exponent formatters one after the other on
 * the same MarkedText before joining their characters and marks.
 */
using System;

internal sealed class ScientificFormatter : PatternNumberFormatter
{
    private readonly int exponentStep;
    private readonly bool showPlusSign;
    private readonly double roundUpLimit;
    private readonly PatternNumberFormatter zeroMantissaFormatter;
    private readonly PatternNumberFormatter mantissaFormatter;
    private readonly PatternNumberFormatter exponentFormatter;

    internal ScientificFormatter(FormatContext context, bool plusSign, PatternNumberFormatter mantissa, PatternNumberFormatter exponent, PatternNumberFormatter zeroMantissa) : base(context)
    {
        showPlusSign = plusSign;
        Scaler = mantissa.GetScaler();
        zeroMantissaFormatter = zeroMantissa ?? mantissa;
        mantissaFormatter = mantissa;
        exponentFormatter = exponent;
        // Number of integer digits in the mantissa pattern (total minus fraction digits); the
        // exponent is kept a multiple of this when it exceeds 1.
        exponentStep = Scaler.GetTotalDigits() - Scaler.GetFractionDigits();
        if (exponentStep > 0)
        {
            // A mantissa at or above this limit would round up to the next power. For example, a
            // step of 1 with 2 fraction digits gives 10 - 0.005 = 9.995.
            roundUpLimit = Math.Pow(10.0, exponentStep) - Math.Pow(10.0, -Scaler.GetFractionDigits()) * 0.5;
        }
        else
        {
            // With no integer digits the mantissa lies below 1, so the limit is just under 1. For
            // example, 2 fraction digits give 0.995.
            roundUpLimit = 1.0 - Math.Pow(10.0, -Scaler.GetFractionDigits()) * 0.5;
        }
    }

    /// <summary>
    /// Rounds to the mantissa's precision by normalising to one leading digit, rounding, then
    /// rescaling. For example, with 2 fraction digits, 1234.5 becomes 1.2345, rounds to 1.23 and
    /// returns 1230. Values for which NumericText.IsNormalDouble is true return 0.
    /// </summary>
    protected override double ApplyScale(double a)
    {
        if (NumericText.IsNormalDouble(a))
        {
            return 0.0;
        }
        bool flag = false;
        if (a < 0.0)
        {
            flag = true;
            a = -a;
        }
        int num = (int)Math.Floor(Math.Log10(a));
        double num2 = Math.Pow(10.0, num);
        a /= num2;
        // Small nudge added before rounding so that values sitting just under a rounding boundary
        // round up.
        a += 5E-15;
        a = MathUtil.Round(a, Scaler.GetFractionDigits());
        a *= num2;
        if (flag)
        {
            return -a;
        }
        return a;
    }

    internal override void WriteScaled(RenderContext3 a, double b, MarkedText e)
    {
        // Values for which NumericText.IsNormalDouble is true are written as mantissa 0 with
        // exponent 0, using the zero-mantissa formatter.
        if (NumericText.IsNormalDouble(b))
        {
            WriteParts(a, 0.0, 0, e, zeroMantissaFormatter, exponentFormatter);
            return;
        }
        double num = b;
        if (num < 0.0)
        {
            num = -num;
        }
        int num2 = (int)Math.Floor(Math.Log10(num));
        // One integer digit. For example, -0.0456 has floor(log10) of -2, becomes 4.56, and is
        // written as -4.56 with exponent -2.
        if (exponentStep == 1)
        {
            if (num2 != 0)
            {
                num /= Math.Pow(10.0, num2);
            }
            if (num >= roundUpLimit)
            {
                num /= 10.0;
                num2++;
            }
            if (b < 0.0)
            {
                num = -num;
            }
            WriteParts(a, num, num2, e, mantissaFormatter, exponentFormatter);
            return;
        }
        if (exponentStep == 0)
        {
            // No integer digits, so the mantissa is 0.x. For example, 456 has floor(log10) of 2,
            // which gives exponent 3 and mantissa 0.456.
            if (num2 == -1)
            {
                num2 = 0;
            }
            else
            {
                num2++;
                num /= Math.Pow(10.0, num2);
            }
            if (num >= roundUpLimit)
            {
                num2++;
                num /= 10.0;
            }
            WriteParts(a, (b < 0.0) ? (-num) : num, num2, e, mantissaFormatter, exponentFormatter);
            return;
        }
        // Rounds the exponent down to a multiple of the step. For example, with step 3, -4 becomes
        // -6 and 5 becomes 3.
        if (num2 < 0)
        {
            int num3 = -num2 % exponentStep;
            if (num3 != 0)
            {
                num2 -= exponentStep - num3;
            }
        }
        else
        {
            num2 -= num2 % exponentStep;
        }
        num /= Math.Pow(10.0, num2);
        if (num >= roundUpLimit)
        {
            num2 += exponentStep;
            // Dividing b itself keeps its sign, so no negation follows here.
            num = b / Math.Pow(10.0, num2);
        }
        else if (b < 0.0)
        {
            num = -num;
        }
        WriteParts(a, num, num2, e, mantissaFormatter, exponentFormatter);
    }

    private void WriteParts(RenderContext3 a, double b, int e, MarkedText g, PatternNumberFormatter r, PatternNumberFormatter t)
    {
        r.WriteScaled(a, b, g);
        char[] array3 = g.GetChars();
        int[] array = g.GetMarks();
        g.ResetMarks();
        t.WriteScaled(a, (double)Math.Abs(e), g);
        // Offset of the exponent digits: the mantissa length, plus one for 'E', plus one if a sign
        // is written. For example, mantissa "1.23" with exponent -5 and digits "05" gives 6 and
        // "1.23E-05".
        int num = array3.Length + ((showPlusSign || e < 0) ? 2 : 1);
        int[] array5 = g.GetMarks();
        if (array5 != null)
        {
            // Exponent marks are shifted by the offset so they line up with the joined text, then
            // placed after the mantissa marks.
            g.ShiftMarks(num);
            if (array != null)
            {
                int[] array6 = new int[array.Length + array5.Length];
                Array.Copy(array, 0, array6, 0, array.Length);
                Array.Copy(array5, 0, array6, array.Length, array5.Length);
                g.SetMarks(array6);
            }
        }
        else if (array != null)
        {
            g.SetMarks(array);
        }
        char[] array7 = g.GetChars();
        char[] array8 = new char[num + array7.Length];
        Array.Copy(array3, 0, array8, 0, array3.Length);
        array8[array3.Length] = 'E';
        if (e < 0)
        {
            array8[num - 1] = '-';
        }
        else if (showPlusSign)
        {
            array8[num - 1] = '+';
        }
        Array.Copy(array7, 0, array8, num, array7.Length);
        g.SetChars(FormatKind.Scientific, array8);
    }

    /// <summary>
    /// Accepts a condition only if all three part formatters accept it.
    /// </summary>
    public override bool CanFormat(Condition a)
    {
        if (!zeroMantissaFormatter.CanFormat(a))
        {
            return false;
        }
        if (!mantissaFormatter.CanFormat(a))
        {
            return false;
        }
        return exponentFormatter.CanFormat(a);
    }

    [System.Runtime.CompilerServices.SpecialName]
    public override FormatKind GetCategory()
    {
        return FormatKind.Scientific;
    }

    [System.Runtime.CompilerServices.SpecialName]
    public override ValueType GetAlignment()
    {
        return ValueType.Unchanged;
    }
}
