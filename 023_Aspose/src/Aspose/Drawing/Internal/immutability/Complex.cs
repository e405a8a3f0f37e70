/*
 * A mutable double-precision complex number value type with get/set accessor pairs, operators and
 * static arithmetic and transcendental functions. Each operator forwards to a static method. Add,
 * Subtract, Multiply and Divide also have Into forms that write through a ref argument instead of
 * returning a new value. Every division variant throws DivideByZeroException on a zero divisor
 * rather than yielding infinities, and equality compares both parts exactly.
 */
using System;
using System.Linq;
using Aspose.Drawing.ImageOptions;
using Aspose.Drawing;
using System.Numerics;

namespace Aspose.Drawing.Internal.immutability
{
	internal struct Complex : System.IEquatable<Complex>
	{
		public static readonly int DoubleSize;
		public static readonly int ComplexSize;
		public static readonly Complex Zero;
		public static readonly Complex One;
		public static readonly Complex ImaginaryUnit;
		private double real;
		private double imaginary;
		/// <summary>
		/// DoubleSize is sizeof(double), 8, and ComplexSize is twice that, 16.
		/// </summary>
		static Complex()
		{
			DoubleSize = sizeof(double);
			ComplexSize = DoubleSize * 2;
			Zero = new Complex(0, 0);
			One = new Complex(1, 0);
			ImaginaryUnit = new Complex(0, 1);
		}
		public Complex(double real, double imaginary)
		{
			this.real = real;
			this.imaginary = imaginary;
		}
		public Complex(Complex other)
		{
			this.real = other.Real();
			this.imaginary = other.Imaginary();
		}
		public double Real()
		{
			return this.real;
		}
		/// <summary>
		/// Setters change the struct in place. Calling one on a copy, such as a method's return
		/// value or a readonly field, changes only that copy.
		/// </summary>
		public void Real(double value)
		{
			this.real = value;
		}
		public double Imaginary()
		{
			return this.imaginary;
		}
		public void Imaginary(double value)
		{
			this.imaginary = value;
		}
		public double Magnitude()
		{
			return System.Math.Sqrt(this.Real() * this.Real() + this.Imaginary() * this.Imaginary());
		}
		/// <summary>
		/// Atan2 gives an angle from −π to π: (0, 0) gives 0 and (−1, 0) gives π.
		/// </summary>
		public double Phase()
		{
			return System.Math.Atan2(this.Imaginary(), this.Real());
		}
		public double MagnitudeSquared()
		{
			return this.Real() * this.Real() + this.Imaginary() * this.Imaginary();
		}
		public static explicit operator Complex(double value)
		{
			return new Complex(value, 0);
		}
		public static explicit operator Complex(float value)
		{
			return new Complex(value, 0);
		}
		/// <summary>
		/// Compares both parts exactly: 0.0 and −0.0 match, and a NaN part never matches, not even
		/// itself.
		/// </summary>
		public static bool operator ==(Complex left, Complex right)
		{
			return left.Real() == right.Real() && left.Imaginary() == right.Imaginary();
		}
		public static bool operator !=(Complex left, Complex right)
		{
			return !(left == right);
		}
		public static Complex operator -(Complex value)
		{
			return Complex.Negate(value);
		}
		public static Complex operator +(Complex left, Complex right)
		{
			return Complex.Add(left, right);
		}
		public static Complex operator +(Complex left, double right)
		{
			return Complex.Add(left, right);
		}
		/// <summary>
		/// Addition commutes, so the double-first form swaps its arguments onto Add(Complex,
		/// double).
		/// </summary>
		public static Complex operator +(double left, Complex right)
		{
			return Complex.Add(right, left);
		}
		public static Complex operator -(Complex left, Complex right)
		{
			return Complex.Subtract(left, right);
		}
		public static Complex operator -(Complex left, double right)
		{
			return Complex.Subtract(left, right);
		}
		/// <summary>
		/// Subtraction does not commute, so this form goes to Subtract(double, Complex), which
		/// negates the imaginary part.
		/// </summary>
		public static Complex operator -(double left, Complex right)
		{
			return Complex.Subtract(left, right);
		}
		public static Complex operator *(Complex left, Complex right)
		{
			return Multiply(left, right);
		}
		public static Complex operator *(double left, Complex right)
		{
			return Multiply(right, left);
		}
		public static Complex operator *(Complex left, double right)
		{
			return Multiply(left, right);
		}
		public static Complex operator /(Complex left, Complex right)
		{
			return Divide(left, right);
		}
		public static Complex operator /(Complex left, double right)
		{
			return Divide(left, right);
		}
		public static Complex operator /(double left, Complex right)
		{
			return Complex.Divide(left, right);
		}
		public static Complex Add(Complex left, Complex right)
		{
			return new Complex(left.Real() + right.Real(), left.Imaginary() + right.Imaginary());
		}
		public static Complex Add(Complex left, double right)
		{
			return new Complex(left.Real() + right, left.Imaginary());
		}
		/// <summary>
		/// left and right arrive by value, so the same variable may be passed as an operand and as
		/// result.
		/// </summary>
		public static void AddInto(Complex left, Complex right, ref Complex result)
		{
			result.Real(left.Real() + right.Real());
			result.Imaginary(left.Imaginary() + right.Imaginary());
		}
		public static void AddInto(Complex left, double right, ref Complex result)
		{
			result.Real(left.Real() + right);
			result.Imaginary(left.Imaginary());
		}
		public static Complex Subtract(Complex left, Complex right)
		{
			return new Complex(left.Real() - right.Real(), left.Imaginary() - right.Imaginary());
		}
		public static Complex Subtract(Complex left, double right)
		{
			return new Complex(left.Real() - right, left.Imaginary());
		}
		/// <summary>
		/// Example: 5 − (2+3i) gives (3, −3).
		/// </summary>
		public static Complex Subtract(double left, Complex right)
		{
			return new Complex(left - right.Real(), -right.Imaginary());
		}
		public static void SubtractInto(Complex left, Complex right, ref Complex result)
		{
			result.Real(left.Real() - right.Real());
			result.Imaginary(left.Imaginary() - right.Imaginary());
		}
		public static void SubtractInto(Complex left, double right, ref Complex result)
		{
			result.Real(left.Real() - right);
			result.Imaginary(left.Imaginary());
		}
		public static void SubtractInto(double left, Complex right, ref Complex result)
		{
			result.Real(left - right.Real());
			result.Imaginary(-right.Imaginary());
		}
		/// <summary>
		/// Uses (a+bi)(c+di) = (ac−bd) + (ad+bc)i. For (1+2i)(3+4i), the real part is 3−8 = −5 and
		/// the imaginary part is 4+6 = 10.
		/// </summary>
		public static Complex Multiply(Complex left, Complex right)
		{
			var a = left.Real();
			var b = left.Imaginary();
			var c = right.Real();
			var d = right.Imaginary();
			return new Complex(a * c - b * d, a * d + b * c);
		}
		public static Complex Multiply(Complex left, double right)
		{
			return new Complex(left.Real() * right, left.Imaginary() * right);
		}
		public static void MultiplyInto(Complex left, Complex right, ref Complex result)
		{
			var a = left.Real();
			var b = left.Imaginary();
			var c = right.Real();
			var d = right.Imaginary();
			result.Real(a * c - b * d);
			result.Imaginary(a * d + b * c);
		}
		public static void MultiplyInto(Complex left, double right, ref Complex result)
		{
			result.Real(left.Real() * right);
			result.Imaginary(left.Imaginary() * right);
		}
		/// <summary>
		/// Multiplies by the conjugate of right over c²+d². For (1+2i)/(3+4i), the denominator is
		/// 25, the real part is (3+8)/25 = 0.44 and the imaginary part is (6−4)/25 = 0.08. Parts so
		/// small that c²+d² underflows to 0 also throw.
		/// </summary>
		public static Complex Divide(Complex left, Complex right)
		{
			var a = left.Real();
			var b = left.Imaginary();
			var c = right.Real();
			var d = right.Imaginary();
			var denominator = c * c + d * d;
			if (denominator == 0)
			{
				throw new System.DivideByZeroException(ResourceCache.Lookup(596813292));
			}
			var scale = 1 / denominator;
			return new Complex((a * c + b * d) * scale, (b * c - a * d) * scale);
		}
		public static Complex Divide(Complex left, double right)
		{
			if (right == 0)
			{
				throw new System.DivideByZeroException(ResourceCache.Lookup(596813292));
			}
			return new Complex(left.Real() / right, left.Imaginary() / right);
		}
		/// <summary>
		/// Computes left·(c−di)/(c²+d²). For 2/(1+i), the denominator is 2 and the scale is 1,
		/// giving (1, −1).
		/// </summary>
		public static Complex Divide(double left, Complex right)
		{
			var c = right.Real();
			var d = right.Imaginary();
			var denominator = c * c + d * d;
			if (denominator == 0)
			{
				throw new System.DivideByZeroException(ResourceCache.Lookup(596813292));
			}
			var scale = left / denominator;
			return new Complex(c * scale, -d * scale);
		}
		public static void DivideInto(Complex left, Complex right, ref Complex result)
		{
			var a = left.Real();
			var b = left.Imaginary();
			var c = right.Real();
			var d = right.Imaginary();
			var denominator = c * c + d * d;
			if (denominator == 0)
			{
				throw new System.DivideByZeroException(ResourceCache.Lookup(596813292));
			}
			var scale = 1 / denominator;
			result.Real((a * c + b * d) * scale);
			result.Imaginary((b * c - a * d) * scale);
		}
		public static void DivideInto(Complex left, double right, ref Complex result)
		{
			if (right == 0)
			{
				throw new System.DivideByZeroException(ResourceCache.Lookup(596813292));
			}
			result.Real(left.Real() / right);
			result.Imaginary(left.Imaginary() / right);
		}
		public static void DivideInto(double left, Complex right, ref Complex result)
		{
			var c = right.Real();
			var d = right.Imaginary();
			var denominator = c * c + d * d;
			if (denominator == 0)
			{
				throw new System.DivideByZeroException(ResourceCache.Lookup(596813292));
			}
			var scale = left / denominator;
			result.Real(c * scale);
			result.Imaginary(-d * scale);
		}
		public static Complex Negate(Complex value)
		{
			return new Complex(-value.Real(), -value.Imaginary());
		}
		/// <summary>
		/// Each part is compared separately with an absolute tolerance, so a difference of 1e-16
		/// passes and 1e-15 fails, whatever the size of the values.
		/// </summary>
		public static bool AlmostEquals(Complex left, Complex right)
		{
			return Complex.AlmostEquals(left, right, 8.881784197001252e-16);
		}
		public static bool AlmostEquals(Complex left, Complex right, double tolerance)
		{
			return System.Math.Abs(left.Real() - right.Real()) <= tolerance && System.Math.Abs(left.Imaginary() - right.Imaginary()) <= tolerance;
		}
		public static Complex Parse(string text)
		{
			// double.Parse uses the current culture. Text that does not match throws
			// FormatException. Null text makes Regex.Match throw ArgumentNullException, so
			// TryParse tests for null first.
			System.Text.RegularExpressions.Match match = new System.Text.RegularExpressions.Regex(ResourceCache.Lookup(596813262), System.Text.RegularExpressions.RegexOptions.None).Match(text);
			if (!match.Success)
			{
				throw new System.FormatException(ResourceCache.Lookup(596813097));
			}
			// Each Result call expands a substitution pattern against the match to pull out one
			// part's text. double.Parse then throws FormatException if that text is not a number.
			return new Complex(double.Parse(match.Result(ResourceCache.Lookup(596813147))), double.Parse(match.Result(ResourceCache.Lookup(596813133))));
		}
		/// <summary>
		/// Only FormatException is caught; any other exception from Parse propagates. On failure,
		/// result is (0, 0).
		/// </summary>
		public static bool TryParse(string text, out Complex result)
		{
			if (text == null)
			{
				result = default(Complex);
				return false;
			}
			try
			{
				Complex parsed = Complex.Parse(text);
				result = parsed;
				return true;
			}
			catch (System.FormatException )
			{
				result = default(Complex);
				return false;
			}
		}
		/// <summary>
		/// Returns the principal root. A purely real value takes a shortcut: 9 gives (3, 0) and −4
		/// gives (0, 2). Otherwise the real part is sqrt((|z|+a)/2) and the imaginary part is
		/// sqrt((|z|−a)/2), with the sign of b. For 3+4i, |z| = 5, giving 2 and 1, so the result is
		/// 2+i.
		/// </summary>
		public static Complex Sqrt(Complex value)
		{
			// result is a copy of Zero, so the setters below leave the shared constant unchanged,
			// and an input of (0, 0) returns (0, 0).
			var result = Zero;
			if (value.Real() != 0 || value.Imaginary() != 0)
			{
				if (value.Imaginary() == 0)
				{
					result.Real(value.Real() > 0 ? System.Math.Sqrt(value.Real()) : 0);
					result.Imaginary(value.Real() > 0 ? 0 : System.Math.Sqrt(-value.Real()));
					return result;
				}
				var magnitude = value.Magnitude();
				result.Real(System.Math.Sqrt(0.5 * (magnitude + value.Real())));
				result.Imaginary(System.Math.Sqrt(0.5 * (magnitude - value.Real())));
				if (value.Imaginary() < 0)
				{
					result.Imaginary(-result.Imaginary());
				}
			}
			return result;
		}
		/// <summary>
		/// Positive reals give the plain log. Values with a zero real part give ln|b| with ±π/2.
		/// Everything else uses ln|z| and Atan2, so −1 gives (0, π). Zero itself takes the
		/// negative-imaginary path and returns (−∞, −π/2).
		/// </summary>
		public static Complex Log(Complex value)
		{
			var result = Zero;
			if (value.Real() > 0 && value.Imaginary() == 0)
			{
				result.Real(System.Math.Log(value.Real()));
				result.Imaginary(0);
				return result;
			}
			if (value.Real() == 0)
			{
				if (value.Imaginary() > 0)
				{
					result.Real(System.Math.Log(value.Imaginary()));
					result.Imaginary(1.5707963267948966);
					return result;
				}
				result.Real(System.Math.Log(-value.Imaginary()));
				result.Imaginary(-1.5707963267948966);
				return result;
			}
			result.Real(System.Math.Log(value.Magnitude()));
			result.Imaginary(System.Math.Atan2(value.Imaginary(), value.Real()));
			return result;
		}
		/// <summary>
		/// Computes e^a(cos b + i sin b). For (0, π), the result is about (−1, 1.2e-16), because
		/// Math.Sin(π) is not exactly 0 in double.
		/// </summary>
		public static Complex Exp(Complex value)
		{
			var result = Zero;
			var scale = System.Math.Exp(value.Real());
			result.Real(scale * System.Math.Cos(value.Imaginary()));
			result.Imaginary(scale * System.Math.Sin(value.Imaginary()));
			return result;
		}
		/// <summary>
		/// Computes sin a cosh b + i cos a sinh b, with a shortcut for b = 0.
		/// </summary>
		public static Complex Sin(Complex value)
		{
			var result = Zero;
			if (value.Imaginary() == 0)
			{
				result.Real(System.Math.Sin(value.Real()));
				result.Imaginary(0);
				return result;
			}
			result.Real(System.Math.Sin(value.Real()) * System.Math.Cosh(value.Imaginary()));
			result.Imaginary(System.Math.Cos(value.Real()) * System.Math.Sinh(value.Imaginary()));
			return result;
		}
		/// <summary>
		/// Computes cos a cosh b − i sin a sinh b, with a shortcut for b = 0.
		/// </summary>
		public static Complex Cos(Complex value)
		{
			var result = Zero;
			if (value.Imaginary() == 0)
			{
				result.Real(System.Math.Cos(value.Real()));
				result.Imaginary(0);
				return result;
			}
			result.Real(System.Math.Cos(value.Real()) * System.Math.Cosh(value.Imaginary()));
			result.Imaginary(-System.Math.Sin(value.Real()) * System.Math.Sinh(value.Imaginary()));
			return result;
		}
		/// <summary>
		/// Computes (sin 2a + i sinh 2b)/(cos 2a + cosh 2b). For i, the denominator is 1 + cosh 2 ≈
		/// 4.762, giving about (0, 0.7616), which is tanh 1.
		/// </summary>
		public static Complex Tan(Complex value)
		{
			var result = Zero;
			if (value.Imaginary() == 0)
			{
				result.Real(System.Math.Tan(value.Real()));
				result.Imaginary(0);
				return result;
			}
			var doubleReal = 2 * value.Real();
			var doubleImaginary = 2 * value.Imaginary();
			var denominator = System.Math.Cos(doubleReal) + System.Math.Cosh(doubleImaginary);
			result.Real(System.Math.Sin(doubleReal) / denominator);
			result.Imaginary(System.Math.Sinh(doubleImaginary) / denominator);
			return result;
		}
		/// <summary>
		/// XORs the part hashes, so (a, b) and (b, a) hash alike.
		/// </summary>
		public override int GetHashCode()
		{
			return this.Real().GetHashCode() ^ this.Imaginary().GetHashCode();
		}
		public override bool Equals(object obj)
		{
			if (obj is Complex)
			{
				Complex other = (Complex)obj;
				return this.Equals(other);
			}
			return false;
		}
		public bool Equals(Complex other)
		{
			return this.Real() == other.Real() && this.Imaginary() == other.Imaginary();
		}
		/// <summary>
		/// The format string comes from ResourceCache, and the parts are formatted with the current
		/// culture.
		/// </summary>
		public override string ToString()
		{
			return string.Format(ResourceCache.Lookup(596812984), this.Real(), this.Imaginary());
		}
		public Complex Clone()
		{
			return new Complex(this);
		}
	}

}
