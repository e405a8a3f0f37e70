using System;
using System.Diagnostics;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace GalnoRas.Editor.HtmlCss.Css.DataTypes
{
    /// <summary>
    /// This type represents a fraction, composed of two integer numbers (ratio).
    /// 
    /// Note that this is a structure, so all mentions of reference type in the documentation are wrong.
    /// Default constructor for this structure always return a 1-to-1 ratio, and <c>null</c> is not a valid value.
    /// </summary>
    [ComVisible(false)]
    [DebuggerDisplay("{Numerator}/{Denominator}")]
    public struct Ratio : ICssDataType, IEquatable<ICssDataType>, IEquatable<Ratio>, ICloneable
    {
        /// <summary>
        /// Both the zero-filled default (0/0) and a stored 1/1 mean a 1:1 ratio; every public
        /// member reads through IsDefault, so neither form leaks out.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)] private readonly ushort _a;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)] private readonly ushort _b;

        private Ratio(ushort a, ushort b)
        {
            _a = a;
            _b = b;
        }

        // 1 : 1
        public static readonly Ratio Single;

        /// <summary>
        /// Numerator of the ratio fraction
        /// </summary>
        public ushort Numerator
        {
            get { return IsDefault ? (ushort) 1 : _a; }
        }

        /// <summary>
        /// Denominator of the ratio fraction
        /// </summary>
        public ushort Denominator
        {
            get { return IsDefault ? (ushort) 1 : _b; }
        }

        /// <summary>
        /// Calculates the ratio value as a floating-point number.
        /// </summary>
        public double Calculate()
        {
            if (IsDefault) return (double) 1;
            // Numerator is widened to double first so the division is not integer division: 16/9
            // gives about 1.778, not 1.
            return (double) Numerator/Denominator;
        }

        /// <summary>
        /// Creates a new ratio, where numerator/denominator pair is swapped.
        /// </summary>
        public Ratio GetInverseRatio()
        {
            // 1:1 is its own inverse, and the default form is returned unchanged.
            if (IsDefault) return this;
            return new Ratio(Denominator, Numerator);
        }

        /// <summary>
        /// Serializes the ratio in its default "numerator/denominator" form.
        /// </summary>
        public string SerializeDefault()
        {
            if (IsDefault) return "1/1";
            return Numerator + "/" + Denominator;
        }

        public override string ToString()
        {
            return SerializeDefault();
        }

        [SpecialName]
        private bool IsDefault
        {
            get { return _a == 0 && _b == 0 || _a == 1 && _b == 1; }
        }

        public Ratio Clone()
        {
            return new Ratio(Numerator, Denominator);
        }

        object ICloneable.Clone()
        {
            return Clone();
        }

        #region Equality members

        public bool Equals(Ratio other)
        {
            var thisIsDefault = IsDefault;
            var otherIsDefault = other.IsDefault;

            if (thisIsDefault && otherIsDefault) return true;
            // A 1:1 ratio never equals a non-1:1 one. Because Create reduces, the field comparison
            // below matches equal fractions.
            if (thisIsDefault || otherIsDefault) return false;

            return Numerator == other.Numerator && Denominator == other.Denominator;
        }

        /// <summary>
        /// Serves a boxed equality comparison with other ratio, boxed at <paramref name="other"/>
        /// Returns <c>true</c> if other conditions are met and boxed variable is a type of <see cref="Ratio"/>, otherwise intentionally returns <c>false</c>.
        /// 
        /// <see cref="IEquatable{T}"/>
        /// </summary>
        public override bool Equals(object other)
        {
            if (other == null) return false;
            // Exact type check, so only a boxed Ratio can compare equal, never another
            // ICssDataType.
            if (other.GetType() != GetType()) return false;
            return Equals((Ratio) other);
        }

        bool IEquatable<ICssDataType>.Equals(ICssDataType other)
        {
            return Equals((object) other);
        }

        public static bool operator ==(Ratio left, Ratio right)
        {
            return left.Equals(right);
        }

        public static bool operator !=(Ratio left, Ratio right)
        {
            return !left.Equals(right);
        }

        public override int GetHashCode()
        {
            unchecked
            {
                var hash = Numerator.GetHashCode()*397;
                return hash ^ Denominator.GetHashCode();
            }
        }

        #endregion

        /// <summary>
        /// Factorising method responsible for initialising this structure.
        /// Any of the <paramref name="numerator"/> and <paramref name="denominator"/> parameters must be strictly positive integer numbers.
        /// 
        /// If any of the parameter suggests an unreasonable value - then <see cref="ArgumentOutOfRangeException"/> is thrown.
        /// </summary>
        public static Ratio Create(ushort numerator, ushort denominator)
        {
            if (numerator < 1)
            {
                throw new ArgumentOutOfRangeException("numerator", numerator, "Numerator should be a strictly positive integer number");
            }
            if (denominator < 1)
            {
                throw new ArgumentOutOfRangeException("denominator", denominator, "Denominator should be a strictly positive integer number");
            }
            // Single is the zero-filled default, so Create(5, 5) stores 0/0 internally yet still
            // reads as 1/1.
            if (numerator == denominator)
            {
                return Single;
            }

            // Reduces to lowest terms, so Create(1920, 1080) stores 16/9 and Create(4, 6) stores
            // 2/3. Equal fractions therefore have identical fields.
            var irreducible = CalculateIrreducibleFractionOf(numerator, denominator);
            if (irreducible == 1)
            {
                return new Ratio(numerator, denominator);
            }
            // Each quotient is no larger than its ushort input, so the casts cannot overflow.
            return new Ratio((ushort) (numerator/irreducible), (ushort) (denominator/irreducible));
        }

        private static ushort CalculateIrreducibleFractionOf(ushort a, ushort b)
        {
            int n, d;

            if (a > b)
            {
                n = a;
                d = b;
            }
            else
            {
                n = b;
                d = a;
            }

            // A zero input returns 0 rather than looping on a zero divisor; Create rejects zero
            // before calling.
            if (d == 0) return 0;

            // Euclid's algorithm, giving the greatest common divisor: for 1920 and 1080 the
            // remainders run 840, 240, 120, 0, so the result is 120.
            for (var r = d; r != 0;)
            {
                var remainder = n%r;
                n = r;
                r = remainder;
            }
            return (ushort) n;
        }
    }
}
