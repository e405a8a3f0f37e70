/*
 * Complex3 is a value type for complex numbers held as two doubles. Its arithmetic comes in two
 * forms: methods that return a new value, and ref overloads that overwrite the fields of a
 * caller's result in place. Every operator routes into one of the returning methods, so changing a
 * formula in Add, Subtract, Multiply, Divide or Negate changes the matching operator too. Sqrt,
 * Log, Exp, Sin, Cos and Tan compute elementary functions from the two components, most with a
 * shortcut for some real-axis inputs. Equality is exact, AlmostEquals compares within a tolerance,
 * and Parse reads text through a regular expression.
 */
using System;
using System.Text.RegularExpressions;

internal struct Complex3
{
    /// <summary>
    /// Both sizes are set once in the static constructor: ComponentSize to 8, and ComplexSize
    /// derived from it as 8 * 2 = 16.
    /// </summary>
    public static readonly int ComponentSize;

    public static readonly int ComplexSize;

    public double Real;

    public double Imaginary;

    /// <summary>
    /// These constants are built in the static constructor. Sqrt, Log, Exp and the trig methods
    /// start from Zero, so any component they do not assign stays 0.
    /// </summary>
    public static readonly Complex3 Zero;

    public static readonly Complex3 One;

    public static readonly Complex3 ImaginaryOne;

    public Complex3(double real, double imaginary)
    {
        Real = real;
        Imaginary = imaginary;
    }

    /// <summary>
    /// Copy constructor; Clone uses it to produce a value with the same two components.
    /// </summary>
    public Complex3(Complex3 other)
    {
        Real = other.Real;
        Imaginary = other.Imaginary;
    }

    static Complex3()
    {
        ComponentSize = 8;
        ComplexSize = ComponentSize * 2;
        Zero = new Complex3(0.0, 0.0);
        One = new Complex3(1.0, 0.0);
        ImaginaryOne = new Complex3(0.0, 1.0);
    }

    public double Magnitude()
    {
        return Math.Sqrt(Real * Real + Imaginary * Imaginary);
    }

    /// <summary>
    /// Angle of the value from Math.Atan2(Imaginary, Real), in radians between -π and π; for
    /// example 0+1i gives π/2.
    /// </summary>
    public double Phase()
    {
        return Math.Atan2(Imaginary, Real);
    }

    /// <summary>
    /// Magnitude squared without the square root; for example 3+4i gives 25 where Magnitude gives
    /// 5.
    /// </summary>
    public double SquaredMagnitude()
    {
        return Real * Real + Imaginary * Imaginary;
    }

    /// <summary>
    /// Componentwise sum. The double overload below adds only to the real part, so (1+2i) + 3 gives
    /// 4+2i.
    /// </summary>
    public static Complex3 Add(Complex3 left, Complex3 right)
    {
        return new Complex3(left.Real + right.Real, left.Imaginary + right.Imaginary);
    }

    public static Complex3 Add(Complex3 left, double right)
    {
        return new Complex3(left.Real + right, left.Imaginary);
    }

    /// <summary>
    /// The ref overloads write both fields of result and return nothing. The double-operand
    /// versions copy left.Imaginary into result unchanged.
    /// </summary>
    public static void Add(Complex3 left, Complex3 right, ref Complex3 result)
    {
        result.Real = left.Real + right.Real;
        result.Imaginary = left.Imaginary + right.Imaginary;
    }

    public static void Add(Complex3 left, double right, ref Complex3 result)
    {
        result.Real = left.Real + right;
        result.Imaginary = left.Imaginary;
    }

    public static Complex3 Subtract(Complex3 left, Complex3 right)
    {
        return new Complex3(left.Real - right.Real, left.Imaginary - right.Imaginary);
    }

    public static Complex3 Subtract(Complex3 left, double right)
    {
        return new Complex3(left.Real - right, left.Imaginary);
    }

    /// <summary>
    /// Order matters here: a real left minus a complex right negates the imaginary part, so 5 -
    /// (1+2i) gives 4-2i. For this reason operator -(double, Complex3) calls this overload instead
    /// of swapping operands as operator + does.
    /// </summary>
    public static Complex3 Subtract(double left, Complex3 right)
    {
        return new Complex3(left - right.Real, -right.Imaginary);
    }

    public static void Subtract(Complex3 left, Complex3 right, ref Complex3 result)
    {
        result.Real = left.Real - right.Real;
        result.Imaginary = left.Imaginary - right.Imaginary;
    }

    public static void Subtract(Complex3 left, double right, ref Complex3 result)
    {
        result.Real = left.Real - right;
        result.Imaginary = left.Imaginary;
    }

    public static void Subtract(double left, Complex3 right, ref Complex3 result)
    {
        result.Real = left - right.Real;
        result.Imaginary = -right.Imaginary;
    }

    /// <summary>
    /// Uses (a+bi)(c+di) = (ac-bd) + (ad+bc)i. For example (1+2i)(3+4i) gives 3-8 = -5 real and 4+6
    /// = 10 imaginary.
    /// </summary>
    public static Complex3 Multiply(Complex3 left, Complex3 right)
    {
        double leftReal = left.Real;
        double leftImaginary = left.Imaginary;
        double rightReal = right.Real;
        double rightImaginary = right.Imaginary;
        return new Complex3(leftReal * rightReal - leftImaginary * rightImaginary, leftReal * rightImaginary + leftImaginary * rightReal);
    }

    public static Complex3 Multiply(Complex3 left, double right)
    {
        return new Complex3(left.Real * right, left.Imaginary * right);
    }

    public static void Multiply(Complex3 left, Complex3 right, ref Complex3 result)
    {
        double leftReal = left.Real;
        double leftImaginary = left.Imaginary;
        double rightReal = right.Real;
        double rightImaginary = right.Imaginary;
        result.Real = leftReal * rightReal - leftImaginary * rightImaginary;
        result.Imaginary = leftReal * rightImaginary + leftImaginary * rightReal;
    }

    public static void Multiply(Complex3 left, double right, ref Complex3 result)
    {
        result.Real = left.Real * right;
        result.Imaginary = left.Imaginary * right;
    }

    /// <summary>
    /// Multiplies left by the conjugate of right and scales by 1/|right|², computing the reciprocal
    /// once. For example (1+2i)/(3+4i) has denominator 25, real part (3+8)/25 = 0.44 and imaginary
    /// part (6-4)/25 = 0.08.
    /// </summary>
    public static Complex3 Divide(Complex3 left, Complex3 right)
    {
        double leftReal = left.Real;
        double leftImaginary = left.Imaginary;
        double rightReal = right.Real;
        double rightImaginary = right.Imaginary;
        double denominator = rightReal * rightReal + rightImaginary * rightImaginary;
        // Only an exactly zero denominator throws, as for 0+0i or for components so small that
        // their squares underflow to 0.
        if (denominator == 0.0)
        {
            throw new DivideByZeroException(ResourceStrings2.GetString(-923425578));
        }
        double factor = 1.0 / denominator;
        return new Complex3((leftReal * rightReal + leftImaginary * rightImaginary) * factor, (leftImaginary * rightReal - leftReal * rightImaginary) * factor);
    }

    public static Complex3 Divide(Complex3 left, double right)
    {
        // Checked explicitly because dividing a double by 0.0 would otherwise give infinity or NaN
        // rather than throw.
        if (right == 0.0)
        {
            throw new DivideByZeroException(ResourceStrings2.GetString(-923425578));
        }
        return new Complex3(left.Real / right, left.Imaginary / right);
    }

    /// <summary>
    /// Promotes left to left+0i and runs the full complex division, so a zero right throws the same
    /// exception. For example 1/(0+1i) gives 0-1i.
    /// </summary>
    public static Complex3 Divide(double left, Complex3 right)
    {
        return Divide(new Complex3(left, 0.0), right);
    }

    public static void Divide(Complex3 left, Complex3 right, ref Complex3 result)
    {
        double leftReal = left.Real;
        double leftImaginary = left.Imaginary;
        double rightReal = right.Real;
        double rightImaginary = right.Imaginary;
        double denominator = rightReal * rightReal + rightImaginary * rightImaginary;
        if (denominator == 0.0)
        {
            throw new DivideByZeroException(ResourceStrings2.GetString(-923425578));
        }
        double factor = 1.0 / denominator;
        result.Real = (leftReal * rightReal + leftImaginary * rightImaginary) * factor;
        result.Imaginary = (leftImaginary * rightReal - leftReal * rightImaginary) * factor;
    }

    public static void Divide(Complex3 left, double right, ref Complex3 result)
    {
        if (right == 0.0)
        {
            throw new DivideByZeroException(ResourceStrings2.GetString(-923425578));
        }
        result.Real = left.Real / right;
        result.Imaginary = left.Imaginary / right;
    }

    public static void Divide(double left, Complex3 right, ref Complex3 result)
    {
        Divide(new Complex3(left, 0.0), right, ref result);
    }

    public static Complex3 Negate(Complex3 value)
    {
        return new Complex3(-value.Real, -value.Imaginary);
    }

    /// <summary>
    /// Uses one fixed default tolerance for both components.
    /// </summary>
    public static bool AlmostEquals(Complex3 left, Complex3 right)
    {
        return AlmostEquals(left, right, 8.881784197001252E-16);
    }

    /// <summary>
    /// Each component is checked on its own against an inclusive bound, not the distance between
    /// the two points. With tolerance 0.1, 1+1i and 1.05+0.95i match. The negated test returns
    /// false when either difference is NaN.
    /// </summary>
    public static bool AlmostEquals(Complex3 left, Complex3 right, double tolerance)
    {
        if (!(Math.Abs(left.Real - right.Real) <= tolerance))
        {
            return false;
        }
        return Math.Abs(left.Imaginary - right.Imaginary) <= tolerance;
    }

    /// <summary>
    /// The pattern, the error message and the two substitution patterns all come from
    /// ResourceStrings2. match.Result expands each substitution against the match to yield the real
    /// and imaginary text, which double.Parse converts using the current culture.
    /// </summary>
    public static Complex3 Parse(string text)
    {
        Match match = new Regex(ResourceStrings2.GetString(-923425624), RegexOptions.None).Match(text);
        // Text the pattern does not match raises FormatException, the one exception TryParse turns
        // into false.
        if (!match.Success)
        {
            throw new FormatException(ResourceStrings2.GetString(-923425647));
        }
        return new Complex3(double.Parse(match.Result(ResourceStrings2.GetString(-923425757))), double.Parse(match.Result(ResourceStrings2.GetString(-923425739))));
    }

    /// <summary>
    /// Only FormatException is caught, including one thrown by double.Parse. Others, such as
    /// ArgumentNullException from Regex.Match on null text, still propagate. On failure result is
    /// default, 0+0i.
    /// </summary>
    public static bool TryParse(string text, out Complex3 result)
    {
        try
        {
            result = Parse(text);
            return true;
        }
        catch (FormatException)
        {
            result = default(Complex3);
            return false;
        }
    }

    /// <summary>
    /// Principal square root. For x+yi with magnitude r, the real part is sqrt((r+x)/2) and the
    /// imaginary part is sqrt((r-x)/2) with the sign of y. For example 3+4i has r = 5, giving 2+1i,
    /// and 3-4i gives 2-1i.
    /// </summary>
    public static Complex3 Sqrt(Complex3 value)
    {
        Complex3 result = Zero;
        // A zero input skips every branch and returns Zero.
        if (value.Real != 0.0 || value.Imaginary != 0.0)
        {
            // Real-axis inputs take square roots directly: 9 gives 3, and -4 gives 0+2i with a
            // positive imaginary part.
            if (value.Imaginary == 0.0)
            {
                if (value.Real > 0.0)
                {
                    result.Real = Math.Sqrt(value.Real);
                }
                else
                {
                    result.Imaginary = Math.Sqrt(-value.Real);
                }
                return result;
            }
            double magnitude = value.Magnitude();
            result.Real = Math.Sqrt(0.5 * (magnitude + value.Real));
            result.Imaginary = Math.Sqrt(0.5 * (magnitude - value.Real));
            if (value.Imaginary < 0.0)
            {
                result.Imaginary = -result.Imaginary;
            }
        }
        return result;
    }

    /// <summary>
    /// Natural log, with real part ln|z| and imaginary part the angle. Positive reals use Math.Log
    /// alone, and values with a zero real part get ±π/2 directly, so 0+2i gives ln 2 + (π/2)i.
    /// Everything else, negative reals included, uses Magnitude and Atan2, so -1 gives 0 + πi.
    /// </summary>
    public static Complex3 Log(Complex3 value)
    {
        Complex3 result = Zero;
        if (value.Real > 0.0 && value.Imaginary == 0.0)
        {
            result.Real = Math.Log(value.Real);
            result.Imaginary = 0.0;
            return result;
        }
        if (value.Real == 0.0)
        {
            if (value.Imaginary > 0.0)
            {
                result.Real = Math.Log(value.Imaginary);
                result.Imaginary = Math.PI / 2.0;
                return result;
            }
            result.Real = Math.Log(-value.Imaginary);
            result.Imaginary = -Math.PI / 2.0;
            return result;
        }
        result.Real = Math.Log(value.Magnitude());
        result.Imaginary = Math.Atan2(value.Imaginary, value.Real);
        return result;
    }

    /// <summary>
    /// Uses e^(x+yi) = e^x(cos y + i sin y). For example 0+πi gives about -1, with an imaginary
    /// part near 0 from the rounding of sin π.
    /// </summary>
    public static Complex3 Exp(Complex3 value)
    {
        Complex3 result = Zero;
        double scale = Math.Exp(value.Real);
        result.Real = scale * Math.Cos(value.Imaginary);
        result.Imaginary = scale * Math.Sin(value.Imaginary);
        return result;
    }

    /// <summary>
    /// Uses sin(x+yi) = sin x cosh y + i cos x sinh y. When y is 0, the shortcut returns plain
    /// Math.Sin with a zero imaginary part.
    /// </summary>
    public static Complex3 Sin(Complex3 value)
    {
        Complex3 result = Zero;
        if (value.Imaginary == 0.0)
        {
            result.Real = Math.Sin(value.Real);
            result.Imaginary = 0.0;
            return result;
        }
        result.Real = Math.Sin(value.Real) * Math.Cosh(value.Imaginary);
        result.Imaginary = Math.Cos(value.Real) * Math.Sinh(value.Imaginary);
        return result;
    }

    /// <summary>
    /// Uses cos(x+yi) = cos x cosh y - i sin x sinh y, with the same real-axis shortcut as Sin.
    /// </summary>
    public static Complex3 Cos(Complex3 value)
    {
        Complex3 result = Zero;
        if (value.Imaginary == 0.0)
        {
            result.Real = Math.Cos(value.Real);
            result.Imaginary = 0.0;
            return result;
        }
        result.Real = Math.Cos(value.Real) * Math.Cosh(value.Imaginary);
        result.Imaginary = -Math.Sin(value.Real) * Math.Sinh(value.Imaginary);
        return result;
    }

    /// <summary>
    /// Uses the double-angle form tan(x+yi) = (sin 2x + i sinh 2y) / (cos 2x + cosh 2y), with one
    /// shared denominator. For example 0+1i gives a denominator of 1 + cosh 2 ≈ 4.762 and an
    /// imaginary part of sinh 2 / 4.762 ≈ 0.7616.
    /// </summary>
    public static Complex3 Tan(Complex3 value)
    {
        Complex3 result = Zero;
        if (value.Imaginary == 0.0)
        {
            result.Real = Math.Tan(value.Real);
            result.Imaginary = 0.0;
            return result;
        }
        double doubleReal = 2.0 * value.Real;
        double doubleImaginary = 2.0 * value.Imaginary;
        double denominator = Math.Cos(doubleReal) + Math.Cosh(doubleImaginary);
        result.Real = Math.Sin(doubleReal) / denominator;
        result.Imaginary = Math.Sinh(doubleImaginary) / denominator;
        return result;
    }

    /// <summary>
    /// Combines the two component hashes with XOR, over the same two fields that Equals compares.
    /// </summary>
    public override int GetHashCode()
    {
        return Real.GetHashCode() ^ Imaginary.GetHashCode();
    }

    /// <summary>
    /// A boxed Complex3 is compared exactly through ==; null or any other type gives false.
    /// </summary>
    public override bool Equals(object obj)
    {
        if (!(obj is Complex3))
        {
            return false;
        }
        return this == (Complex3)obj;
    }

    /// <summary>
    /// The format string comes from ResourceStrings2, with Real and Imaginary as arguments 0 and 1.
    /// </summary>
    public override string ToString()
    {
        return string.Format(ResourceStrings2.GetString(-923425790), Real, Imaginary);
    }

    /// <summary>
    /// Exact comparison of both doubles with no tolerance, so results that differ only by rounding
    /// are unequal here; AlmostEquals handles those.
    /// </summary>
    public static bool operator ==(Complex3 left, Complex3 right)
    {
        if (left.Real != right.Real)
        {
            return false;
        }
        return left.Imaginary == right.Imaginary;
    }

    public static bool operator !=(Complex3 left, Complex3 right)
    {
        return !(left == right);
    }

    public static Complex3 operator -(Complex3 value)
    {
        return Negate(value);
    }

    public static Complex3 operator +(Complex3 left, Complex3 right)
    {
        return Add(left, right);
    }

    public static Complex3 operator +(Complex3 left, double right)
    {
        return Add(left, right);
    }

    /// <summary>
    /// Addition commutes, so the real operand is moved to the right to reuse Add(Complex3, double).
    /// </summary>
    public static Complex3 operator +(double left, Complex3 right)
    {
        return Add(right, left);
    }

    public static Complex3 operator -(Complex3 left, Complex3 right)
    {
        return Subtract(left, right);
    }

    public static Complex3 operator -(Complex3 left, double right)
    {
        return Subtract(left, right);
    }

    public static Complex3 operator -(double left, Complex3 right)
    {
        return Subtract(left, right);
    }

    public static Complex3 operator *(Complex3 left, Complex3 right)
    {
        return Multiply(left, right);
    }

    /// <summary>
    /// Scaling commutes, so the operands are swapped to reuse Multiply(Complex3, double).
    /// </summary>
    public static Complex3 operator *(double left, Complex3 right)
    {
        return Multiply(right, left);
    }

    public static Complex3 operator *(Complex3 left, double right)
    {
        return Multiply(left, right);
    }

    public static Complex3 operator /(Complex3 left, Complex3 right)
    {
        return Divide(left, right);
    }

    public static Complex3 operator /(Complex3 left, double right)
    {
        return Divide(left, right);
    }

    /// <summary>
    /// Goes through the promoting Divide overload, so a zero divisor throws just as in the complex
    /// case.
    /// </summary>
    public static Complex3 operator /(double left, Complex3 right)
    {
        return Divide(left, right);
    }

    /// <summary>
    /// Conversions from real values are explicit and need a cast. The float is widened to double
    /// and the imaginary part is 0.
    /// </summary>
    public static explicit operator Complex3(float value)
    {
        return new Complex3((double)value, 0.0);
    }

    public static explicit operator Complex3(double value)
    {
        return new Complex3(value, 0.0);
    }

    public Complex3 Clone()
    {
        return new Complex3(this);
    }
}
