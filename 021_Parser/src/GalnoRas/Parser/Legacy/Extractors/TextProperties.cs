/*
 * Describes how a text element is formatted, through an emphasis flag, a style name and a font,
 * with value equality over all three. One constructor takes the emphasis flag directly and uses an
 * empty font. The other derives emphasis from the font being bold or italic.
 */
using System;

namespace GalnoRas.Parser.Legacy.Extractors
{
    [Obsolete("This class is obsolete and will be available till January 2020 (v20.1)")]
    public sealed partial class TextProperties : StructuredElementProperties, IEquatable<TextProperties>
    {
        public static readonly TextProperties Empty = new TextProperties();

        public TextProperties(bool isEmphasized, string style)
            : base(StructuredElementType.Text)
        {
            IsEmphasized = isEmphasized;
            Font = Font.Empty;
            // A null style becomes the empty string, so comparing and hashing Style never meets
            // null.
            Style = style ?? string.Empty;
        }

        public TextProperties(Font font, string style)
            : base(StructuredElementType.Text)
        {
            if (font == null)
            {
                throw new ArgumentNullException(StringResources.Get(-1213571367));
            }

            Font = font;
            Style = style ?? string.Empty;
            // For example, a bold font that is not italic gives IsEmphasized true.
            IsEmphasized = font.IsItalic || font.IsBold;
        }

        public bool IsEmphasized { get; private set; }

        public string Style { get; private set; }

        public Font Font { get; private set; }

        public static bool operator ==(TextProperties left, TextProperties right)
        {
            // This covers the same instance and the case where both sides are null.
            if (ReferenceEquals(left, right))
            {
                return true;
            }

            // Only left can be null here, because the both-null case returned above.
            if ((object)left == null)
            {
                return false;
            }

            return left.Equals(right);
        }

        public static bool operator !=(TextProperties left, TextProperties right)
        {
            return !(left == right);
        }

        public bool Equals(TextProperties other)
        {
            if (other == null)
            {
                return false;
            }

            bool fontEquals = Font.Equals(other.Font);
            bool styleEquals = Style == other.Style;
            // The non-short-circuit & evaluates all three comparisons, and the result is true only
            // when every one matches.
            return IsEmphasized == other.IsEmphasized & fontEquals & styleEquals;
        }

        public override bool Equals(object obj)
        {
            return Equals(obj as TextProperties);
        }

        public override int GetHashCode()
        {
            // XORs the hashes of the same three fields that equality compares.
            return Style.GetHashCode() ^ Font.GetHashCode() ^ IsEmphasized.GetHashCode();
        }
    }
}
