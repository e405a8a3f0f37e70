using System;

namespace GalnoRas.Parser.Legacy.Formatters
{
    /// <summary>
    /// Text item options
    /// </summary>
    [Obsolete("This class is obsolete and will be available till January 2020 (v20.1)")]
    public sealed partial class TextItemOptions : IEquatable<TextItemOptions>
    {
        /// <summary>
        /// Gets empty options
        /// </summary>
        public static readonly TextItemOptions Empty = new TextItemOptions(false, false);

        /// <summary>
        /// Gets bold options
        /// </summary>
        public static readonly TextItemOptions Bold = new TextItemOptions(true, false);

        /// <summary>
        /// Gets italic options
        /// </summary>
        public static readonly TextItemOptions Italic = new TextItemOptions(false, true);

        /// <summary>
        /// Gets bold italic options
        /// </summary>
        public static readonly TextItemOptions BoldItalic = new TextItemOptions(true, true);

        /// <summary>
        /// Fields are readonly and set only in the constructor, so an instance never changes after
        /// creation and the shared static instances can be handed out freely.
        /// </summary>
        private readonly bool isBold;
        private readonly bool isItalic;

        /// <summary>
        /// Gets a value indicating whether text has bold
        /// </summary>
        public bool IsBold
        {
            get { return isBold; }
        }

        /// <summary>
        /// Gets a value indicating whether text has italic
        /// </summary>
        public bool IsItalic
        {
            get { return isItalic; }
        }

        /// <summary>
        /// Determines whether two specified <see cref="TextItemOptions"/> have the same value.
        /// </summary>
        /// <returns>True if the value of left equals the value of right; otherwise, false.</returns>
        public static bool operator ==(TextItemOptions left, TextItemOptions right)
        {
            // Same reference, including two nulls, is equal without reaching Equals.
            if (ReferenceEquals(left, right))
                return true;
            // A null left with a non-null right is unequal; this check keeps Equals from being
            // called on null.
            if (ReferenceEquals(left, null))
                return false;

            // A null right reaches Equals, whose own null check returns false.
            return left.Equals(right);
        }

        /// <summary>
        /// Determines whether two specified <see cref="TextItemOptions"/> have the different values.
        /// </summary>
        /// <returns>True if the value of left does not equal the value of right; otherwise, false.</returns>
        public static bool operator !=(TextItemOptions left, TextItemOptions right)
        {
            return !(left == right);
        }

        /// <summary>
        /// Indicates whether the current object is equal to another object of the same type.
        /// </summary>
        /// <returns>True if the current object is equal to the <paramref name="other"/> parameter; otherwise, false.</returns>
        public bool Equals(TextItemOptions other)
        {
            // This runs the == operator with a null right, which stops at the reference checks and
            // does not call back into Equals.
            if (other == null)
                return false;
            // Equality is by value: two instances with the same bold and italic flags are equal
            // even if they are different objects.
            return IsBold == other.IsBold && IsItalic == other.IsItalic;
        }

        /// <summary>
        /// Indicates whether the current object is equal to another object of the same type.
        /// </summary>
        /// <returns>True if the current object is equal to the <paramref name="obj"/> parameter; otherwise, false.</returns>
        public override bool Equals(object obj)
        {
            // Any object that is not a TextItemOptions becomes null here, so it compares as
            // unequal.
            return Equals(obj as TextItemOptions);
        }

        /// <summary>
        /// Returns hash code value for given instance of <see cref="TextItemOptions"/>.
        /// </summary>
        /// <returns>32-bit signed integer hash code</returns>
        public override int GetHashCode()
        {
            // Built only from the two flags Equals compares, so instances that Equals treats as
            // equal always get the same hash code.
            bool result = IsBold;
            return result.GetHashCode() | IsItalic.GetHashCode();
        }

        /// <summary>
        /// TextItemOptions constructor
        /// </summary>
        /// <param name="isBold">Bold</param>
        /// <param name="isItalic">Italic</param>
        public TextItemOptions(bool isBold, bool isItalic)
        {
            this.isBold = isBold;
            this.isItalic = isItalic;
        }
    }
}
