/*
 * Holds the four spacing values and the horizontal alignment of a CMX text paragraph as plain
 * settable properties. It also gives the class value equality over all five values, with a hash
 * code built from the same five, so equal styles hash alike.
 */
using System;
using SelneNo.FileFormats.Cmx.ObjectModel.Enums;

namespace SelneNo.FileFormats.Cmx.ObjectModel.Styles
{
    /// <summary>
    /// Represents paragraph style of text
    /// </summary>
    public class CmxParagraphStyle
    {
        private float charspacing;

        private float langspacing;

        private float wdspacing;

        private float lnspacing;

        private ParagraphHorizontalAlignment horizontalAlignment;

        public float CharacterSpacing
        {
            get => charspacing;
            set => charspacing = value;
        }

        public float LanguageSpacing
        {
            get => langspacing;
            set => langspacing = value;
        }

        public float WordSpacing
        {
            get => wdspacing;
            set => wdspacing = value;
        }

        public float LineSpacing
        {
            get => lnspacing;
            set => lnspacing = value;
        }

        public ParagraphHorizontalAlignment HorizontalAlignment
        {
            get => horizontalAlignment;
            set => horizontalAlignment = value;
        }

        /// <summary>
        /// Compares the floats with float.Equals rather than ==, so two NaN spacings count as
        /// equal. The other style must not be null; the public overload checks that first.
        /// </summary>
        protected bool Equals(CmxParagraphStyle other)
        {
            return CharacterSpacing.Equals(other.CharacterSpacing) && LanguageSpacing.Equals(other.LanguageSpacing) && WordSpacing.Equals(other.WordSpacing) && LineSpacing.Equals(other.LineSpacing) && 
                   HorizontalAlignment == other.HorizontalAlignment;
        }

        public override bool Equals(object obj)
        {
            if (obj is null)
            {
                return false;
            }

            if (ReferenceEquals(this, obj))
            {
                return true;
            }

            // Requires the exact same runtime type rather than an is-check, so a subclass instance
            // never equals a base CmxParagraphStyle, even when all five values match.
            if (obj.GetType() != GetType())
            {
                return false;
            }

            return Equals((CmxParagraphStyle)obj);
        }

        public override int GetHashCode()
        {
            // Folds the four spacing hashes together by multiplying by 397 and XOR-ing at each
            // step, then XORs in the alignment's integer value.
            return (((CharacterSpacing.GetHashCode() * 397 ^ LanguageSpacing.GetHashCode()) * 397 ^ WordSpacing.GetHashCode()) * 397
                ^ LineSpacing.GetHashCode()) * 397 ^ (int)HorizontalAlignment;
        }
    }
}
