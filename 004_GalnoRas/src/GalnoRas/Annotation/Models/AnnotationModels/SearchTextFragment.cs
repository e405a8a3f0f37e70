namespace GalnoRas.Annotation.Models.AnnotationModels
{
    using GalnoRas.Annotation.Options;
    using System;
    using System.Runtime.InteropServices;

    /// <summary>
    /// Text search result annotation.
    /// </summary>
    [Serializable]
    [ComVisible(false)]
    public class SearchTextFragment :
        AnnotationBase,
        GalnoRas.Annotation.Models.AnnotationModels.Interfaces.Annotations.ISerachTextFragment,
        GalnoRas.Annotation.Models.AnnotationModels.Interfaces.Properties.IFontColor,
        GalnoRas.Annotation.Models.AnnotationModels.Interfaces.Properties.IFontSize,
        GalnoRas.Annotation.Models.AnnotationModels.Interfaces.Properties.IFontFamily,
        GalnoRas.Annotation.Models.AnnotationModels.Interfaces.Properties.IBackgroundColor,
        GalnoRas.Annotation.Models.AnnotationModels.Interfaces.Properties.IText,
        System.IEquatable<SearchTextFragment>
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="SearchTextFragment"/> class.
        /// </summary>
        public SearchTextFragment()
        {
            // Setting the kind here means every instance reports SearchText, including the empty
            // instance that Clone returns as a fallback.
            this.Type = AnnotationType.SearchText;
        }

        public string Text { get; set; }

        public int? FontColor { get; set; }

        public int? BackgroundColor { get; set; }

        public double? FontSize { get; set; }

        public string FontFamily { get; set; }

        /// <summary>
        /// Indicates whether the current object is equal to another object of the same type.
        /// </summary>
        /// <returns>
        /// <c>true</c> if the current object is equal to the other parameter; otherwise, false.
        /// </returns>
        public bool Equals(SearchTextFragment other)
        {
            if (other is null)
            {
                return false;
            }

            if (ReferenceEquals(this, other))
            {
                return true;
            }

            // The base comparison runs first, so a mismatch in inherited fields skips the field
            // checks. FontSize uses the lifted == operator: two nulls are equal, null against a
            // value is not, and NaN never equals NaN.
            return base.Equals(other) &&
                Text == other.Text &&
                FontColor == other.FontColor &&
                BackgroundColor == other.BackgroundColor &&
                FontSize == other.FontSize &&
                FontFamily == other.FontFamily;
        }

        /// <summary>
        /// Determines whether the specified object is equal to the current object.
        /// </summary>
        /// <param name="obj">The object to compare with the current object.</param>
        /// <returns>
        /// <c>true</c> if the specified object is equal to the current object; otherwise, false.
        /// </returns>
        public override bool Equals(object obj)
        {
            if (obj is null)
            {
                return false;
            }

            // Both operands are typed as object, so this is a plain reference comparison.
            if (this == obj)
            {
                return true;
            }

            // An exact type match is required, so an instance of a derived type never equals a
            // SearchTextFragment. This keeps Equals symmetric.
            if (obj.GetType() != this.GetType())
            {
                return false;
            }

            return Equals((SearchTextFragment)obj);
        }

        /// <summary>
        /// Serves as a hash function for a particular type.
        /// </summary>
        /// <returns>A hash code for the current object.</returns>
        public override int GetHashCode()
        {
            // The multiply-by-397 steps wrap on overflow instead of throwing in a checked build.
            // For example, 10,000,000 * 397 exceeds int.MaxValue and wraps.
            unchecked
            {
                int hashCode = base.GetHashCode();
                // A null int? hashes to 0, so a null colour and a colour of 0 hash alike.
                hashCode = (hashCode * 397) ^ this.FontColor.GetHashCode();
                hashCode = (hashCode * 397) ^ this.BackgroundColor.GetHashCode();
                hashCode = (hashCode * 397) ^ this.FontSize.GetHashCode();
                hashCode = (hashCode * 397) ^ (this.FontFamily != null ? this.FontFamily.GetHashCode() : 0);
                hashCode = (hashCode * 397) ^ (this.Text != null ? this.Text.GetHashCode() : 0);

                return hashCode;
            }
        }

        /// <summary>
        /// Creates a new object that is a copy of the current instance.
        /// </summary>
        /// <returns>
        /// A new object that is a copy of this instance.
        /// </returns>
        public override object Clone()
        {
            // If base.Clone does not yield a SearchTextFragment, a new default instance is
            // returned with none of these fields copied.
            var clone = base.Clone() as SearchTextFragment;
            if (clone is null)
            {
                return new SearchTextFragment();
            }
            // Strings and nullable values are immutable, so plain assignment leaves the clone
            // independent of this instance.
            clone.Text = Text;
            clone.FontColor = FontColor;
            clone.BackgroundColor = BackgroundColor;
            clone.FontSize = FontSize;
            clone.FontFamily = FontFamily;
            return clone;
        }
    }
}
