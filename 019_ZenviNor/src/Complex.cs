using System;
using System.Globalization;
using System.Text.RegularExpressions;

/// <summary>
/// Represents a complex number.
/// </summary>
internal struct Complex {

   #region Public Fields

   /// <summary>
   /// The imaginary unit (0;1)
   /// </summary>
   internal static readonly Complex I = new Complex(0.0, 1.0);

   /// <summary>
   /// A complex number representing one.
   /// </summary>
   internal static readonly Complex One = new Complex(1.0, 0.0);

   /// <summary>
   /// A complex number representing zero.
   /// </summary>
   internal static readonly Complex Zero = new Complex(0.0, 0.0);

   #endregion Public Fields

   #region Fields

   /// <summary>
   /// The real part of a complex number.
   /// </summary>
   internal double Real;

   /// <summary>
   /// The imaginary part of a complex number.
   /// </summary>
   internal double Imaginary;

   #endregion Fields

   #region Public Constructors

   /// <summary>
   /// Initializes a new instance of the Complex structure using the specified
   /// real and imaginary values.
   /// </summary>
   /// <param name="real">real part</param>
   /// <param name="imaginary">imaginary part</param>        
	internal Complex(double real, double imaginary) {
      this.Real = real;
      this.Imaginary = imaginary;
   }

   /// <summary>
   /// Initializes a new instance of the Complex structure using the
   /// specified value.
   /// </summary>
   /// <param name="value">Complex number</param>
	internal Complex(Complex value) {
      this.Real = value.Real;
      this.Imaginary = value.Imaginary;
   }

   #endregion Public Constructors

   #region Public Methods

   /// <summary>
   /// Gets the absolute value of a Complex number.
   /// </summary>
   /// <returns>returns the absolute value of a Complex number.</returns>
	internal double Modulus() {
      return Math.Sqrt(this.Real * this.Real + this.Imaginary * this.Imaginary);
   }

	/// <summary>
	/// Gets the argument of a Complex number.
	/// </summary>
	/// <returns>returns the argument of a Complex number.</returns>
	internal double Argument() {
      return Math.Atan2(this.Imaginary, this.Real);
   }

   /// <summary>
   /// Gets the squared magnitude of a Complex number.
   /// </summary>
   /// <returns>returns the squared magnitude of a Complex number.</returns>
   internal double SquaredModulus() {
      return this.Real * this.Real + this.Imaginary * this.Imaginary;
   }

   #endregion Public Methods

   #region Public Methods and Operators

   #region Arithmetic Methods and Operators

   #region Addition - adds two Complex numbers

   /// <summary>
   /// Adds two Complex numbers.
   /// </summary>
   /// <param name="a">A</param>
   /// <param name="b">B</param>
   /// <returns>returns The complex number that results from adding 
   /// a and b</returns>
	internal static Complex Add(Complex a, Complex b) {
      return new Complex(a.Real + b.Real, a.Imaginary + b.Imaginary);
   }

   /// <summary>
   /// Adds the specified value to this instance.
   /// </summary>
   /// <param name="a">A.</param>
   /// <param name="b">B.</param>
   /// <returns>returns <paramref name="a"/>+<paramref name="b"/></returns>
	internal static Complex Add(Complex a, double b) {
      return new Complex(a.Real + b, a.Imaginary);
   }

     /// <summary>
     /// The ref overloads write into an existing value instead of returning a new one.
     /// </summary>
     internal static void Add(Complex a, Complex b, ref Complex result)
     {
         result.Real = a.Real + b.Real;
         result.Imaginary = a.Imaginary + b.Imaginary;
     }

     internal static void Add(Complex a, double b, ref Complex result)
     {
         result.Real = a.Real + b;
         result.Imaginary = a.Imaginary;
     }
     #endregion Addition

     #region Subtraction - difference of two Complex numbers

     /// <summary>
     /// Returns the difference between two Complex numbers.
     /// </summary>
     /// <param name="a">A.</param>
     /// <param name="b">B.</param>
     /// <returns>returns <paramref name="a"/> minus <paramref name="b"/></returns>
     internal static Complex Subtract(Complex a, Complex b) {
      return new Complex(a.Real - b.Real, a.Imaginary - b.Imaginary);
   }

   /// <summary>
   /// Subtracts the specified value from this instance.
   /// </summary>
   /// <param name="a">A.</param>
   /// <param name="b">B.</param>
   /// <returns>returns <paramref name="a"/> minus <paramref name="b"/></returns>
	internal static Complex Subtract(Complex a, double b) {
      return new Complex(a.Real - b, a.Imaginary);
   }

   /// <summary>
   /// Subtracts the specified value from this instance.
   /// </summary>
   /// <param name="a">A.</param>
   /// <param name="b">B.</param>
   /// <returns>returns <paramref name="a"/> minus <paramref name="b"/></returns>
	internal static Complex Subtract(double a, Complex b) {
      return new Complex(a - b.Real, -b.Imaginary);
   }

     internal static void Subtract(Complex a, Complex b, ref Complex result) {
         result.Real = a.Real - b.Real;
         result.Imaginary = a.Imaginary - b.Imaginary;
     }

     internal static void Subtract(Complex a, double b, ref Complex result) {
         result.Real = a.Real - b;
         result.Imaginary = a.Imaginary;
     }

     internal static void Subtract(double a, Complex b, ref Complex result)
     {
         result.Real = a - b.Real;
         result.Imaginary = -b.Imaginary;
     }

     #endregion Subtraction

     #region Multiplication - product of two Complex numbers

     /// <summary>
     /// Multiply two complex numbers.
     /// </summary>
     /// <param name="a">A.</param>
     /// <param name="b">B.</param>
     /// <returns>returns The complex number that results from multiplying 
     /// a and b</returns>
     internal static Complex Multiply(Complex a, Complex b) {
      var a0 = a.Real;
      var a1 = a.Imaginary;
      var b0 = b.Real;
      var b1 = b.Imaginary;
      return new Complex(a0 * b0 - a1 * b1, a0 * b1 + a1 * b0);
   }

   /// <summary>
   /// Multiplies two complex numbers.
   /// </summary>
   /// <param name="a">A.</param>
   /// <param name="b">B.</param> 
   /// <returns>returns <paramref name="a"/>x<paramref name="b"/></returns>
	internal static Complex Multiply(Complex a, double b) {
      return new Complex(a.Real * b, a.Imaginary * b);
   }
     
     /// <summary>
     /// The parts are copied first, so result may be the same variable as a or b without corrupting
     /// the product.
     /// </summary>
     internal static void Multiply(Complex a, Complex b, ref Complex result){
         double a0 = a.Real;
         double a1 = a.Imaginary;
         double b0 = b.Real;
         double b1 = b.Imaginary;
         result.Real = a0 * b0 - a1 * b1;
         result.Imaginary = a0 * b1 + a1 * b0;
     }

     internal static void Multiply(Complex a, double b, ref Complex result) {
         result.Real = a.Real * b;
         result.Imaginary = a.Imaginary * b;
     }

     #endregion Multiplication

     #region Division - quotient of two Complex numbers

     /// <summary>
     /// Divide one Complex number by another.
     /// </summary>
     /// <param name="a">A.</param>
     /// <param name="b">B.</param>
     /// <returns>returns The complex number that results from dividing 
     /// a by b</returns>
     internal static Complex Divide(Complex a, Complex b) {
      var a0 = a.Real;
      var a1 = a.Imaginary;
      var b0 = b.Real;
      var b1 = b.Imaginary;

         var d = b0 * b0 + b1 * b1;
         // Zero is tested on the squared modulus, so a divisor whose parts are tiny but non-zero
         // can underflow to d == 0 and throw, or give a d that makes s overflow to infinity.
         if (d == 0.0) throw new DivideByZeroException("The value was zero");

         // The reciprocal is taken once and used twice. For a = 1+2i, b = 3+4i: d = 25, real =
         // (3+8)/25 = 0.44, imaginary = (6-4)/25 = 0.08.
         var s = 1.0 / d;

      return new Complex((a0 * b0 + a1 * b1) * s, (a1 * b0 - a0 * b1) * s);
   }

   /// <summary>
   /// Divides one Complex number by another.
   /// </summary>
   /// <param name="a">A.</param>
   /// <param name="b">B.</param> 
   /// <returns>returns <paramref name="a"/>/<paramref name="b"/></returns>
	internal static Complex Divide(Complex a, double b) {
         // Only an exact zero throws. A NaN divisor passes and gives NaN parts.
         if (b == 0) throw new DivideByZeroException("The value was zero");
   
      return new Complex(a.Real / b, a.Imaginary / b);
   }

     /// <summary>
     /// Divides a real value by a complex number
     /// </summary>
     /// <param name="a">A.</param>
     /// <param name="b">B.</param>
     /// <returns>returns <paramref name="a"/>/<paramref name="b"/></returns>
     internal static Complex Divide(double a, Complex b) {
         var d = b.Real * b.Real + b.Imaginary * b.Imaginary;
         if (d == 0.0) throw new DivideByZeroException("The value was zero");

         return new Complex(a * b.Real / d, -a * b.Imaginary / d);
     }

     /// <summary>
     /// The parts are read into locals before any write, so aliasing result with a or b is allowed.
     /// </summary>
     internal static void Divide(Complex a, Complex b, ref Complex result) {
         double a0 = a.Real;
         double a1 = a.Imaginary;
         double b0 = b.Real;
         double b1 = b.Imaginary;
         double d = b0 * b0 + b1 * b1;
         if (d == 0.0) throw new DivideByZeroException("The value was zero");
         double s = 1.0 / d;
         result.Real = (a0 * b0 + a1 * b1) * s;
         result.Imaginary = (a1 * b0 - a0 * b1) * s;
     }

     internal static void Divide(Complex a, double b, ref Complex result) {
         if (b == 0) throw new DivideByZeroException("The value was zero");
         result.Real = a.Real / b;
         result.Imaginary = a.Imaginary / b;
     }

     internal static void Divide(double a, Complex b, ref Complex result) {
         double d = b.Real * b.Real + b.Imaginary * b.Imaginary;
         if (d == 0.0) throw new DivideByZeroException("The value was zero");
         result.Real = a * b.Real / d;
         result.Imaginary = -a * b.Imaginary / d;
     }
     #endregion Division

     #region Negate - negative of a Complex number

     /// <summary>
     /// Negates a complex number.
     /// </summary>
     /// <param name="a">A.</param>
     /// <returns>returns A complex number that is the negative 
     /// of the <paramref name="a"/></returns>
     internal static Complex Negate(Complex a) {
         return new Complex(-a.Real, -a.Imaginary);
     }
     #endregion Negation

     #region Equality - equality of two Complex numbers

     /// <summary>
     /// Compares two Complex numbers to test for equality. 
     /// </summary>
     /// <param name="a">The a.</param>
     /// <param name="b">The b.</param>
     /// <returns>True if the two value pairs are equal, false if they are not</returns>
	internal static bool Approximately(Complex a, Complex b) {
      // The default tolerance is absolute, not relative, so only values close to zero compare as
      // approximately equal after rounding.
      return Approximately(a, b, 8.8817841970012523E-16);
   }

   /// <summary>
   /// Compares two Complex numbers to test for equality, within a certain amount (epsilon). 
   /// </summary>
   /// <param name="a">The a.</param>
	/// <param name="b">The b.</param>
	/// <param name="epsilon">Epsilon.</param>
	/// <returns>returns True if the two value pairs are equal within a certain amount (epsilon), 
	/// false if they are not</returns>
	internal static bool Approximately(Complex a, Complex b, double epsilon) {
      // Each part is checked separately against epsilon, which is a square test, not a distance
      // test.
      if (Math.Abs(a.Real - b.Real) <= epsilon)
         return (Math.Abs(a.Imaginary - b.Imaginary) <= epsilon);
      else return false;
   }

   #endregion Equality

   #region Parse - Parses a string

   /// <summary>
   /// Parses a string to produce A Complex number
   /// </summary>
   /// <param name="s">string to parse</param>
   /// <returns>returns A complex number</returns>
   /// <exception cref="System.FormatException">Thrown when can not parse string</exception>
   internal static Complex Parse(string s) {
         // Accepts only the form "a+bi" or "a-bi" with digits before any decimal point. The sign
         // group is kept apart from the named groups and is applied to the imaginary part, so
         // "3-4i" parses as r = 3 and i = -4.
         const string st =
         @"^\s*(?<r>\-?\d+\x2E?\d*)([\+\-]{1})(?<i>\-?\d+\x2E?\d*)(i\s*$)";

         const RegexOptions opts = RegexOptions.None;

         // A null string makes Match throw ArgumentNullException, which is not a FormatException,
         // so TryParse tests for null before calling Parse.
         var m = new Regex(st, opts).Match(s);

      if (!m.Success) throw new FormatException("Can not parse");

             // double.Parse uses the invariant culture, matching the point that the pattern
             // requires as the decimal separator.
             var r = double.Parse(m.Result("${r}"), CultureInfo.InvariantCulture);

             var i = double.Parse(m.Result("${i}"), CultureInfo.InvariantCulture);
             if (m.Groups[1].Value == "-") i = -i;

             return new Complex(r, i);
     }

     /// <summary>
     /// Parses a string to produce A Complex number
     /// </summary>
     /// <param name="s">string to parse</param>
     /// <param name="o">out value</param>
     /// <returns>returns A complex number</returns>
	internal static bool TryParse(string s, out Complex o) {
         var r = new Complex();

         // Null input returns false. Otherwise only FormatException is caught, so a value too large
         // for a double raises a different exception, which passes straight out of TryParse.
         if (s == null) {
             o = new Complex();
             return false;
         }
         try {
             r = Parse(s);
             o = r;
             return true;
         }
         catch (FormatException) {
             o = new Complex();
             return false;
         }
     }
   #endregion Parse

   #region SquareRoot - Calculates the 2D square root of a complex number 

   /// <summary>
   /// Calculates the 2D square root of a complex number.
   /// </summary>
   /// <param name="a">A.</param>
   /// <returns>returns The square root of the complex number</returns>
   internal static Complex Sqrt(Complex a) {
         var n = Zero;
         // Zero input returns Zero directly, so the general branch never runs with a zero modulus.
         if (a.Real != 0.0 || a.Imaginary != 0.0) {
             if (a.Imaginary == 0.0) {
                 // A real input takes the root of its absolute value; a negative input puts it in
                 // the imaginary part, so Sqrt(-4) gives 2i.
                 var r = (a.Real > 0.0) ? Math.Sqrt(a.Real) : Math.Sqrt(-(a.Real));
                 n.Real = (a.Real > 0.0) ? r : 0.0;
                 n.Imaginary = (a.Real > 0.0) ? 0.0 : r;
             }
             else {
                 var j = a.Modulus();
                 // This is the principal root, with a non-negative real part. For 3+4i: modulus 5,
                 // real = sqrt(4) = 2, imaginary = sqrt(1) = 1.
                 n.Real = Math.Sqrt(0.5 * (j + a.Real));
                 n.Imaginary = Math.Sqrt(0.5 * (j - a.Real));
                 // The imaginary part takes the sign of the input's imaginary part, so the root
                 // stays in the right half-plane.
                 if (a.Imaginary < 0.0) n.Imaginary = -n.Imaginary;
             }
         }

         return n;
     }

     #endregion

     #region Log - calculates the natural logarithm

     /// <summary>
     /// Calculates the natural logarithm of the given complex number
     /// </summary>
     /// <param name="a">A.</param>
     /// <returns>returns the natural logarithm of the complex number<paramref name="a"/></returns>
     internal static Complex Log(Complex a) {
         var n = Zero;
         // A positive real axis input avoids Modulus and Atan2 and returns the real logarithm
         // exactly.
         if (a.Real > 0.0) {
             if (a.Imaginary == 0.0) {
                 n.Real = Math.Log(a.Real);
                 n.Imaginary = 0.0;
                 return n;
             }
         }
         // On the imaginary axis the argument is fixed at ±pi/2. An input of zero reaches line 443
         // and gives Log(-0) = -infinity with imaginary -pi/2.
         if (a.Real == 0.0) {
             if (a.Imaginary > 0.0) {
                 n.Real = Math.Log(a.Imaginary);
                 n.Imaginary = 0.5*Math.PI;
                 return n;
             }
             n.Real = Math.Log(-(a.Imaginary));
             n.Imaginary = -(0.5*Math.PI);
             return n;
         }
         // In the general case the imaginary part is Atan2, so it lies in (-pi, pi]. For -1: ln 1
         // = 0 and the argument is pi.
         n.Real = Math.Log(a.Modulus());
         n.Imaginary = Math.Atan2(a.Imaginary, a.Real);
         return n;
     }

     #endregion

     #region Exp - calculates the exponential function

     /// <summary>
     /// Calculates the exponential function
     /// </summary>
     /// <param name="a">A.</param>
     /// <returns>returns e raised to the power <paramref name="a"/></returns>
	internal static Complex Exp(Complex a) {
         var n = Zero;
         // Math.Exp overflows to infinity when the real part is above about 709. If the cosine or
         // sine is zero, the product is then NaN.
         var r = Math.Exp(a.Real);
         n.Real = r*Math.Cos(a.Imaginary);
         n.Imaginary = r*Math.Sin(a.Imaginary);

         return n;
   }

   #endregion Exp

     #region Sin - calculates the sine of a complex number

     /// <summary>
     /// Calculates the sine of a complex number.
     /// </summary>
     /// <param name="a">A.</param>
     /// <returns>returns sine of <paramref name="a"/></returns>
     internal static Complex Sin(Complex a) {
         var n = Zero;

         // A real input uses Math.Sin directly, so the result has exactly zero imaginary part
         // instead of cos·sinh(0).
         if (a.Imaginary == 0.0) {
             n.Real = Math.Sin(a.Real);
             n.Imaginary = 0.0;
             return n;
         }
         // sin(x+iy) = sin x cosh y + i cos x sinh y. Cosh and Sinh overflow once |y| exceeds
         // about 710.
         n.Real = Math.Sin(a.Real)*Math.Cosh(a.Imaginary);
         n.Imaginary = Math.Cos(a.Real)*Math.Sinh(a.Imaginary);

         return n;
     }
     #endregion

     #region Cos - calculates the cosine

     /// <summary>
     /// Calculates the cosine of a complex number.
     /// </summary>
     /// <param name="a">A.</param>
     /// <returns>returns cos(<paramref name="a"/>)</returns>
     internal static Complex Cos(Complex a) {
         Complex n = Zero;

         if (a.Imaginary == 0.0) {
             n.Real = Math.Cos(a.Real);
             n.Imaginary = 0.0;
             return n;
         }
         n.Real = Math.Cos(a.Real)*Math.Cosh(a.Imaginary);
         // cos(x+iy) = cos x cosh y − i sin x sinh y, so the imaginary part carries the minus
         // sign.
         n.Imaginary = -(Math.Sin(a.Real)*Math.Sinh(a.Imaginary));

         return n;
     }

     #endregion

     #region Tangent - calculates the tangent of a complex number

     /// <summary>
     /// Calculates the tangent of a complex number.
     /// </summary>
     /// <param name="a">The Complex number used to calculate the tangent.</param>
     /// <returns>returns tan(<paramref name="a"/>)</returns>
     internal static Complex Tan(Complex a) {
         Complex n = Zero;

         // On the real axis the result is plain Math.Tan, which is huge but finite near odd
         // multiples of pi/2.
         if (a.Imaginary == 0.0) {
             n.Real = Math.Tan(a.Real);
             n.Imaginary = 0.0;
             return n;
         }
         // tan(x+iy) = (sin 2x + i sinh 2y) / (cos 2x + cosh 2y). The denominator is positive
         // whenever y is non-zero, so it never divides by zero. For large |y| both sinh and cosh
         // overflow and the quotient becomes NaN.
         double ra = 2.0*a.Real;
         double rb = 2.0*a.Imaginary;
         double d = Math.Cos(ra) + Math.Cosh(rb);
         n.Real = Math.Sin(ra)/d;
         n.Imaginary = Math.Sinh(rb)/d;
         return n;
     }

     #endregion

     #region ToString

     /// <summary>
     /// Converts a complex number to a string of format "a + bi"
     /// </summary>
     /// <returns>returns A string of the form "a + bi"</returns>
     public override string ToString() {
         // Formats with the current culture and always writes " + ", so a negative imaginary part
         // prints as "1 + -2i". Parse does not accept that output.
         return string.Format("{0} + {1}i", Real, Imaginary);
     }
     #endregion ToString

     #region GetHashCode

     /// <summary>
     /// Returns hashcode for the Complex number in the form of an integer
     /// </summary>
     /// <returns>returns An Int32 hash code</returns>
     public override int GetHashCode() {
         // XOR of the part hashes means a+bi and b+ai hash the same.
         return Real.GetHashCode() ^ Imaginary.GetHashCode();
     }
     #endregion GetHashCode

     #region Equals

     /// <summary>
     /// Compares an object with a Complex number
     /// </summary>
     /// <param name="obj">The obj.</param>
     /// <returns>returns If 'obj' is a Complex number and 
     /// is equal to the present instance, true; otherwise false.</returns>
     public override bool Equals(object obj) {
         // Equality is exact on the doubles, so NaN parts are never equal, while 0.0 and -0.0 are.
         return obj is Complex && this == (Complex)obj;
     }
     #endregion Equals

     #region Clone

     /// <summary>
     /// Creates a copy of the Complex number
     /// </summary>
     /// <returns>returns A new Complex number with the same parts</returns>
     public Complex Clone() {
         return new Complex(this);
     }
     #endregion Clone

     #region Operations

     #region Operator ==
     /// <summary>
     /// Equals
     /// </summary>
     /// <param name="a">The a.</param>
     /// <param name="b">The b.</param>
	public static bool operator ==(Complex a, Complex b) {
         // Exact comparison. Use Approximately for results of computation.
         return a.Real == b.Real && a.Imaginary == b.Imaginary;
     }
     #endregion Operator ==

     #region Operator !=
     /// <summary>
     /// Not Equals
     /// </summary>
     /// <param name="a">The a.</param>
     /// <param name="b">The b.</param>
	public static bool operator !=(Complex a, Complex b) {
         return !(a == b);
     }
     #endregion Operator !=

     #region Operator -
     /// <summary>
     /// Negation
     /// </summary>
     /// <param name="a">The a.</param>
     public static Complex operator -(Complex a) {
         return Negate(a);
     }
     #endregion Operator -

     #region Operator +
     /// <summary>
     /// Sum of Complex + Complex
     /// </summary>
     /// <param name="a">The a.</param>
     /// <param name="b">The b.</param>
     public static Complex operator +(Complex a, Complex b) {
         return Add(a, b);
     }

     /// <summary>
     /// Sum of Complex + Value
     /// </summary>
     /// <param name="a">The a.</param>
     /// <param name="b">The b.</param>
     public static Complex operator +(Complex a, double b) {
         return Add(a, b);
     }

     /// <summary>
     /// Sum of Value + Complex
     /// </summary>
     /// <param name="a">The a.</param>
     /// <param name="b">The b.</param>
     public static Complex operator +(double a, Complex b) {
         // Addition commutes, so the arguments are swapped to reuse Add(Complex, double).
         return Add(b, a);
     }
     #endregion Operator +

     #region Operator -
     /// <summary>
     /// Difference of Complex - Complex
     /// </summary>
     /// <param name="a">The a.</param>
     /// <param name="b">The b.</param>
	public static Complex operator -(Complex a, Complex b) {
         return Subtract(a, b);
     }

     /// <summary>
     /// Difference of Complex - Value
     /// </summary>
     /// <param name="a">The a.</param>
     /// <param name="b">The b.</param>
	public static Complex operator -(Complex a, double b) {
         return Subtract(a, b);
     }

     /// <summary>
     /// Difference of Value - Complex
     /// </summary>
     /// <param name="a">The a.</param>
     /// <param name="b">The b.</param>
     public static Complex operator -(double a, Complex b) {
         return Subtract(a, b);
     }
     #endregion Operator -

     #region Operator *
     /// <summary>
     /// Product of Complex * Complex
     /// </summary>
     /// <param name="a">The a.</param>
     /// <param name="b">The b.</param>
     public static Complex operator *(Complex a, Complex b) {
         return Multiply(a, b);
     }

     /// <summary>
     /// Product of Value * Complex
     /// </summary>
     /// <param name="a">The a.</param>
     /// <param name="b">The b.</param>
     public static Complex operator *(double a, Complex b) {
         // Arguments are swapped to reuse the Complex-by-double overload.
         return Multiply(b, a);
     }

     /// <summary>
     /// Product of Complex * Value
     /// </summary>
     /// <param name="a">The a.</param>
     /// <param name="b">The b.</param>
     public static Complex operator *(Complex a, double b) {
         return Multiply(a, b);
     }
     #endregion Operator *

     #region Operator /
     /// <summary>
     /// Quotient of Complex / Complex
     /// </summary>
     /// <param name="a">The a.</param>
     /// <param name="b">The b.</param>
	public static Complex operator /(Complex a, Complex b) {
         return Divide(a, b);
     }

     /// <summary>
     /// Quotient of Complex / Value
     /// </summary>
     /// <param name="a">The a.</param>
     /// <param name="b">The b.</param>
	public static Complex operator /(Complex a, double b) {
         return Divide(a, b);
     }

     /// <summary>
     /// Quotient of Value / Complex
     /// </summary>
     /// <param name="a">The a.</param>
     /// <param name="b">The b.</param>
     public static Complex operator /(double a, Complex b) {
         return Divide(a, b);
     }
     #endregion Operator /

     #region Conversions
     /// <summary>
     /// Converts a single-precision value to a Complex number with zero imaginary part
     /// </summary>
     /// <param name="a">The a.</param>
     public static explicit operator Complex(float a) {
         return new Complex((double)a, 0.0);
     }

     /// <summary>
     /// Converts a double-precision value to a Complex number with zero imaginary part
     /// </summary>
     /// <param name="a">The a.</param>
     public static explicit operator Complex(double a) {
         return new Complex(a, 0.0);
     }
     #endregion Conversions
     #endregion Operations
     #endregion Arithmetic Methods and Operators
     #endregion Public Methods and Operators
 }
