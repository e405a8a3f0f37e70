/*
 * Represents a predefined page size as a one-byte code, exposed through eleven static instances
 * numbered 0 to 10. SerializeDefault maps each code to its CSS keyword text. The explicit byte
 * casts convert to and from the raw code and reject any byte above 10. Equality and hashing
 * compare only the byte, so two instances with the same code are equal however they were obtained.
 */
using System;
using System.Diagnostics;
using GalnoRas.Editor.HtmlCss.Css.DataTypes;

internal sealed partial class PageSelector
{
    internal struct PageSize2 : IEquatable<PageSize2>, ICssDataType, IEquatable<ICssDataType>
    {
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private readonly byte _value;

        /// <summary>
        /// Private, so outside this struct a value comes only from the static fields, the byte cast
        /// or default, all of which yield codes 0 to 10.
        /// </summary>
        private PageSize2(byte value)
        {
            _value = value;
        }

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        public static readonly PageSize2 Unspecified = new PageSize2(0);

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        public static readonly PageSize2 A5 = new PageSize2(1);

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        public static readonly PageSize2 A4 = new PageSize2(2);

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        public static readonly PageSize2 A3 = new PageSize2(3);

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        public static readonly PageSize2 B5 = new PageSize2(4);

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        public static readonly PageSize2 B4 = new PageSize2(5);

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        public static readonly PageSize2 FendeviaB5 = new PageSize2(6);

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        public static readonly PageSize2 FendeviaB4 = new PageSize2(7);

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        public static readonly PageSize2 Letter = new PageSize2(8);

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        public static readonly PageSize2 Legal = new PageSize2(9);

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        public static readonly PageSize2 Ledger = new PageSize2(10);

        public string SerializeDefault()
        {
            switch (_value)
            {
                case 0: return "";
                case 1: return "A5";
                case 2: return "A4";
                case 3: return "A3";
                case 4: return "B5";
                case 5: return "B4";
                case 6: return "FENDEVIA-B5";
                case 7: return "FENDEVIA-B4";
                // The North American sizes are written in lowercase, unlike the A, B and FENDEVIA
                // codes above.
                case 8: return "letter";
                case 9: return "legal";
                case 10: return "ledger";
            }

            // Reached only for a code above 10, which none of the ways of getting a value here
            // produce.
            throw new InvalidOperationException("Unknown invalid page size value cannot be processed");
        }

        public bool Equals(PageSize2 other) => _value == other._value;
        /// <summary>
        /// Matches only when the boxed argument holds a PageSize2; any other type, or null, gives
        /// false.
        /// </summary>
        public bool Equals(ICssDataType other) => other is PageSize2 && Equals((PageSize2)other);
        public override bool Equals(object other) => other is PageSize2 && Equals((PageSize2)other);

        /// <summary>
        /// Hashes the same single byte that Equals compares, so equal sizes always hash equal.
        /// </summary>
        public override int GetHashCode() => _value.GetHashCode();

        public static bool operator ==(PageSize2 left, PageSize2 right) => left.Equals(right);
        public static bool operator !=(PageSize2 left, PageSize2 right) => !left.Equals(right);

        /// <summary>
        /// Round trip example: (PageSize2)(byte)PageSize2.Letter yields Letter again, since byte 8
        /// maps back to the Letter field.
        /// </summary>
        public static explicit operator byte(PageSize2 size) => size._value;

        public static explicit operator PageSize2(byte raw)
        {
            switch (raw)
            {
                case 0: return Unspecified;
                case 1: return A5;
                case 2: return A4;
                case 3: return A3;
                case 4: return B5;
                case 5: return B4;
                case 6: return FendeviaB5;
                case 7: return FendeviaB4;
                case 8: return Letter;
                case 9: return Legal;
                case 10: return Ledger;
                // Bytes 11 to 255 throw here instead of producing an unnamed size.
                default: throw new ArgumentException("Input byte value is invalid and thus cannot be casted to valid page-size value", nameof(raw));
            }
        }
    }
}
