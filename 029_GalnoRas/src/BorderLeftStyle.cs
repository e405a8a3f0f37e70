/*
 * A one-byte value type for a left-border style keyword. Codes 0 to 9 stand for BorderStyle2
 * values and get their text from that type, while codes 10, 11 and 12 have their own text-table
 * entries. Equality, hashing and both operators compare only the code byte. Both Serialize
 * overloads pair the property keyword with GetCssValue through MarkupWriter, so an unmapped code
 * throws before anything is written.
 */
using System;

internal struct BorderLeftStyle : ITextNode, ITextSerializer, IEquatable<ITextNode>, IEquatable<BorderLeftStyle>
{
        public const String Name = "border-left-style";

        /// <summary>
        /// The only state. A default-constructed struct has code 0, which IsDefault reports as the
        /// default.
        /// </summary>
        private readonly byte code;

        private BorderLeftStyle(byte code)
        {
            this.code = code;
        }

        /// <summary>
        /// Built through FromStandard, so its code is whatever BorderStyle2.None.GetCode returns
        /// rather than a literal.
        /// </summary>
        public static readonly BorderLeftStyle Initial = FromStandard(BorderStyle2.None);

        public static readonly BorderLeftStyle Style10 = new BorderLeftStyle(10);

        public static readonly BorderLeftStyle Style11 = new BorderLeftStyle(11);

        public static readonly BorderLeftStyle Style12 = new BorderLeftStyle(12);

        public String GetKeyword()
        {
            return StringTable.Lookup(678574414);
        }

        public Boolean HasContent()
        {
            return false;
        }

        public ValueKind2 GetValueKind()
        {
            return ValueKind2.Keyword;
        }

        public Boolean IsDefault()
        {
            return code == 0;
        }

        public Boolean IsExtended()
        {
            return code >= 10 && code <= 12;
        }

        public Boolean IsStandard()
        {
            // Codes 0 to 9 are the ones ToStandardValue and GetCssValue hand to
            // BorderStyle2.FromCode.
            return code >= 0 && code < 10;
        }

        public BorderStyle2 ToStandardValue()
        {
            if (this.IsStandard())
            {
                return BorderStyle2.FromCode(code);
            }

            // Extended codes 10 to 12 have no BorderStyle2 counterpart, so they throw here instead
            // of converting.
            throw new InvalidOperationException(StringTable.Lookup(678578778));
        }

        public String GetCssValue()
        {
            // For example, code 11 skips this branch and the next, then returns its own table
            // entry. A code above 12 falls through to the formatted exception at the end.
            if (code >= 0 && code < 10)
                return BorderStyle2.FromCode(code).GetKeyword();
            if (code == 10)
                return StringTable.Lookup(678468093);
            if (code == 11)
                return StringTable.Lookup(678468047);
            if (code == 12)
                return StringTable.Lookup(678467897);

            throw new InvalidOperationException(String.Format(StringTable.Lookup(678560055), code));
        }

    /// <summary>
    /// Joins property values to one text string.
    /// </summary>
    /// <param name="state">The layout state.</param>
    /// <returns>Returns property values as a text string</returns>
    public string Serialize(LayoutState state)
    {
        return MarkupWriter.RenderTag(StringTable.Lookup(678574414), GetCssValue(), state);
    }

    /// <summary>
    /// Serializes property values to a text stream.
    /// </summary>
    /// <param name="state">The layout state.</param>
    /// <param name="writer">Where serialized  text content are to be written to.</param>
    public void Serialize(LayoutState state, System.IO.TextWriter writer)
    {
        MarkupWriter.WriteTag(StringTable.Lookup(678574414), GetCssValue(), state, writer);
    }

        public Boolean Equals(BorderLeftStyle other)
        {
            return code == other.code;
        }

        Boolean System.IEquatable<ITextNode>.Equals(ITextNode otherObject)
        {
            // Boxes the argument so the object override decides; an ITextNode of another type
            // compares unequal.
            return this.Equals((System.Object)otherObject);
        }

        public override Boolean Equals(System.Object other)
        {
            if (other == null)
                return false;
                return other is BorderLeftStyle && this.Equals((BorderLeftStyle)other);
        }

        public override int GetHashCode()
        {
            return code.GetHashCode();
        }

        public static Boolean operator ==(BorderLeftStyle left, BorderLeftStyle right)
        {
            return left.code == right.code;
        }

        public static Boolean operator !=(BorderLeftStyle value1, BorderLeftStyle value2)
        {
            return !(value1.code == value2.code);
        }

        public static BorderLeftStyle FromStandard(BorderStyle2 shVal)
        {
            // Keeps the code from GetCode unchanged, so this struct and BorderStyle2 share one
            // numbering for codes 0 to 9.
            return new BorderLeftStyle(shVal.GetCode());
        }
}
