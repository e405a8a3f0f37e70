using System;
using System.Diagnostics;
using System.Runtime.InteropServices;
using GalnoRas.Editor.HtmlCss.Css.DataTypes;

namespace GalnoRas.Editor.HtmlCss.Css.Properties
{
    /// <summary>
    /// Represents CSS font size property value.
    /// Should be constructed either from <see cref="FontSize"/> keywords, or from <see cref="Length"/> numeric value.
    /// </summary>
    [ComVisible(false)]
    public struct FontSize : IEquatable<FontSize>, ICssProperty
    {
        /// <summary>
        /// <para>Font size backing field, where:</para>
        /// <para>
        ///  0     - Medium
        ///  1     - XxSmall
        ///  2     - XSmall
        ///  3     - Small
        ///  4     - Large
        ///  5     - XLarge
        ///  6     - XxLarge
        ///  7     - Larger
        ///  8     - Smaller
        ///  9     - <see cref="_lengthValue"/> is set
        /// </para>
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)] private readonly byte _fontSize;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)] private readonly Length _lengthValue;

        private FontSize(byte fontSize)
        {
            _fontSize = fontSize;
            // Every keyword form carries UnitlessZero, so for keywords Equals, which compares both
            // fields, depends only on the keyword code.
            _lengthValue = Length.UnitlessZero;
        }

        private FontSize(Length value)
        {
            // Code 9 is the marker that Value, IsLengthDefined and Length test for.
            _fontSize = 9; // LengthValue is set
            _lengthValue = value;
        }

        /// <summary>
        /// Default font size, which is 'medium'
        /// </summary>
        public static readonly FontSize Medium = new FontSize(0);

        public static readonly FontSize XxSmall = new FontSize(1);
        public static readonly FontSize XSmall = new FontSize(2);
        public static readonly FontSize Small = new FontSize(3);
        public static readonly FontSize Large = new FontSize(4);
        public static readonly FontSize XLarge = new FontSize(5);
        public static readonly FontSize XxLarge = new FontSize(6);
        public static readonly FontSize Larger = new FontSize(7);
        public static readonly FontSize Smaller = new FontSize(8);

        /// <summary>
        /// Only code 0 counts as initial; a zero-filled default FontSize also has code 0 and
        /// serializes as "medium".
        /// </summary>
        public bool IsInitial
        {
            get { return _fontSize == 0; }
        }

        public string Value
        {
            get
            {
                switch (_fontSize)
                {
                    case 0:
                        return "medium";
                    case 1:
                        return "xx-small";
                    case 2:
                        return "x-small";
                    case 3:
                        return "small";
                    case 4:
                        return "large";
                    case 5:
                        return "x-large";
                    case 6:
                        return "xx-large";
                    case 7:
                        return "larger";
                    case 8:
                        return "smaller";
                    case 9:
                        return _lengthValue.SerializeDefault();
                    default:
                        // Any code outside 0 to 9 throws rather than producing CSS text.
                        throw new InvalidOperationException(string.Format("Unexpected value '{0}' has occurred",
                                                                          _fontSize));
                }
            }
        }

        /// <summary>
        /// Gets a value that says if this instance of <c>FontSize</c> is defined with explicit length value.
        /// 
        /// If true then <see cref="Length"/> property returns a valid value.
        /// </summary>
        public bool IsLengthDefined
        {
            get { return _fontSize == 9; }
        }

        /// <summary>
        /// Gets a <see cref="Length"/> value, applied as a font size limit.
        /// </summary>
        public Length Length
        {
            get
            {
                // Keyword forms throw here instead of exposing their placeholder UnitlessZero.
                if (IsLengthDefined) return _lengthValue;
                throw new InvalidOperationException("This instance of the 'font-size' property is not a length-defined");
            }
        }

        /// <summary>
        /// Gets a value that says if this instance of <c>FontSize</c> has been defined with an absolute size value.
        /// </summary>
        public bool IsAbsoluteSize
        {
            // Relies on codes 0 to 6 being exactly the absolute keywords; renumbering the
            // constants changes this test.
            get { return _fontSize <= 6 /* Medium .. XxLarge */; }
        }

        /// <summary>
        /// Gets a value that says if this instance of <c>FontSize</c> has been defined with an relative size value.
        /// </summary>
        public bool IsRelativeSize
        {
            // A length-defined value (code 9) is neither absolute nor relative.
            get { return _fontSize == 7 /* Larger */ || _fontSize == 8 /* Smaller */; }
        }

        public bool Equals(FontSize other)
        {
            // Lengths compare through Length's == operator, so equality of length-defined sizes
            // follows Length's own rules.
            return _fontSize == other._fontSize && _lengthValue == other._lengthValue;
        }

        public override bool Equals(object obj)
        {
            if (Validator.IsNull(obj)) return false;
            if (obj is FontSize) return Equals((FontSize)obj);
            return false;
        }

        public override int GetHashCode()
        {
            unchecked
            {
                return _fontSize.GetHashCode() * 397 ^ _lengthValue.GetHashCode();
            }
        }

        public static bool operator ==(FontSize first, FontSize second)
        {
            return first.Equals(second);
        }

        public static bool operator !=(FontSize first, FontSize second)
        {
            return !first.Equals(second);
        }

        /// <summary>
        /// Initialises new 'font-size' property from a valid <see cref="Length"/> instance.
        /// 
        /// <paramref name="length"/> underlying value MUST BE a proper length, and serializer MUST serializes component <c>value</c> verbatim if there's no exceptions.
        /// For more information about valid length values refer to <see cref="Length"/>.
        /// Any invalid length values will cause an <see cref="ArgumentOutOfRangeException"/>.
        /// </summary>
        public static FontSize FromLength(Length length)
        {
            // This check runs before the sign check, so a negative unitless length is reported as
            // unitless.
            if (length.UnitType == LengthUnitType.Unitless) // [w3] § Font size is defined only using 'percentage', 'length', 'absolute-size', or 'relative-size'
            {
                throw new ArgumentOutOfRangeException("length", length, "Font size value cannot be unitless");
            }
            if (length.IsNegative)
            {
                throw new ArgumentOutOfRangeException("length", length, "Font size value cannot be negative");
            }
            return new FontSize((Length) length);
        }

        /// <summary>
        /// Attempts to obtain an initialised value from its keyword representation.
        /// 
        /// If represented value is invalid then <paramref name="result"/> is set to <see cref="Medium"/>
        /// and method returns <c>false</c>
        /// </summary>
        /// <param name="keyword"></param>
        /// <param name="result"></param>
        public static bool TryParse(string keyword, out FontSize result)
        {
            // Keywords match ordinally and case-insensitively but are not trimmed, so " small"
            // fails, and a null keyword matches nothing. Only keywords are parsed here; lengths go
            // through FromLength.
            if ("medium".Equals(keyword, StringComparison.OrdinalIgnoreCase))
            {
                result = Medium;
                return true;
            }
            else if ("xx-small".Equals(keyword, StringComparison.OrdinalIgnoreCase))
            {
                result = XxSmall;
                return true;
            }
            else if ("x-small".Equals(keyword, StringComparison.OrdinalIgnoreCase))
            {
                result = XSmall;
                return true;
            }
            else if ("small".Equals(keyword, StringComparison.OrdinalIgnoreCase))
            {
                result = Small;
                return true;
            }
            else if ("large".Equals(keyword, StringComparison.OrdinalIgnoreCase))
            {
                result = Large;
                return true;
            }
            else if ("x-large".Equals(keyword, StringComparison.OrdinalIgnoreCase))
            {
                result = XLarge;
                return true;
            }
            else if ("xx-large".Equals(keyword, StringComparison.OrdinalIgnoreCase))
            {
                result = XxLarge;
                return true;
            }
            else if ("larger".Equals(keyword, StringComparison.OrdinalIgnoreCase))
            {
                result = Larger;
                return true;
            }
            else if ("smaller".Equals(keyword, StringComparison.OrdinalIgnoreCase))
            {
                result = Smaller;
                return true;
            }
            // On failure the result is still a usable value, the initial 'medium'.
            result = Medium;
            return false;
        }
    }
}
