/*
 * A one-byte value type for a text-decoration style keyword with eight fixed instances. Codes 0 to
 * 4 are the keywords TryFromKeyword can parse, while codes 5 to 7 are extended and print the same
 * table entries that BorderLeftStyle uses for its codes 10 to 12. Both operators and the object
 * override go through Equals, which compares only the code byte. Both Serialize overloads pair the
 * property keyword with GetCssValue through MarkupWriter.
 */
using System;

internal struct TextDecorationStyle : ITextNode, ITextSerializer, IEquatable<ITextNode>, IEquatable<TextDecorationStyle>
{
        public const String Name = "text-decoration-style";

        /// <summary>
        /// Only the eight static instances set this field. default(TextDecorationStyle) has code 0
        /// and so equals Style0.
        /// </summary>
        private readonly byte code;

        private TextDecorationStyle(byte code)
        {
            this.code = code;
        }

        public static readonly TextDecorationStyle Style0 = new TextDecorationStyle(0);

        public static readonly TextDecorationStyle Style1 = new TextDecorationStyle(1);

        public static readonly TextDecorationStyle Style2 = new TextDecorationStyle(2);

        public static readonly TextDecorationStyle Style3 = new TextDecorationStyle(3);

        public static readonly TextDecorationStyle Style4 = new TextDecorationStyle(4);

        public static readonly TextDecorationStyle Style5 = new TextDecorationStyle(5);

        public static readonly TextDecorationStyle Style6 = new TextDecorationStyle(6);

        public static readonly TextDecorationStyle Style7 = new TextDecorationStyle(7);

        public String GetKeyword()
        {
            return StringTable.Lookup(678575134);
        }

        public Boolean HasContent()
        {
            return false;
        }

        public ValueKind2 GetValueKind()
        {
            return ValueKind2.Keyword;
        }

        public String GetCssValue()
        {
            // Any code above 7 reaches the default branch and throws, with the code formatted into
            // the message.
            switch (code)
            {
                case 0:
                    return StringTable.Lookup(678580949);
                case 1:
                    return StringTable.Lookup(678580769);
                case 2:
                    return StringTable.Lookup(678580796);
                case 3:
                    return StringTable.Lookup(678580751);
                case 4:
                    return StringTable.Lookup(678580762);
                case 5:
                    return StringTable.Lookup(678468093);
                case 6:
                    return StringTable.Lookup(678468047);
                case 7:
                    return StringTable.Lookup(678467897);

                default:
                    throw new InvalidOperationException(String.Format(StringTable.Lookup(678560055), code));
            }
        }

        public Boolean IsDefault()
        {
            // True for both Style0 and a default-constructed struct.
            return code == 0;
        }

        public Boolean IsExtended()
        {
            // Style5 to Style7; TryFromKeyword never returns these.
            return code >= 5 && code <= 7;
        }

    /// <summary>
    /// Serializes property values to a text output string.
    /// </summary>
    /// <param name="state">The layout state.</param>
    /// <returns>Returns property as a text output string</returns>
        public string Serialize(LayoutState state)
    {
        // GetCssValue is evaluated before rendering, so a code outside 0 to 7 throws before any
        // output is produced.
        return MarkupWriter.RenderTag(StringTable.Lookup(678575134), GetCssValue(), state);
    }

    /// <summary>
    /// Serializes property values to a text stream.
    /// </summary>
    /// <param name="state">The layout state.</param>
    /// <param name="writer">Where serialized  text content are to be written to.</param>
    public void Serialize(LayoutState state, System.IO.TextWriter writer)
    {
        // As in the string overload, the value text is computed first and an unmapped code throws
        // before the writer is touched.
        MarkupWriter.WriteTag(StringTable.Lookup(678575134), GetCssValue(), state, writer);
    }

        public Boolean Equals(TextDecorationStyle other)
        {
            return code == other.code;
        }

        Boolean System.IEquatable<ITextNode>.Equals(ITextNode otherObject)
        {
            // Boxes the argument; an ITextNode that is not a TextDecorationStyle compares unequal.
            return this.Equals((System.Object)otherObject);
        }

        public override Boolean Equals(System.Object other)
        {
            if (Validation.IsNull(other))
                return false;

            return other is TextDecorationStyle && this.Equals((TextDecorationStyle)other);
        }

        public override int GetHashCode()
        {
            return code.GetHashCode();
        }

        public static Boolean operator ==(TextDecorationStyle left, TextDecorationStyle right)
        {
            // Delegates to Equals, so the operators agree with IEquatable and with the code-based
            // hash.
            return left.Equals(right);
        }

        public static Boolean operator !=(TextDecorationStyle left, TextDecorationStyle right)
        {
            return !left.Equals(right);
        }

        /// <summary>
        /// Compares ordinally while ignoring case and tests codes 0 to 4 in order; any other text
        /// returns null. For example, the code-2 keyword written in upper case yields Style2, while
        /// the text GetCssValue produces for Style5 yields null.
        /// </summary>
        public static System.Nullable<TextDecorationStyle> TryFromKeyword(String keyword)
        {
            if (StringTable.Lookup(678580949).Equals(keyword, System.StringComparison.OrdinalIgnoreCase))
                return TextDecorationStyle.Style0;

            if (StringTable.Lookup(678580769).Equals(keyword, System.StringComparison.OrdinalIgnoreCase))
                return TextDecorationStyle.Style1;

            if (StringTable.Lookup(678580796).Equals(keyword, System.StringComparison.OrdinalIgnoreCase))
                return TextDecorationStyle.Style2;

            if (StringTable.Lookup(678580751).Equals(keyword, System.StringComparison.OrdinalIgnoreCase))
                return TextDecorationStyle.Style3;

            if (StringTable.Lookup(678580762).Equals(keyword, System.StringComparison.OrdinalIgnoreCase))
                return TextDecorationStyle.Style4;

            return default(System.Nullable<TextDecorationStyle>);
        }
}
