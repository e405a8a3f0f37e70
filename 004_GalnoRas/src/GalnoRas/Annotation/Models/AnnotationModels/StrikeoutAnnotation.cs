namespace GalnoRas.Annotation.Models.AnnotationModels
{
    using GalnoRas.Annotation.Options;
    using System;
    using System.Collections.Generic;
    using System.Runtime.InteropServices;

    /// <summary>
    /// Strikeout annotation.
    /// </summary>
    [Serializable]
    [ComVisible(false)]
    public class StrikeoutAnnotation :
        AnnotationBase,
        GalnoRas.Annotation.Models.AnnotationModels.Interfaces.Annotations.IStrikeoutAnnotation,
        GalnoRas.Annotation.Models.AnnotationModels.Interfaces.Properties.IFontColor,
        GalnoRas.Annotation.Models.AnnotationModels.Interfaces.Properties.IBackgroundColor,
        GalnoRas.Annotation.Models.AnnotationModels.Interfaces.Properties.IOpacity,
        GalnoRas.Annotation.Models.AnnotationModels.Interfaces.Properties.IPoints,
        System.IEquatable<StrikeoutAnnotation>
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="StrikeoutAnnotation"/> class.
        /// </summary>
        public StrikeoutAnnotation()
        {
            // Every instance carries the TextStrikeout kind, including the fallback that Clone
            // returns.
            this.Type = AnnotationType.TextStrikeout;
        }

        public int? FontColor { get; set; }

        public int? BackgroundColor { get; set; }

        public double? Opacity { get; set; }

        public List<Point> Points { get; set; }

        /// <summary>
        /// Indicates whether the current object is equal to another object of the same type.
        /// </summary>
        /// <returns>
        /// <c>true</c> if the current object is equal to the other parameter; otherwise, false.
        /// </returns>
        public bool Equals(StrikeoutAnnotation other)
        {
            if (other is null)
            {
                return false;
            }

            if (ReferenceEquals(this, other))
            {
                return true;
            }

            // Nullable.Equals treats two null opacities as equal and, through double.Equals, two
            // NaN opacities as equal.
            return base.Equals(other) &&
                FontColor == other.FontColor &&
                Nullable.Equals(Opacity, other.Opacity) &&
                Point.PointListsEqual(Points, other.Points);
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

            // With both sides typed as object, this is a reference comparison.
            if (this == obj)
            {
                return true;
            }

            // Requiring the exact runtime type keeps Equals symmetric between this class and any
            // derived class.
            if (obj.GetType() != this.GetType())
            {
                return false;
            }

            return Equals((StrikeoutAnnotation)obj);
        }

        /// <summary>
        /// Serves as a hash function for a particular type.
        /// </summary>
        /// <returns>A hash code for the current object.</returns>
        public override int GetHashCode()
        {
            // Unchecked lets the 397 multiplications wrap on int overflow instead of throwing.
            unchecked
            {
                int hashCode = base.GetHashCode();
                hashCode = (hashCode * 397) ^ this.FontColor.GetHashCode();
                hashCode = (hashCode * 397) ^ this.Opacity.GetHashCode();
                // A null point list adds 0 to the hash.
                return (hashCode * 397) ^ (Points != null ? Points.Count : 0);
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
            // A base.Clone result of another type yields a new default instance with nothing
            // copied.
            var clone = base.Clone() as StrikeoutAnnotation;
            if (clone is null)
            {
                return new StrikeoutAnnotation();
            }
            clone.Opacity = Opacity;
            clone.FontColor = FontColor;
            // A new List keeps point additions and removals on the clone from reaching another
            // list. A null list stays null.
            clone.Points = clone.Points != null ? new List<Point>(clone.Points) : null;
            return clone;
        }
    }
}
