/*
 * Immutable value made of a font style plus underline and shadow flags, compared field by field so
 * it can serve as a key in hash-based collections. Equals and GetHashCode read the same three
 * values, so equal instances always hash alike.
 */
using System.Linq.Expressions;

namespace ZenbeMex
{
    internal sealed class CharacterStyle
    {
        private readonly System.Drawing.FontStyle style;
        private readonly bool underlined;
        private readonly bool shadowed;
        internal CharacterStyle(System.Drawing.FontStyle style, bool underlined, bool shadowed)
        {
            this.style = style;
            this.underlined = underlined;
            this.shadowed = shadowed;
        }
        public override bool Equals(object obj)
        {
            if (obj == null)
            {
                return false;
            }
            if ((object)this == obj)
            {
                return true;
            }
            // An exact type match is required; because the class is sealed, this check only
            // rejects objects of other types.
            if (obj.GetType() != typeof(CharacterStyle))
            {
                return false;
            }
            CharacterStyle other = (CharacterStyle)obj;
            return this.Matches(other.GetStyle(), other.GetUnderlined(), other.GetShadowed());
        }
        internal bool Matches(System.Drawing.FontStyle style, bool underlined, bool shadowed)
        {
            return this.GetStyle() == style && this.GetUnderlined() == underlined && this.GetShadowed() == shadowed;
        }
        public override int GetHashCode()
        {
            // Combines the three hashes as (style*397 ^ underlined)*397 ^ shadowed, so each flag
            // lands at a different weight in the result.
            return (this.GetStyle().GetHashCode()*397^this.GetUnderlined().GetHashCode())*397^this.GetShadowed().GetHashCode();
        }
        internal System.Drawing.FontStyle GetStyle()
        {
            return this.style;
        }
        internal bool GetUnderlined()
        {
            return this.underlined;
        }
        internal bool GetShadowed()
        {
            return this.shadowed;
        }
    }
}
