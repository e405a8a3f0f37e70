using System;
using System.Diagnostics;
using System.Globalization;
using System.Runtime.InteropServices;

namespace GalnoRas.Editor.HtmlCss.Css.Properties
{
    /// <summary>
    /// Represents weight of a font specified by <c>font-weight</c> CSS value.
    /// This instance should be constructed either from a <c>string</c> keyword representing the one of predefined constant,
    /// or from a number by <see cref="FromNumber"/>.
    /// </summary>
    [ComVisible(false)]
    public struct FontWeight : ICssProperty, IEquatable<FontWeight>
    {
        [DebuggerBrowsable(DebuggerBrowsableState.Never)] private readonly ushort _boldness;

        /// <code>
        /// 16-bit unsigned value encoded as follows:
        /// 
        ///  | 15 .. 6 | 5   4 | 3   2   1   0 |
        ///  | Number  | State |    RESERVED   |
        ///
        /// 15 (+6) Number - 10 bits - weight number, used when State = 0 (initial/absolute)
        ///  5 (+4) State - 2 bits
        ///            0 - initial/absolute
        ///            1 - lighter
        ///            2 - bolder
        ///  3 (+0) RESERVED - 4 bits
        ///
        /// </code>
        private FontWeight(ushort value) // [bitmask]
        {
            _boldness = value;
        }

        /// <summary>
        /// Boldness value is relative to the boldness of the parent element
        /// </summary>
        public static readonly FontWeight Lighter = new FontWeight(0b_0000_0000_0001_0000);
        /// <summary>
        /// Boldness value is relative to the boldness of the parent element
        /// </summary>
        public static readonly FontWeight Bolder = new FontWeight(0b_0000_0000_0010_0000);
        // (16 == 0b0001_0000), and (32 == 0b0010_0000)

        /// <summary>
        /// Default boldness value - <c>Normal</c>, or <c>400</c>
        /// </summary>
        public static readonly FontWeight Normal = new FontWeight(0b_0110_0100_0000_0000); // (400 << 6)
        /// <summary>
        /// <c>Bold</c>, or <c>700</c>
        /// </summary>
        public static readonly FontWeight Bold = new FontWeight(0b_1010_1111_0000_0000); // (700 << 6)

        private byte RelativeValue
        {
            // Reads bits 5 and 4: Lighter (16) gives 1, Bolder (32) gives 2, and any absolute
            // value gives 0.
            get { return (byte) ((_boldness >> 4) & 0b00_00_11); }
        }
        private ushort Weight
        {
            // Drops the state and reserved bits: Bold is stored as 44800, and 44800 >> 6 is 700.
            get { return (ushort) (_boldness >> 6); }
        }

        public bool IsInitial
        {
            // Normal has two encodings: zero (the zero-filled default) and 400 << 6 = 25600. Both
            // are initial and serialize as "normal".
            get { return _boldness == 0 || _boldness == Normal._boldness; }
        }

        public ushort Number
        {
            get
            {
                if (IsAbsolute)
                {
                    // Weight 0 only comes from the zero-filled default, which stands for 400.
                    if (Weight <= 0) return 400;
                    return Weight;
                }
                throw new InvalidOperationException(string.Format("Instance of this Font-weight property has a relative value '{0}', which is not an absolute", Value));
            }
        }

        /// <summary>
        /// Says if the value represents an absolute boldness vector
        ///  a number or a keyword 'normal', 'bold'
        /// </summary>
        public bool IsAbsolute
        {
            get { return RelativeValue == 0; }
        }

        public bool IsRelative
        {
            get { return RelativeValue > 0; }
        }

        public string Value
        {
            get
            {
                if (RelativeValue == 1)
                {
                    return "lighter";
                }
                if (RelativeValue == 2)
                {
                    return "bolder";
                }
                if (RelativeValue == 0)
                {
                    // Numeric 400 and 700 serialize as keywords, so FromNumber(700) writes "bold".
                    if (Weight == 400 || Weight == 0) return "normal";
                    if (Weight == 700) return "bold";

                    return Weight.ToString();
                }
                throw new InvalidOperationException("Internal error - Invalid state of the 'RelativeValue' section in the '_value' bitfield");
            }
        }

        public bool Equals(FontWeight other)
        {
            if (_boldness == other._boldness) return true;
            // Different bits can still be equal when both sides are one of the two encodings of
            // normal.
            if (IsInitial) return other.IsInitial;
            return false;
        }

        public override bool Equals(object obj)
        {
            if (Validator.IsNull(obj)) return false;
            if (obj is FontWeight)
            {
                return Equals((FontWeight) obj);
            }
            return false;
        }

        public override int GetHashCode()
        {
            if (IsInitial) return Normal._boldness.GetHashCode();
            return _boldness.GetHashCode();
        }

        public static bool operator ==(FontWeight first, FontWeight second)
        {
            return first.Equals(second);
        }

        public static bool operator !=(FontWeight first, FontWeight second)
        {
            return !first.Equals(second);
        }

        public static FontWeight FromNumber(ushort number)
        {
            // Keeps the shift within 16 bits: 1000 << 6 is 64000, while 1024 << 6 would be 65536
            // and wrap to 0 in the cast.
            if (number < 1 || number > 1000)
            {
                throw new ArgumentOutOfRangeException("number", number, "Number, that represent a font boldness, must be within [1..1000] range");
            }
            // The shift is done in int, so the result is cast back to ushort.
            return new FontWeight((ushort) (number << 6));
        }

        public static bool TryParse(string input, out FontWeight result)
        {
            // Null, empty or blank input fails, with result Normal.
            if (string.IsNullOrWhiteSpace(input))
            {
                result = Normal;
                return false;
            }

            // Trimmed so that " bold " matches a keyword.
            input = input.Trim();

            if (string.Equals(input, "normal", StringComparison.OrdinalIgnoreCase))
            {
                result = Normal;
                return true;
            }
            if (string.Equals(input, "bold", StringComparison.OrdinalIgnoreCase))
            {
                result = Bold;
                return true;
            }
            if (string.Equals(input, "bolder", StringComparison.OrdinalIgnoreCase))
            {
                result = Bolder;
                return true;
            }
            if (string.Equals(input, "lighter", StringComparison.OrdinalIgnoreCase))
            {
                result = Lighter;
                return true;
            }
            ushort num;
            // Accepts a plus sign and invariant thousands separators, so "+700" and "1,000" parse,
            // while decimals such as "400.0" fail. The range test here means FromNumber never
            // throws on this path.
            if (ushort.TryParse(input, NumberStyles.AllowLeadingWhite | NumberStyles.AllowTrailingWhite | NumberStyles.AllowLeadingSign | NumberStyles.AllowThousands, CultureInfo.InvariantCulture, out num)
                && num >= 1 && num <= 1000)
            {
                result = FromNumber(num);
                return true;
            }
            result = Normal;
            return false;
        }
    }
}
