/*
 * Represents a number as a BigNumber2 paired with a non-negative precision, and builds every
 * result as a new instance. Create and the value-taking operations apply anwk(precision) to plain
 * BigNumber2 inputs before combining them. Add, Multiply, Divide and Compare require both operands
 * to have the same precision. ToDigits applies anwl(precision) to get the whole part, and ToString
 * prints the remainder as precision base-2 digits after a point.
 */
using System;
using System.Text;

internal sealed class PAdicNumber
{
    private readonly BigNumber2 value;
    private readonly int precision;

    public PAdicNumber(BigNumber2 value, int precision)
    {
        if (precision < 0)
        {
            throw new ArgumentException(StringPool.Lookup(-188356428));
        }
        this.value = value;
        this.precision = precision;
    }

    /// <summary>
    /// Create applies anwk(precision) to its input first, while the constructor stores the value
    /// unchanged.
    /// </summary>
    public static PAdicNumber Create(BigNumber2 value, int precision)
    {
        return new PAdicNumber(value.anwk(precision), precision);
    }

    private void CheckPrecision(PAdicNumber other)
    {
        if (precision != other.precision)
        {
            throw new ArgumentException(StringPool.Lookup(-188356460));
        }
    }

    public PAdicNumber WithPrecision(int newPrecision)
    {
        if (newPrecision < 0)
        {
            throw new ArgumentException(StringPool.Lookup(-188356428));
        }
        // When the precision already matches, the same instance is returned. Otherwise anwk gets
        // the difference, which is negative when precision shrinks.
        if (newPrecision == precision)
        {
            return this;
        }
        return new PAdicNumber(value.anwk(newPrecision - precision), newPrecision);
    }

    public PAdicNumber Add(PAdicNumber other)
    {
        CheckPrecision(other);
        return new PAdicNumber(value.anvv(other.value), precision);
    }

    /// <summary>
    /// Combines with anvv, the same operation Add uses, after applying anwk(precision) to the plain
    /// value.
    /// </summary>
    public PAdicNumber ScaleByValue(BigNumber2 other)
    {
        return new PAdicNumber(value.anvv(other.anwk(precision)), precision);
    }

    public PAdicNumber Negate()
    {
        return new PAdicNumber(value.anwd(), precision);
    }

    public PAdicNumber Subtract(PAdicNumber other)
    {
        return Add(other.Negate());
    }

    public PAdicNumber SubtractValue(BigNumber2 other)
    {
        return new PAdicNumber(value.anwn(other.anwk(precision)), precision);
    }

    public PAdicNumber Multiply(PAdicNumber other)
    {
        CheckPrecision(other);
        // The result's precision is the sum of the two precisions, so multiplying two precision-8
        // numbers gives precision 16.
        return new PAdicNumber(value.anwk(other.value), precision + precision);
    }

    public PAdicNumber MultiplyByValue(BigNumber2 other)
    {
        return new PAdicNumber(value.anwk(other), precision);
    }

    public PAdicNumber Divide(PAdicNumber other)
    {
        CheckPrecision(other);
        // The left value gets anwk(precision) before anwd with the divisor, so the quotient keeps
        // the shared precision.
        return new PAdicNumber(value.anwk(precision).anwd(other.value), precision);
    }

    public PAdicNumber DivideByValue(BigNumber2 other)
    {
        return new PAdicNumber(value.anwd(other), precision);
    }

    public PAdicNumber ShiftBy(int count)
    {
        return new PAdicNumber(value.anwk(count), precision);
    }

    public int Compare(PAdicNumber other)
    {
        CheckPrecision(other);
        return value.anwc(other.value);
    }

    public int CompareValue(BigNumber2 other)
    {
        return value.anwc(other.anwk(precision));
    }

    public BigNumber2 ToDigits()
    {
        return value.anwl(precision);
    }

    public BigNumber2 Reciprocal()
    {
        PAdicNumber half = new PAdicNumber(BigNumber2.anva, 1);
        // Adds anva, taken at precision 1 and rescaled to this precision, then returns ToDigits of
        // the sum.
        return Add(half.WithPrecision(precision)).ToDigits();
    }

    public int ToInt32()
    {
        return ToDigits().anwg();
    }

    public long ToInt64()
    {
        return ToDigits().anwj();
    }

    public int GetPrecision()
    {
        return precision;
    }

    public override string ToString()
    {
        if (precision == 0)
        {
            return value.ToString();
        }

        BigNumber2 whole = ToDigits();
        BigNumber2 fraction = value.anwn(whole.anwk(precision));
        // For negative values the fraction is replaced by anva.anwk(precision) minus the fraction.
        // When whole.anwl() is -1 and the fraction is non-zero, anva is also added to the whole
        // part.
        if (value.anwl() < 0)
        {
            fraction = BigNumber2.anva.anwk(precision).anwn(fraction);
        }
        if (whole.anwl() == -1 && !fraction.Equals(BigNumber2.anuz))
        {
            whole = whole.anvv(BigNumber2.anva);
        }

        string wholeText = whole.ToString();
        char[] digits = new char[precision];
        string fractionText = fraction.anwo(2);
        int length = fractionText.Length;
        // The base-2 fraction text is left-padded with zeros to exactly precision characters; with
        // precision 4, "101" becomes "0101".
        int padding = precision - length;
        for (int i = 0; i < padding; i++)
        {
            digits[i] = '0';
        }
        for (int j = 0; j < length; j++)
        {
            digits[padding + j] = fractionText[j];
        }

        StringBuilder builder = new StringBuilder(wholeText);
        builder.Append('.');
        builder.Append(new string(digits));
        return builder.ToString();
    }

    public override bool Equals(object obj)
    {
        if (ReferenceEquals(this, obj))
        {
            return true;
        }
        PAdicNumber other = obj as PAdicNumber;
        if (other == null)
        {
            return false;
        }
        // Equality needs both the value and the precision to match, so the same value at two
        // precisions compares unequal. The hash code mixes in precision to stay consistent with
        // this.
        return value.Equals(other.value) && precision == other.precision;
    }

    public override int GetHashCode()
    {
        return value.GetHashCode() ^ precision;
    }
}
