/*
 * Maps scanlines onto bands that are each 2*c()+1 lines wide and wrap around in a cycle, and maps
 * band numbers back to scanlines. The constructor stores the line count, band count, period and
 * derived sizes through base-class setters, and the overrides read them back through d(), v() and
 * c(). GetSymbolicIndex rounds a scanline to its band and folds it into a signed range centred on
 * zero. Shift moves a scanline by a whole number of bands, wraps it by one full cycle when it
 * leaves range, and then passes it through GetLeftSequenceValue.
 */
using System;

internal sealed class CircularIndex : ColumnInfo
{
    /// <summary>
    /// Initializes a new instance of the <see cref="CircularIndex"/> class.
    /// </summary>
    /// <param name="totalLines">The total number of lines</param>
    /// <param name="period">The period</param>
    public CircularIndex(int totalLines, int period)
        : this(totalLines, period, 64)
    {
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="CircularIndex"/> class.
    /// </summary>
    /// <param name="totalLines">The total number of lines</param>
    /// <param name="period">The period</param>
    /// <param name="width">The width</param>
    public CircularIndex(int totalLines, int period, int width)
    {
        base.d(totalLines);
        // This is the band count. For example, 100 lines with period 2 gives (100+4)/5+1 = 21.
        base.v((totalLines + 2 * period) / (2 * period + 1) + 1);
        base.c(period);
        this.t(ColumnInfo.lgi(this.v()));
        this.n(ColumnInfo.lgi(totalLines));
        // The Max keeps the second term at least 8. For example, if lgi yields 5, B receives
        // 2*(5+8) = 26.
        this.B(2 * (this.n() + Math.Max(8, this.n())));
        this.b(width);
    }

    public override int GetSymbolicIndex(int scanline)
    {
        return ToSumbolic(GetInteger(scanline));
    }

    public override int Shift(int scanline, int index)
    {
        return Truncate(scanline + ToNumeric(index));
    }

    public override bool CheckGhost(int scanline, int referanceValue)
    {
        // The bound is inclusive, so values exactly c() apart still pass.
        return Math.Abs(scanline - referanceValue) <= c();
    }

    public override int GetLeftSequenceValue(int number)
    {
        // A value passes through unchanged when all its bits lie within d().
        if ((number & d()) == number)
        {
            return number;
        }

        // sign is all ones for non-negative input and zero for negative input. Out-of-mask
        // negatives therefore become 0 and out-of-mask positives become d().
        int sign = ~(number >> 31);
        return sign & d();
    }

    public override int ToSumbolic(int lineNumber)
    {
        if (lineNumber < 0)
        {
            lineNumber += v();
        }

        // This folds the value into the range centred on zero. With v() = 21, 15 becomes -6, and
        // -3 goes to 18 and back to -3.
        if (lineNumber >= (v() + 1) / 2)
        {
            lineNumber -= v();
        }

        return lineNumber;
    }

    private int GetInteger(int number)
    {
        if (number > 0)
        {
            // With c() = 2, scanlines 1 and 2 give band 0, scanlines 3 to 7 give band 1, and
            // scanline 8 gives band 2.
            return (number + c()) / (2 * c() + 1);
        }
        else
        {
            // Integer division truncates toward zero, which makes this branch mirror the positive
            // one. With c() = 2, scanline 0 gives 0, -2 gives 0 and -3 gives -1.
            return -(c() - number) / (2 * c() + 1);
        }
    }

    private int ToNumeric(int knum)
    {
        return knum * (2 * c() + 1);
    }

    private int Truncate(int scanline)
    {
        if (scanline < -c())
        {
            // A scanline more than c() below zero is moved up by one full cycle of v()*(2*c()+1)
            // lines.
            scanline += v() * (2 * c() + 1);
        }
        else if (scanline > d() + c())
        {
            scanline -= v() * (2 * c() + 1);
        }

        // After at most one wrap, the result is clamped by the mask rule.
        return GetLeftSequenceValue(scanline);
    }
}
