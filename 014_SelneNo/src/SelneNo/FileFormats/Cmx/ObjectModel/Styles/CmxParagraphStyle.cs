using SelneNo.FileFormats.Cmx.ObjectModel.Enums;
namespace SelneNo.FileFormats.Cmx.ObjectModel.Styles
{
    using System;

    /// <summary>
    /// Cmx paragraph style
    /// </summary>
    public class CmxParagraphStyle
    {
        /// <summary>
        /// Character spacing
        /// </summary>
        public float CharacterSpacing { get; set; }

        /// <summary>
        /// Gets or sets the language spacing.
        /// </summary>
        /// <value>
        /// The language spacing.
        /// </value>
        public float LanguageSpacing { get; set; }

        /// <summary>
        /// Word spacing
        /// </summary>
        public float WordSpacing { get; set; }

        /// <summary>
        /// Gets or sets the line spacing.
        /// </summary>
        /// <value>
        /// The line spacing.
        /// </value>
        public float LineSpacing { get; set; }

        /// <summary>
        /// Gets or sets the horizontal alignment.
        /// </summary>
        /// <value>
        /// The horizontal alignment.
        /// </value>
        public ParagraphHorizontalAlignment HorizontalAlignment { get; set; }

        #region Equality members

        /// <summary>
        /// Check equality
        /// </summary>
        /// <param name="other">Other paragraph style to compare</param>
        /// <returns>True if equal</returns>
        protected bool Equals(CmxParagraphStyle other)
        {
            // float.Equals counts NaN as equal to NaN, unlike ==, so a style holding NaN still
            // equals itself.
            return CharacterSpacing.Equals(other.CharacterSpacing)
                   && LanguageSpacing.Equals(other.LanguageSpacing)
                   && WordSpacing.Equals(other.WordSpacing)
                   && LineSpacing.Equals(other.LineSpacing)
                   && HorizontalAlignment == other.HorizontalAlignment;
        }

        /// <summary>
        /// Evaluates equality
        /// </summary>
        /// <param name="obj">Object to compare with</param>
        /// <returns>True if obj is equal to this instance</returns>
        public override bool Equals(object obj)
        {
            if (ReferenceEquals(null, obj))
            {
                return false;
            }

            if (ReferenceEquals(this, obj))
            {
                return true;
            }

            // Exact runtime types must match, so a derived style never equals a base style with
            // the same values, and equality stays symmetric.
            if (obj.GetType() != this.GetType())
            {
                return false;
            }

            return Equals((CmxParagraphStyle)obj);
        }

        /// <summary>
        /// Returns hash code for the object
        /// </summary>
        /// <returns>Hash code value</returns>
        public override int GetHashCode()
        {
            // The multiplications overflow by design and must wrap, not throw, in checked builds.
            unchecked
            {
                // All properties are settable, so changing one after the style is stored as a
                // dictionary key or set member changes its hash and it can no longer be found.
                var hashCode = CharacterSpacing.GetHashCode();
                // Multiplying by 397 before each XOR makes field order matter, so swapped spacing
                // values hash differently.
                hashCode = (hashCode * 397) ^ LanguageSpacing.GetHashCode();
                hashCode = (hashCode * 397) ^ WordSpacing.GetHashCode();
                hashCode = (hashCode * 397) ^ LineSpacing.GetHashCode();
                hashCode = (hashCode * 397) ^ (int)HorizontalAlignment;

                return hashCode;
            }
        }

        #endregion equality members
    }
}
